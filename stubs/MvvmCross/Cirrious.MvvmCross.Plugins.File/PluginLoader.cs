// Stand-in for MvvmCross's File plug-in: its loader (its Plugin registers IMvxFileStore).
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.File
{
    public class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}
