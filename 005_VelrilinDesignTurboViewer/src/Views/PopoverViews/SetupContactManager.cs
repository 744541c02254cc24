/*
 * Fragment that binds CurrentPopoverViewModel, taken from one resolved IUserInteraction instance,
 * to the CMRequestaccess layout. Because the view model is read during view creation, the popover
 * view model must be set before the fragment is shown.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class SetupContactManager : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            IUserInteraction userInteraction = Mvx.Resolve<IUserInteraction>();
            this.ViewModel = userInteraction.CurrentPopoverViewModel;
            // Both branches choose CMRequestaccess, so phones also get that layout.
            return this.BindingInflate(userInteraction.IsTabletDevice ? Resource.Layout.CMRequestaccess : Resource.Layout.CMRequestaccess, null);
        }
    }
}    
