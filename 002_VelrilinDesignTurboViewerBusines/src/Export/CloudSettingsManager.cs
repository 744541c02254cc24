namespace Velrilin.Design.TurboViewer.Business.Export
{
    using System;

    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.ViewModels;

    using Core;
    using Core.UserInteraction;

    using Framework;
    using Framework.FileSystem;

    using ViewModels.Cloud;

    /// <summary>
    /// Handles managing of the cloud settings.
    /// </summary>
    public class CloudSettingsManager
    {
        /// <summary>
        /// Checks the authorization.
        /// Can be called in background thread.
        /// </summary>
        /// <param name="fileSystemName"> The file system name. </param>
        /// <param name="callBack"> Called when authorized. </param>
        /// <exception cref="System.NotSupportedException"> If the cloud storage is not supported. </exception>
        public void CheckAuthorization(string fileSystemName, Action<CloudFileSystemBase> callBack)
        {
            CloudFileSystemBase fileSystem;
            try
            {
                // The cast is inside the try, so a resolved file system that is not a
                // CloudFileSystemBase is reported through the same wrapped exception, which keeps
                // only the inner message.
                fileSystem = (CloudFileSystemBase)ApplicationBase.InstanceResolver.Resolve<IFileSystem>(fileSystemName);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Can not get the specified cloud file system. Exception text: {0}", e.Message));
            }

            // Already connected: the callback runs at once on the calling thread and no settings
            // screen is shown.
            if (fileSystem.IsConnected)
            {
                callBack.Invoke(fileSystem);
                return;
            }

            MvxViewModel viewModel;
            if (fileSystem is DropboxFileSystem)
            {
                viewModel = new DropBoxSettingsViewModel(callBack);
            }
            else if (fileSystem is BoxNetApiFileSystem)
            {
                viewModel = new BoxNetSettingsViewModel(callBack);
            }
            else
            {
                throw new NotSupportedException("The specified cloud storage is not supported.");
            }

            // Otherwise the callback goes to the provider's settings view model, and this method
            // returns before any authorization has happened.
            Mvx.Resolve<IUserInteraction>().ShowBrowser(viewModel);
        }
    }
}
