/*
 * Backs the in-app purchase list screen. It records whether the screen was opened from the splash
 * screen and offers a command that navigates to the file manager.
 */
namespace Velrilin.Design.TurboViewer.Business
{
	using System.Windows.Input;
	using System;
	using Cirrious.MvvmCross.ViewModels;

	using Velrilin.Design.TurboViewer.Business.ViewModels;
	using Velrilin.Design.TurboViewer.Core;
	using Velrilin.Design.TurboViewer.Core.Commands;
	using Velrilin.Design.TurboViewer.Framework;

	public class iap_listViewModel : MvxNullViewModel
	{
        public bool _bFromSplash = false; 
		private ICommand _ShowFileManager;
		
		public iap_listViewModel()
		{
			_bFromSplash = false;
		}		
		
		/// <summary>
		/// MvvmCross calls this after construction, using the matching navigation parameter.
		/// </summary>
		public void Init(Boolean bSplash)
		{
			_bFromSplash = bSplash;
		}
		
		public ICommand ShowFileManager
		{
			get
			{
				return _ShowFileManager ?? (_ShowFileManager = new Command(obj => ShowViewModel<FileManagerViewModel>()));
			}
		}
	}
} 
