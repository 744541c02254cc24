/*
 * Builds the views popover. It binds to the current popover view model, removes the first existing
 * child fragment, and fills the tab frame with either a ViewsDialogIsoTabFragment or a full
 * TabControl, depending on whether the edition allows perspective. Phones in landscape inflate
 * ViewsHorz and everything else inflates Views.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Views.PopoverViews
{
    public class Views : MvxFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater layout, ViewGroup container, Bundle savedInstanceState)
        {

            var resource = Resource.Layout.Views;

            // Example: a phone in landscape takes ViewsHorz, while a tablet skips the orientation
            // check and always keeps Views.
            if (!Mvx.Resolve<IUserInteraction>().IsTabletDevice)
            {
                if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    resource = Resource.Layout.ViewsHorz;
                }
            }

            base.OnCreateView(layout, container, savedInstanceState);
            var userInteraction = Mvx.Resolve<IUserInteraction>();
            this.ViewModel = userInteraction.CurrentPopoverViewModel;

            // A non-null list means a child was added before. Only its first entry is removed
            // before the frame is filled again.
            if (this.ChildFragmentManager.Fragments != null)
            {
                var fragment2 = this.ChildFragmentManager.Fragments[0];
                var transaction2 = this.ChildFragmentManager.BeginTransaction();
                transaction2.Remove(fragment2);
                transaction2.Commit();
            }

            MvxFragment fragment;

            // The single tab fragment is given the same popover view model this fragment binds to.
            // TabControl is created without one.
            if (!AppEdition.IsPerspectiveAllowed)
            {
                fragment = new ViewsDialogIsoTabFragment { ViewModel = userInteraction.CurrentPopoverViewModel };
            }
            else
            {
                fragment = new TabControl();
            }

            var transaction = this.ChildFragmentManager.BeginTransaction();
            // No tag is given, so a lookup by the "TabControl" tag finds nothing for this frame.
            transaction.Replace(Resource.Id.tabControlFrame, fragment);
            transaction.Commit();

            return this.BindingInflate(resource, null);

        }
    }
}
