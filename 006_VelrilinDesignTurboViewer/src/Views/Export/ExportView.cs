/*
 * Shows the export screen as an MvvmCross fragment bound to the popover child view model held by
 * the resolved user-interaction service, then inflates the Export layout against it.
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
using Cirrious.MvvmCross.Droid.Fragging;


namespace Velrilin.Design.TurboViewer.Views.Export
{
    public class ExportView : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // Set before inflation so the bindings created by BindingInflate resolve against this
            // shared child view model.
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverChildViewModel;

            return this.BindingInflate(Resource.Layout.Export, null);

        }
    }
}
