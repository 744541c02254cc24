/*
 * General popover host fragment that binds to CurrentPopoverViewModel. On first creation it adds
 * the child fragment that FragmentFactory returns for CurrentPopoverType. The layout rule is the
 * same on every path: Object or EditObject on a tablet gets Popovers_TabletTabView, and everything
 * else, including those two types on a phone, gets Popovers_SubFrame.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.UserInteraction;
using MvxFragment = Cirrious.MvvmCross.Droid.Fragging.Fragments.MvxFragment;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class PopoverTemplate : MvxFragment
    {
        public override View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(layout, container, savedInstanceState);
            IUserInteraction userInteraction = Mvx.Resolve<IUserInteraction>();
            this.ViewModel = userInteraction.CurrentPopoverViewModel;

            // Children already exist, so none is added again and only the layout is chosen.
            if (ChildFragmentManager.Fragments != null)
            {
                if (userInteraction.CurrentPopoverType == PopoverTypes.Object || userInteraction.CurrentPopoverType == PopoverTypes.EditObject)
                {
                    if (userInteraction.IsTabletDevice)
                    {
                        return this.BindingInflate(Resource.Layout.Popovers_TabletTabView, null);
                    }
                }
                return this.BindingInflate(Resource.Layout.Popovers_SubFrame, null);
            }

            MvxFragment fragment = FragmentFactory.GetFragment(userInteraction.CurrentPopoverType);
            // A null result means the type has no child fragment. In that case SubFrame is
            // returned even for Object or EditObject on a tablet.
            if (fragment == null)
            {
                return this.BindingInflate(Resource.Layout.Popovers_SubFrame, null);
            }
            
            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();
            // The child goes into fragmentContainer under the tag Child, replacing anything
            // already there.
            transaction.Replace(Resource.Id.fragmentContainer, fragment, "Child");
            transaction.Commit();
            if (userInteraction.CurrentPopoverType == PopoverTypes.Object || userInteraction.CurrentPopoverType == PopoverTypes.EditObject)
            {
                if (userInteraction.IsTabletDevice)
                {
                    return this.BindingInflate(Resource.Layout.Popovers_TabletTabView, null);
                }
            }
            return this.BindingInflate(Resource.Layout.Popovers_SubFrame, null);
        }
    }
}    
