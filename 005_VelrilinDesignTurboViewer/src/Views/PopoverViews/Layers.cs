/*
 * Fragment that binds the layers popover to CurrentPopoverViewModel and chooses its layout from
 * the device kind and the current orientation.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views.TabFragments;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Layers : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            // Layers_Phone is used for tablets and for phones in portrait. Only a phone in
            // landscape switches to Layers_Phone_Landscape.
            int orientation = Resource.Layout.Layers_Phone;
            if (!Mvx.Resolve<IUserInteraction>().IsTabletDevice)
            {
                if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    orientation = Resource.Layout.Layers_Phone_Landscape;
                }
            }

            // The layout choice above reads only Resources, so it can run before the base call.
            base.OnCreateView(layout, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;
            
            return this.BindingInflate(orientation, null);
        }
    }
}    
