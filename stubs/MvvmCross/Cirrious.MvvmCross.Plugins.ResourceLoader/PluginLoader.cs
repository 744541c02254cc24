// Stand-in for MvvmCross's ResourceLoader plug-in: its loader (its Android part registers IMvxResourceLoader over the app's assets).
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
{
    public class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}
