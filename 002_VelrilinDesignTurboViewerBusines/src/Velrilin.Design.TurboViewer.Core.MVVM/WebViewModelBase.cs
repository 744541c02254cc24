using System;
using System.Windows.Input;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// A web page shown in the browser frame, such as a cloud provider's sign-in page. The web view
    /// loads Request and reports each finished page through LoadFinishedCommand. Closing the page
    /// hands the file system to the callback when it is connected by then.
    /// </summary>
    public abstract class WebViewModelBase : ViewModelBase
    {
        private readonly Action<CloudFileSystemBase> _callBack;
        private string _request;
        private bool _overrideUrlLoad;
        private ICommand _loadFinishedCommand;

        protected WebViewModelBase(Action<CloudFileSystemBase> callBack)
        {
            _callBack = callBack;
        }

        public string Request
        {
            get { return _request; }
            set
            {
                if (_request == value)
                {
                    return;
                }

                _request = value;
                RaisePropertyChanged(() => Request);
            }
        }

        public bool OverrideUrlLoad
        {
            get { return _overrideUrlLoad; }
            set
            {
                if (_overrideUrlLoad == value)
                {
                    return;
                }

                _overrideUrlLoad = value;
                RaisePropertyChanged(() => OverrideUrlLoad);
            }
        }

        /// <summary>
        /// Takes the address of the page that finished loading.
        /// </summary>
        public ICommand LoadFinishedCommand
        {
            get { return _loadFinishedCommand ?? (_loadFinishedCommand = new Command(args => OnLoadFinishedCommand(args[0] as string))); }
        }

        protected abstract CloudFileSystemBase FileSystem { get; }

        protected abstract string MessageError { get; }

        public override void ClosePopover(object parameter = null)
        {
            Mvx.Resolve<IUserInteraction>().CloseBrowser();

            if (_callBack != null && FileSystem.IsConnected)
            {
                _callBack(FileSystem);
            }
        }

        protected abstract void OnLoadFinishedCommand(string url);

        protected void ShowError()
        {
            Mvx.Resolve<IUserInteraction>().Alert(MessageError, null, "Error");
        }
    }
}
