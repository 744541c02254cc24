// Stand-in for MvvmCross's the File plug-in: its loader (its Plugin registers IMvxFileStore).
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.File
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
