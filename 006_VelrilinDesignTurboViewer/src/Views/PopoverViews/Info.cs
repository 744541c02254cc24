/*
 * Shows the info popover bound to the current popover view model, choosing the Info layout on
 * tablets and Info_phone on other devices, as the resolved user-interaction service reports.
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
    public class Info : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            var userIneraction = Mvx.Resolve<IUserInteraction>();
            this.ViewModel = userIneraction.CurrentPopoverViewModel;

            // The one resolved service supplies both the view model and the tablet check, so the
            // layout and bindings come from the same source.
            return this.BindingInflate(userIneraction.IsTabletDevice ? Resource.Layout.Info : Resource.Layout.Info_phone, null);
        }
    }
}
