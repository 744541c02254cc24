// Stand-in for MvvmCross's DownloadCache plug-in interface IMvxLocalFileImageLoader<T>: loads the image an image view's
// ImageUrl names, when it names a file on the phone or a resource of the app.
namespace Cirrious.MvvmCross.Plugins.DownloadCache
{
    public interface IMvxLocalFileImageLoader<T>
    {
        /// <summary>
        /// Null when there is no such image.
        /// </summary>
        T Load(string localPath);
    }
}
