/*
 * Lets MvvmCross load the File plugin through its PluginLoader; the class needs no body.
 */
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.File;

namespace Velrilin.Design.TurboViewer.Bootstrap
{
    public class FilePluginBootstrap
        : MvxPluginBootstrapAction<PluginLoader>
    {
    }
}
