/*
 * Fragment that shows the Popovers_EditableObjectList layout and hosts a new TabControl in
 * tabControlContainer. If a child fragment is left over in the child fragment manager, the first
 * one is removed beforehand. This means each view creation starts with a newly built tab control.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Views.TabFragments;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class EditableObjectProperties : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            
            // Fragments is null until a child has been added. Only the entry at index 0 is
            // removed.
            if (this.ChildFragmentManager.Fragments != null)
            {
                Android.Support.V4.App.Fragment fr = this.ChildFragmentManager.Fragments[0];
                if (fr != null)
                {
                    FragmentTransaction t = this.ChildFragmentManager.BeginTransaction();
                    t.Remove(fr);
                    t.Commit();
                }
            }
            var frag = new TabControl();
            FragmentTransaction ft = this.ChildFragmentManager.BeginTransaction();
            // The tag TabControl makes the tab host findable in the child fragment manager.
            ft.Replace(Resource.Id.tabControlContainer, frag, "TabControl");
            ft.Commit();
            return this.BindingInflate(Resource.Layout.Popovers_EditableObjectList, null);
        }
    }
}
