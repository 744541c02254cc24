// Stand-in for MvvmCross's the Messenger plug-in: only its loader, so that the namespace exists; nothing uses the messenger, so no part of it is provided and loading it fails.
using Cirrious.CrossCore;
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.Messenger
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
