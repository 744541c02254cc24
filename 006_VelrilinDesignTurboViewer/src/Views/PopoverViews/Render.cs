/*
 * Shows the render popover bound to the current popover view model. A phone in landscape gets
 * RenderHorz and every other case gets Render.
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
    public class Render : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            int resource = Resource.Layout.Render;

            // Example: a tablet in landscape fails the first test and keeps Render, and a phone in
            // portrait fails the second and also keeps Render.
            if (!Mvx.Resolve<IUserInteraction>().IsTabletDevice && this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                resource = Resource.Layout.RenderHorz;
            }

            base.OnCreateView(inflater, container, savedInstanceState);

            // Set before inflation so the chosen layout binds to the shared popover view model.
            this.ViewModel = Mvx.Resolve<IUserInteraction>().CurrentPopoverViewModel;
            return this.BindingInflate(resource, null);

        }
    }
}
