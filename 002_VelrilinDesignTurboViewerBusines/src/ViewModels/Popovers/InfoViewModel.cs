/*
 * Builds the contents of the About and Welcome popovers. Each constructor fills the display
 * properties from the application edition and from the version that IUserInteraction reports. The
 * commands open web pages, show the build number or move to other view models. The default
 * constructor makes the About screen with a lock icon for each feature, and the overload makes the
 * Welcome screen. Every command except ShowFileManager is created on the first get and then
 * reused.
 */
using System.Windows.Input;

using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    public class InfoViewModel : ViewModelBase
    {
        /// <summary>
        /// These are the icon resources for a feature row; every feature starts locked and is
        /// unlocked only by the edition checks in the default constructor.
        /// </summary>
        private const string _locked = "res:@drawable/feature_locked";
        private const string _unlocked = "res:@drawable/feature_unlocked";
        private Command _signUpCommand;
        private Command _helpCommand;
        private Command _inAppPurchaseButtonClickCommand;


        /// <summary>
        /// When stickers are shown, the generic icon is used, ViewerPro unlocks both features and
        /// ViewerX unlocks only FeatureX; otherwise no feature is unlocked and the logo is picked
        /// by edition, staying null for any other edition.
        /// </summary>
        public InfoViewModel()
        {
            AppName = AppEdition.GetApplicationTitle;
            VersionName = Mvx.Resolve<IUserInteraction>().AppVersion;
            TitleText = "About " + AppName;
            FeatureX = _locked;
            FeaturePro = _locked;
            IsWelcome = false;
            if (AppEdition.IsShowStickerX)
            {
                LogoUrl = "res:@drawable/turboviewer_icon_72x72";
                NeedStickers = true;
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
                NeedStickers = false;
                switch (AppEdition.ApplicationEdition)
                {
                    case ApplicationEdition.ViewerPro:
                        LogoUrl = "res:@drawable/turboviewer_pro_icon_72x72";
                        break;
                    case ApplicationEdition.ViewerX:
                        LogoUrl = "res:@drawable/turboviewerx_icon_72x72";
                        break;
                }
            }
        }

        /// <summary>
        /// This constructor sets IsWelcome and the Welcome title; it does not assign FeatureX,
        /// FeaturePro or NeedStickers, so they keep their defaults of null and false.
        /// </summary>
        public InfoViewModel(PopoverTypes valuePopoverType)
        {
            AppName = AppEdition.GetApplicationTitle;
            VersionName = Mvx.Resolve<IUserInteraction>().AppVersion;
            TitleText = "Welcome";
            IsWelcome = true;
            if (AppEdition.IsShowStickerX)
                LogoUrl = "res:@drawable/turboviewer_icon_72x72";
            else
            {
                switch (AppEdition.ApplicationEdition)
                {
                    case ApplicationEdition.ViewerPro:
                        LogoUrl = "res:@drawable/turboviewer_pro_icon_72x72";
                        break;
                    case ApplicationEdition.ViewerX:
                        LogoUrl = "res:@drawable/turboviewerx_icon_72x72";
                        break;
                }
            }
        }

        /// <summary>
        /// These are plain auto-properties that raise no change notification, so the view sees the
        /// values the constructor leaves in them.
        /// </summary>
        public string LogoUrl { get; set; }
        public string FeatureX { get; set; }
        public string FeaturePro { get; set; }
        public string AppName { get; set; }
        public string VersionName { get; set; }
        public bool NeedStickers { get; set; }
        public bool IsWelcome { get; set; }

        public ICommand SignUpCommand
        {
            get
            {
                return _signUpCommand ?? (_signUpCommand = new Command(obj => Mvx.Resolve<IUserInteraction>().OpenInBrowser("http://activate.vendor.example/TurboApps.aspx?productpage=TVS")));
            }
        }
        public ICommand HelpCommand
        {
            get
            {
                return _helpCommand ?? (_helpCommand = new Command(obj => Mvx.Resolve<IUserInteraction>().OpenInBrowser("https://docs.vendor.example/wiki/spaces/TUA/pages")));
            }
        }

        public ICommand InAppPurchaseButtonClickCommand
        {
            get
            {
                // Closes this popover with a null argument before navigating to the purchase list.
                return _inAppPurchaseButtonClickCommand ?? (_inAppPurchaseButtonClickCommand = new Command(obj =>
                {
                    ClosePopover(null);
                    ShowViewModel<iap_listViewModel>();
                }));
            }
        }

        private ICommand _buildNumberCommand;
        public ICommand BuildNumberCommandClickCommand
        {
            get
            {
                return _buildNumberCommand ?? (_buildNumberCommand = new Command(obj =>
                {
                    // Shows AppBuildNumber through Alert, with null as the second argument and
                    // "Version" as the third.
                    var uinteract = Mvx.Resolve<IUserInteraction>();
                    uinteract.Alert(uinteract.AppBuildNumber, null, "Version");
                }));
            }
        }

        public ICommand ShowFileManager
        {
            get
            {
                // Unlike the other commands, this one is built anew on every get; it navigates to
                // the file manager and then closes this view model.
                return new Command(a =>
                {
                    ShowViewModel<FileManagerViewModel>();
                    Close(this);
                });
            }
        }
    }
}
