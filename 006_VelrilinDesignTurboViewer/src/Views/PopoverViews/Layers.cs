/*
 * Shows the layers popover bound to the current popover view model. Phones in landscape get
 * LayersHorz, and every other case, including tablets in any orientation, gets Layers.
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
using Velrilin.Design.TurboViewer.Business.ViewModels;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Layers : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            int resource = Resource.Layout.Layers;

            // Orientation is read from the fragment's resources on every view creation, so a
            // rotation that rebuilds the view picks the matching layout.
            if (!Mvx.Resolve<IUserInteraction>().IsTabletDevice && this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                resource = Resource.Layout.LayersHorz;
            }
            base.OnCreateView(layout, container, savedInstanceState);
            // Set before inflation so the chosen layout binds to the shared popover view model.
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;



            return this.BindingInflate(resource, null);

        }
    }
}
