// Stand-in for MvvmCross's Visibility plug-in: its loader (its Plugin registers the Visibility and InvertedVisibility converters).
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    public class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}
