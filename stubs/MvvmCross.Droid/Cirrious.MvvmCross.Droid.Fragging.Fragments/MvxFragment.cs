// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Fragging.Fragments.MvxFragment: a Support-library fragment whose
// layout binds to its view model.
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Fragging.Fragments
{
    public class MvxFragment : Fragment, IMvxBindingContextOwner
    {
        private IMvxViewModel _viewModel;

        /// <summary>
        /// Made by OnCreateView; null before.
        /// </summary>
        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// May be set before the view exists; the bindings read it when made, and again whenever it is set.
        /// </summary>
        public IMvxViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                if (BindingContext != null)
                {
                    BindingContext.DataContext = value;
                }
            }
        }

        /// <summary>
        /// Makes the binding context that BindingInflate uses; returns no view.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (BindingContext == null)
            {
                BindingContext = new MvxAndroidBindingContext(Activity, _viewModel);
            }
            return null;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (BindingContext != null)
            {
                BindingContext.ClearAllBindings();
            }
        }
    }
}
