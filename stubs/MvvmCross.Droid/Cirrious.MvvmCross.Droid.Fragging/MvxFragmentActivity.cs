// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Fragging.MvxFragmentActivity: a Support-library activity that shows
// the view model its intent asks for, with its layout bound to it.
using Android.OS;
using Android.Support.V4.App;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Fragging
{
    public class MvxFragmentActivity : FragmentActivity, IMvxAndroidView, IMvxBindingContextOwner
    {
        protected MvxFragmentActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, null);
        }

        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// Setting it makes it the data context of the bindings, then calls OnViewModelSet.
        /// </summary>
        public IMvxViewModel ViewModel
        {
            get { return BindingContext.DataContext as IMvxViewModel; }
            set
            {
                BindingContext.DataContext = value;
                OnViewModelSet();
            }
        }

        /// <summary>
        /// Inflates the layout with its bindings to the view model.
        /// </summary>
        public override void SetContentView(int layoutResId)
        {
            SetContentView(this.BindingInflate(layoutResId, null));
        }

        protected virtual void OnViewModelSet()
        {
        }

        /// <summary>
        /// Runs the setup if no splash screen has, then builds the view model (its Init and Start run) before the
        /// activity's own creation.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext).EnsureInitialized();
            Mvx.Resolve<MvxAndroidLifetimeMonitor>().OnCreate(this);
            ViewModel = Mvx.Resolve<MvxAndroidViewsContainer>().LoadViewModel(this);
            base.OnCreate(bundle);
        }

        protected override void OnResume()
        {
            base.OnResume();
            Mvx.Resolve<MvxAndroidLifetimeMonitor>().OnResume(this);
        }

        protected override void OnDestroy()
        {
            BindingContext.ClearAllBindings();
            Mvx.Resolve<MvxAndroidLifetimeMonitor>().OnDestroy(this);
            base.OnDestroy();
        }
    }
}
