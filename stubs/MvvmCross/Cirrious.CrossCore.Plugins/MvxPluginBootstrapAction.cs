// Stand-in for MvvmCross's Cirrious.CrossCore.Plugins.MvxPluginBootstrapAction<T>: an app class whose type argument names a plug-in to load at setup.
using Cirrious.CrossCore.Platform;

namespace Cirrious.CrossCore.Plugins
{
    public class MvxPluginBootstrapAction<TLoader> : IMvxBootstrapAction where TLoader : IMvxPluginLoader
    {
        public virtual void Run()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePluginLoaded<TLoader>();
        }
    }
}
