/*
 * Fragment activity that sets the SplashStickers layout once its view model is set; NoHistory
 * drops it from the back stack.
 */
using Android.App;
using Cirrious.MvvmCross.Droid.Fragging;

namespace Velrilin.Design.TurboViewer.Views
{
    [Activity(Theme = "@style/DocumentViewerTheme", NoHistory = true)]                
    public class SplashStickers : MvxFragmentActivity
    {   
        protected override void OnViewModelSet()
        {
            SetContentView(Resource.Layout.SplashStickers);
        }
    }
}
