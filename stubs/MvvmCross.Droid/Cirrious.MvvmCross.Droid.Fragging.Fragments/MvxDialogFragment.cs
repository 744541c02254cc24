// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Fragging.Fragments.MvxDialogFragment: a Support-library dialog
// fragment whose layout binds to its view model.
using Android.OS;
using Android.Support.V4.App;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Fragging.Fragments
{
    public class MvxDialogFragment : DialogFragment, IMvxBindingContextOwner
    {
        private IMvxViewModel _viewModel;

        /// <summary>
        /// Made by EnsureBindingContextSet; null before.
        /// </summary>
        public IMvxBindingContext BindingContext { get; set; }

        /// <summary>
        /// Setting it after BindingInflate re-evaluates the bindings already made.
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

        public void EnsureBindingContextSet(Bundle savedInstanceState)
        {
            if (BindingContext == null)
            {
                BindingContext = new MvxAndroidBindingContext(Activity, _viewModel);
            }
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
