// Stand-in for MvvmCross's the ResourceLoader plug-in: its loader (its Android part registers IMvxResourceLoader over the app's assets).
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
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
