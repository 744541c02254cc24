// Stand-in for MvvmCross's Cirrious.CrossCore.Droid.Platform.IMvxAndroidCurrentTopActivity and the lifetime monitor
// behind it: the activity on top, as the app's MvvmCross activities report their lifecycle.
using Android.App;

namespace Cirrious.CrossCore.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public class MvxAndroidLifetimeMonitor : IMvxAndroidCurrentTopActivity
    {
        private Activity _activity;

        public Activity Activity
        {
            get { return _activity; }
        }

        /// <summary>
        /// An activity being created or coming to the front becomes the top one.
        /// </summary>
        public void OnCreate(Activity activity)
        {
            _activity = activity;
        }

        public void OnResume(Activity activity)
        {
            _activity = activity;
        }

        public void OnDestroy(Activity activity)
        {
            if (_activity == activity)
            {
                _activity = null;
            }
        }
    }
}
