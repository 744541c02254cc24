/*
 * Shows the layouts popover bound to the current popover view model and tells the user-interaction
 * service to hide its units frame before the Layouts layout is inflated.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Layouts : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(layout, container, savedInstanceState);

            // Assigned before BindingInflate so the layout's bindings resolve against the shared
            // popover view model.
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;
            // The layout list fills the placeholder that the units list later swaps with.
            Mvx.Resolve<IUserInteraction>().HideUnitsFrame();

            return this.BindingInflate(Resource.Layout.Layouts, null);

        }
    }
}
