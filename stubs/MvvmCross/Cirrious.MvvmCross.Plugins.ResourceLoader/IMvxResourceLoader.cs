// Stand-in for MvvmCross's ResourceLoader plug-in interface IMvxResourceLoader: reads a resource bundled with the app.
using System;
using System.IO;

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
{
    public interface IMvxResourceLoader
    {
        /// <summary>
        /// Opens the resource at the path (an asset path such as "System/x.shx"), hands the stream to the action,
        /// then closes it.
        /// </summary>
        void GetResourceStream(string resourcePath, Action<Stream> streamAction);
    }
}
