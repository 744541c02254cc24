/*
 * Runs the Dropbox sign-in web page. The constructor loads the authentication URL from the
 * resolved DropboxFileSystem, and each finished page load is checked for the end of sign-in before
 * the popover closes.
 */
using System;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Cloud
{
    public class DropBoxSettingsViewModel : WebViewModelBase
    {
        #region Constructors

        public DropBoxSettingsViewModel(Action<CloudFileSystemBase> callBack)
            : base(callBack)
        {
            _dropboxFileSystem = InstanceResolver.Resolve<DropboxFileSystem>();

            // A null or empty URL shows the error, but Request is still assigned below.
            string authenticationUrl = _dropboxFileSystem.GetAuthenticationUrl();

            if (string.IsNullOrEmpty(authenticationUrl))
            {
                ShowError();
            }

            this.TitleText = "DropBox Settings";
            this.Request = authenticationUrl;
        }

        #endregion

        #region Fields

        private readonly DropboxFileSystem _dropboxFileSystem;

        #endregion

        #region Methods

        [NotNull]
        protected override CloudFileSystemBase FileSystem
        {
            get {  return _dropboxFileSystem; }
        }

        [NotNull]
        protected override string MessageError
        {
            get { return "Dropbox authentification request faild"; }
        }

        protected override void OnLoadFinishedCommand([NotNull] string result)
        {
            bool isNew;
            // Page loads that do not end authentication are ignored, so the popover stays open
            // while the user signs in.
            if (!_dropboxFileSystem.IsAuthenticationComplete(result, out isNew))
            {
                return;
            }

            // Authentication is completed and the connection checked only when isNew is false. The
            // popover closes in both cases.
            if (!isNew)
            {
                _dropboxFileSystem.CompleteAuthentication();

                if (!_dropboxFileSystem.IsConnected)
                {
                    ShowError();
                }
            }
            
            ClosePopover();
        }
        #endregion
    }
}
