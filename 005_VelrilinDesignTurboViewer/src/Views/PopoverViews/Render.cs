/*
 * Fragment that binds the render popover to CurrentPopoverViewModel. Its layout depends on the
 * device kind and the orientation.
 */
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Render : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Render_Tablet covers tablets and phones in portrait. Only a phone in landscape
            // switches to Render_Phone_Landscape.
            int orientation = Resource.Layout.Render_Tablet;
            if (!Mvx.Resolve<IUserInteraction>().IsTabletDevice)
            {
                if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    orientation = Resource.Layout.Render_Phone_Landscape;
                }
            }

            // The layout choice reads only Resources, so it is done before the base call.
            base.OnCreateView(inflater, container, savedInstanceState);
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;
            return this.BindingInflate(orientation, null);
        }
    }
}
