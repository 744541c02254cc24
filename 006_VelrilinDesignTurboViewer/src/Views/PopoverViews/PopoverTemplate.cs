/*
 * Builds the frame that wraps a popover. It binds to the current popover view model, fills the
 * popover child frame with the fragment that FragmentFactory returns for the current popover type,
 * and inflates the PopoverTemplate layout. On tablets, unit settings and merge file popovers use
 * PopoverTemplate_wrap_content instead. When the child fragment manager already holds fragments,
 * no new child is added and only the layout is chosen.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.UserInteraction;
using Cirrious.CrossCore;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class PopoverTemplate : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {
            int resource = Resource.Layout.PopoverTemplate;
            base.OnCreateView(layout, container, savedInstanceState);
            var userInteraction = Mvx.Resolve<IUserInteraction>();

            this.ViewModel = userInteraction.CurrentPopoverViewModel;

            // Non-null means a child was placed before, as on recreation, and adding another would
            // stack two children in the frame.
            if (this.ChildFragmentManager.Fragments != null)
            {
                if (userInteraction.CurrentPopoverType == PopoverTypes.UnitSettings ||
                    userInteraction.CurrentPopoverType == PopoverTypes.MergeFile)
                {
                    if (userInteraction.IsTabletDevice)
                    {
                        resource = Resource.Layout.PopoverTemplate_wrap_content;
                    }
                }
                return this.BindingInflate(resource, null);
            }

            var fragment = FragmentFactory.GetFragment(userInteraction.CurrentPopoverType);

            // A popover type with no child fragment gets only the default layout, even for unit
            // settings or merge file on a tablet.
            if (fragment == null)
            {
                return this.BindingInflate(resource, null);
            }

            var transaction = this.ChildFragmentManager.BeginTransaction();
            transaction.Replace(Resource.Id.PopoverChildFrame, fragment, "Child");
            transaction.Commit();

            // The same layout choice as the early-return path, so both paths size the popover
            // alike.
            if (userInteraction.CurrentPopoverType == PopoverTypes.UnitSettings ||
                userInteraction.CurrentPopoverType == PopoverTypes.MergeFile)
            {
                if (userInteraction.IsTabletDevice)
                {
                    resource = Resource.Layout.PopoverTemplate_wrap_content;
                }
            }

            return this.BindingInflate(resource, null);

        }
    }
}
