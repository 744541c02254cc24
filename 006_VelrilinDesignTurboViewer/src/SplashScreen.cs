/*
 * Launcher activity showing the Splash layout while MvvmCross starts; NoHistory keeps it off the
 * back stack.
 */
using Android.App;
using Cirrious.MvvmCross.Droid.Views;

namespace Velrilin.Design.TurboViewer
{
    [Activity(NoHistory = true, MainLauncher = true, Theme = "@style/BaseTheme")]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(Resource.Layout.Splash)
        {
        }
    }
}
