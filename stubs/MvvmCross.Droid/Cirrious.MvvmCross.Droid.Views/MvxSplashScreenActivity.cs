// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Views.MvxSplashScreenActivity: the launcher activity that shows its
// layout, runs the app's setup and then the app start.
using Android.App;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
    public abstract class MvxSplashScreenActivity : Activity
    {
        private readonly int _resourceId;
        private bool _started;

        protected MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        /// <summary>
        /// The layout is shown (without bindings), then the setup runs here on the UI thread.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(_resourceId);
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            Mvx.Resolve<MvxAndroidLifetimeMonitor>().OnCreate(this);
        }

        /// <summary>
        /// The first time the splash screen comes to the front, the app start shows the first view model.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Mvx.Resolve<MvxAndroidLifetimeMonitor>().OnResume(this);
            if (_started)
            {
                return;
            }
            _started = true;
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        protected override void OnDestroy()
        {
            Mvx.Resolve<MvxAndroidLifetimeMonitor>().OnDestroy(this);
            base.OnDestroy();
        }
    }
}
