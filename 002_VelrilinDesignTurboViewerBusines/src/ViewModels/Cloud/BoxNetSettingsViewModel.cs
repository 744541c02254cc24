/*
 * Drives Box.Net sign-in inside a web view popover: the constructor loads the authentication URL
 * as the request, and each finished page load is checked for the end of the flow. On cancellation
 * the popover just closes. On success the authentication is completed from the returned URL, and
 * an error is shown if the file system is still not connected.
 */
using System;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Cloud
{
	public class BoxNetSettingsViewModel : WebViewModelBase
	{
		private readonly BoxNetApiFileSystem _boxNetFileSystem;

		public BoxNetSettingsViewModel(Action<CloudFileSystemBase> callBack)
			: base(callBack)
		{
			_boxNetFileSystem = InstanceResolver.Resolve<BoxNetApiFileSystem>();
			string authentification = _boxNetFileSystem.GetAuthenticationUrl();
			if (string.IsNullOrEmpty(authentification))
			{
				ShowError();
			}
			TitleText = "Box.Net Settings";
			Request = authentification;
		}

        protected override CloudFileSystemBase FileSystem { get { return _boxNetFileSystem; }}
		protected override string MessageError { get { return "Box.Net authentification request faild"; } }

		protected override void OnLoadFinishedCommand(string result)
		{
			bool isCanceled;
			// Pages that do not end the authentication flow return here and leave the popover open
			// for further navigation.
			if (!_boxNetFileSystem.IsAuthenticationComplete(result, out isCanceled))
				return;

			if (!isCanceled)
			{
				_boxNetFileSystem.CompleteAuthentication(new Uri(result));
				if (!_boxNetFileSystem.IsConnected)
				{
					ShowError();
				}
			}
			ClosePopover(null);
		}		
	}
}
