/*
 * Fragment that binds the views popover to CurrentPopoverViewModel and picks its layout from the
 * device kind and orientation. It places one tab fragment in tabControlContainer. When AppEdition
 * forbids perspective, that is only the iso tab. Otherwise it is a full TabControl. Any first
 * child left from earlier is removed before the new one is added.
 */
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Views : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            // Views_Tablet is used for tablets and for phones in portrait. A phone in landscape
            // gets Views_Phone_Landscape.
            int orientation = Resource.Layout.Views_Tablet;
            if (!Mvx.Resolve<IUserInteraction>().IsTabletDevice)
            {
                if (this.Resources.Configuration.Orientation == Orientation.Landscape)
                {
                    orientation = Resource.Layout.Views_Phone_Landscape;
                }
                else
                {
                    orientation = Resource.Layout.Views_Tablet;
                }
            }

            base.OnCreateView(layout, container, savedInstanceState);
            IUserInteraction userInteraction = Mvx.Resolve<IUserInteraction>();
            this.ViewModel = userInteraction.CurrentPopoverViewModel;

            // Fragments is null until a child has been added. Only the entry at index 0 is
            // removed.
            if (ChildFragmentManager.Fragments != null)
            {
                Android.Support.V4.App.Fragment fragment = ChildFragmentManager.Fragments[0];
                Android.Support.V4.App.FragmentTransaction t = ChildFragmentManager.BeginTransaction();
                t.Remove(fragment);
                t.Commit();
            }

            MvxFragment frag;
            if (!AppEdition.IsPerspectiveAllowed)
            {
                // The iso tab receives the popover view model through the initializer, before its
                // own view is created.
                frag = new ViewsDialogIsoTabFragment {ViewModel = userInteraction.CurrentPopoverViewModel};
            }
            else
            {
                // TabControl creates its own TabControlViewModel when its view is built.
                frag = new TabControl();
            }
            Android.Support.V4.App.FragmentTransaction ft = this.ChildFragmentManager.BeginTransaction();
            // Unlike the Settings and EditableObjectProperties hosts, this Replace gives no tag.
            ft.Replace(Resource.Id.tabControlContainer, frag);
            ft.Commit();

            return this.BindingInflate(orientation, null);
        }
    }
}
