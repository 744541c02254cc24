/*
 * Shows the people group list bound to the current popover child view model, and when the fragment
 * is destroyed it lets a PeopleGroupViewModel run its own teardown.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Android.Support.V4.App;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class PeopleGroup : MvxFragment
    {

        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(layout, container, savedInstanceState);

            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverChildViewModel;

            return this.BindingInflate(Resource.Layout.PeopleGroup, null);

        }

        public override void OnDestroy()
        {
            // Base teardown runs first, then the view model's.
            base.OnDestroy();

            // The type check skips teardown when the view model is null or of any other type.
            if (ViewModel is PeopleGroupViewModel)
            {
                var viewModel = (PeopleGroupViewModel)ViewModel;
                viewModel.OnDestroy();
            }
        }
    }
}
