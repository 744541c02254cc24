/*
 * Fragment that binds the Export_CloudFileManager layout to IUserInteraction's
 * CurrentPopoverChildViewModel. That value is read once, when the view is created, so it must
 * already be set before the fragment is shown.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.Export
{
    public class CloudFileManagerView : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverChildViewModel;
            return this.BindingInflate(Resource.Layout.Export_CloudFileManager, null);
        }
    }
}    
