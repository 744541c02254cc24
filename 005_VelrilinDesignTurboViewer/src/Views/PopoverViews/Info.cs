/*
 * Fragment that binds the top-level CurrentPopoverViewModel, not the child one. It inflates
 * Popovers_Info_Tablet when IUserInteraction reports a tablet device and Popovers_Info_Phone
 * otherwise. Both values are read from one resolved IUserInteraction instance.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Info : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            IUserInteraction userInteraction = Mvx.Resolve<IUserInteraction>();
            this.ViewModel = userInteraction.CurrentPopoverViewModel;
            return this.BindingInflate(userInteraction.IsTabletDevice ? Resource.Layout.Popovers_Info_Tablet : Resource.Layout.Popovers_Info_Phone, null);
        }
    }
}    
