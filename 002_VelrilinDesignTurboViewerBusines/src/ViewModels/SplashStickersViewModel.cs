/*
 * Shows the start screen with lock or unlock images for two features, chosen from the app edition
 * and the sticker setting, and always opens a welcome popover at the end of construction. With
 * stickers shown, the user moves on through ShowFileManager or the purchase list. Otherwise the
 * ViewerPro edition starts a three-second timer that opens the file manager and closes this screen
 * on its own.
 */
using Cirrious.CrossCore;
using System.Linq.Expressions;
using System.Windows.Input;
using Velrilin.Design.TurboViewer.Core;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;
using System.Threading;

namespace Velrilin.Design.TurboViewer.Business.ViewModels
{
	public class SplashStickersViewModel : ViewModelBase
	{
		private const string _locked = "res:@drawable/feature_locked";
		private const string _unlocked = "res:@drawable/feature_unlocked";
		private readonly System.Timers.Timer _showSplashTimer = new System.Timers.Timer(3000d);
		private ICommand _inAppPurchaseButtonClickCommand;

		private ICommand _callFileManagerClickCommand;

		private bool _isBuyAvailable;

		public SplashStickersViewModel()
		{
			FeatureX = _locked;
			FeaturePro = _locked;

			// With stickers shown, ViewerPro unlocks both features, ViewerX unlocks only FeatureX,
			// and any other edition keeps both locked.
			if (AppEdition.IsShowStickerX)
			{
				IsBuyAvailable = true;

				if (AppEdition.ApplicationEdition == ApplicationEdition.ViewerPro)
				{
					FeaturePro = _unlocked;
					FeatureX = _unlocked;
				}

				if (AppEdition.ApplicationEdition == ApplicationEdition.ViewerX)
				{
					FeatureX = _unlocked;
				}
			}
			else
			{
				IsBuyAvailable = false;

				if (AppEdition.ApplicationEdition == ApplicationEdition.ViewerPro)
				{
					_showSplashTimer.Start();
					_showSplashTimer.Elapsed += ShowFileManagerEvent;
				}
			}

			Mvx.Resolve<IUserInteraction>().ShowWelcomePopover();
		}

		public string FeatureX { get; private set; }

		public string FeaturePro { get; private set; }

		public bool IsBuyAvailable
		{
			get
			{
				return _isBuyAvailable;
			}

			set
			{
				if (_isBuyAvailable == value)
				{
					return;
				}

				_isBuyAvailable = value;
				// Change notification is raised only when the value actually changes.
				RaisePropertyChanged(() => IsBuyAvailable);
			}
		}

		public ICommand ShowFileManager
		{
			get
			{
				return _callFileManagerClickCommand
					   ?? (_callFileManagerClickCommand =
						   new Command(
							   obj =>
							   {
									// Detaching the handler stops a pending timer tick from
									// opening the file manager a second time.
									_showSplashTimer.Elapsed -= ShowFileManagerEvent;
									ShowViewModel<FileManagerViewModel>();
									Close(this);
							   }));
			}
		}

		public ICommand InAppPurchaseButtonClickCommand
		{
			get
			{
				return _inAppPurchaseButtonClickCommand
					   ?? (_inAppPurchaseButtonClickCommand =
						   new Command(obj => ShowViewModel<iap_listViewModel>(new { bSplash = true })));
			}
		}

		private void ShowFileManagerEvent(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Elapsed runs on a thread pool thread and repeats by default, so stopping and
			// detaching makes this navigation happen only once.
			_showSplashTimer.Stop();
			_showSplashTimer.Elapsed -= ShowFileManagerEvent;

			ShowViewModel<FileManagerViewModel>();
			Close(this);
		}
	}
} 
