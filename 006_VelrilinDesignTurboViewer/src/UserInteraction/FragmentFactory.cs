/*
 * Maps either a popover kind or a view model to the fragment that displays it, creating a new
 * fragment instance on each call. Both GetFragment overloads fall back to a new MyFragment when
 * nothing matches, so they never return null. GetFullScreenFragment returns null for every kind
 * except FileManageCloud. The view model mapping is an extension method, and ContactManager uses
 * it to fill a popover's child frame.
 */
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Business.ViewModels;
using Velrilin.Design.TurboViewer.Business.ViewModels.Cloud;
using Velrilin.Design.TurboViewer.Business.ViewModels.Popovers;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views;
using Velrilin.Design.TurboViewer.Views.Export;
using Velrilin.Design.TurboViewer.Views.PopoverViews;

namespace Velrilin.Design.TurboViewer.UserInteraction
{
    public static class FragmentFactory
    {
        #region PopoverTypes

        public static MvxFragment GetFragment(PopoverTypes popoverType)
        {
            // Editables shares MyFragment with the default below, so it is the one listed kind
            // without a dedicated view.
            switch (popoverType)
            {
                case PopoverTypes.Editables:
                    return new MyFragment();
                case PopoverTypes.EditableObjectProperties:
                    return new EditableObjectProperties();
                case PopoverTypes.Layers:
                    return new Layers();
                case PopoverTypes.Layouts:
                    return new Layouts();
                case PopoverTypes.Views:
                    return new global::Velrilin.Design.TurboViewer.Views.PopoverViews.Views();
                case PopoverTypes.Export:
                    return new Render();
                case PopoverTypes.ExportType:
                    return new ExportView();
                case PopoverTypes.Settings:
                    return new Settings();
                case PopoverTypes.Groups:
                    return new Group();
                case PopoverTypes.Info:
                    return new Info();
                case PopoverTypes.People:
                    return new AddressBook();
                case PopoverTypes.PeopleGroup:
                    return new PeopleGroup();
                case PopoverTypes.SetupContactManager:
                    return new SetupContactManager();
            }
            // Any kind without a case lands here, FileManageCloud included, whose CloudSettings
            // view comes only from GetFullScreenFragment.
            return new MyFragment();
        }

        /// <summary>
        /// Callers must check for null: only FileManageCloud yields a fragment, a CloudSettings
        /// view.
        /// </summary>
        [CanBeNull]
        public static MvxFragment GetFullScreenFragment(PopoverTypes popoverType)
        {
            MvxFragment view = null;
            if (popoverType == PopoverTypes.FileManageCloud)
            {
                view = new CloudSettings();
            }
            return view;
        }

        #endregion

        #region MvxViewModels

        /// <summary>
        /// Compares exact runtime types, so a subclass of a listed view model does not match and
        /// falls through to MyFragment. A null view model throws at the first GetType call.
        /// </summary>
        public static MvxFragment GetFragment(this MvxViewModel viewModel)
        {
            MvxFragment resultFragment;
            if (viewModel.GetType() == typeof (EditableObjectPropertiesViewModel))
            {
                resultFragment = new EditableObjectProperties();
            }
            else if (viewModel.GetType() == typeof (LayersDialogViewModel))
            {
                resultFragment = new Layers();
            }
            else if (viewModel.GetType() == typeof (LayoutsDialogViewModel))
            {
                resultFragment = new Layouts();
            }
            else if (viewModel.GetType() == typeof (ViewsDialogViewModel))
            {
                resultFragment = new global::Velrilin.Design.TurboViewer.Views.PopoverViews.Views();
            }
            else if (viewModel.GetType() == typeof (RenderViewModel))
            {
                resultFragment = new Render();
            }
            else if (viewModel.GetType() == typeof (ExportTypeItemViewModel) || viewModel.GetType() == (typeof (DestinationViewModel)))
            {
                resultFragment = new ExportView();
            }
            else if (viewModel.GetType() == typeof (CloudFileManagerViewModel))
            {
                resultFragment = new CloudFileManagerView();
            }
            else if (viewModel.GetType() == typeof (SettingsDialogViewModel))
            {
                resultFragment = new Settings();
            }
            else if (viewModel.GetType() == typeof (InfoViewModel))
            {
                resultFragment = new Info();
            }
            else if (viewModel.GetType() == typeof(DropBoxSettingsViewModel) || viewModel.GetType() == typeof(BoxNetSettingsViewModel))
            {
                resultFragment = new CloudSettings();
            }
            else if (viewModel.GetType() == typeof (PeopleGroupViewModel))
            {
                resultFragment = new PeopleGroup();
            }
            else if (viewModel.GetType() == typeof (GroupViewModel))
            {
                resultFragment = new Group();
            }
            else if (viewModel.GetType() == typeof (AddressBookViewModel))
            {
                resultFragment = new AddressBook();
            }
            else if (viewModel.GetType() == typeof(WebBannerViewModel))
            {
                resultFragment = new WebBanner();
            }
            else
            {
                resultFragment = new MyFragment();
            }
            return resultFragment;
        }

        #endregion
    }
}
