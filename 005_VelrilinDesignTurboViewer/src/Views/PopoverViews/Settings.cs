/*
 * Fragment that shows the Popovers_Settings layout with a new TabControl in tabControlContainer.
 * Before adding it, the fragment removes the first child left in the child fragment manager. As a
 * result, every view creation rebuilds the tab host.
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
    public class Settings : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            
            // Fragments stays null until a child has been added. Only the entry at index 0 is
            // removed.
            if (ChildFragmentManager.Fragments != null)
            {
                Android.Support.V4.App.Fragment fragment = ChildFragmentManager.Fragments[0];
                FragmentTransaction t = ChildFragmentManager.BeginTransaction();
                t.Remove(fragment);
                t.Commit();
            }
            var frag = new TabControl();
            FragmentTransaction ft = this.ChildFragmentManager.BeginTransaction();
            ft.Replace(Resource.Id.tabControlContainer, frag, "TabControl");
            ft.Commit();
            return this.BindingInflate(Resource.Layout.Popovers_Settings, null);
        }
    }
}
