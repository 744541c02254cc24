// Stand-in for MvvmCross's DownloadCache plug-in: its loader (its Android part registers the image loader MvxImageView uses;
// web addresses are not downloaded: the phone has no network).
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.DownloadCache
{
    public class PluginLoader : IMvxPluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        /// <summary>
        /// Loads the plug-in once per setup; later calls do nothing.
        /// </summary>
        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePluginLoaded<PluginLoader>();
        }
    }
}
