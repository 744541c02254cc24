/*
 * Shows the cloud file manager as an MvvmCross fragment bound to the current popover child view
 * model from the resolved user-interaction service, inflating the CloudFileManager layout once
 * that view model is set.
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


namespace Velrilin.Design.TurboViewer.Views.Export
{
    public class CloudFileManagerView : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);

            // Assigned before BindingInflate so the layout's bindings attach to this shared child
            // view model.
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverChildViewModel;

            return this.BindingInflate(Resource.Layout.CloudFileManager, null);
        }
    }
}
