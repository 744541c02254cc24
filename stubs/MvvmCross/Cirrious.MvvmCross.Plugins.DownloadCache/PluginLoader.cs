// Stand-in for MvvmCross's DownloadCache plug-in: its loader (its Android part registers the image loader MvxImageView uses;
// web addresses are not downloaded: the phone has no network).
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.DownloadCache
{
    public class PluginLoader : MvxPluginLoader<PluginLoader>
    {
    }
}
