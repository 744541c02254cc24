/*
 * Maps a popover kind or a view model to a new MvvmCross fragment for the Android UI.
 * GetFragment(PopoverTypes) switches on the enum, GetFullScreenFragment covers the one full-screen
 * case, and the GetFragment extension matches a view model's runtime type. Every call builds a new
 * fragment instance. Inputs with no match get MyFragment, except in the full-screen lookup, which
 * returns null.
 */
namespace Velrilin.Design.TurboViewer.UserInteraction
{
	#region Using Directives

	using Business.ViewModels;
	using Business.ViewModels.Cloud;
	using Business.ViewModels.Popovers;
	using Cirrious.MvvmCross.Droid.Fragging.Fragments;
	using Cirrious.MvvmCross.ViewModels;
	using Core.UserInteraction;
	using CSLib.Net.Annotations;
	using Views;
	using Views.Export;
	using Views.PopoverViews;

	#endregion

	public static class FragmentFactory
	{
		/// <param name="popoverType"> Selects which fragment type to load </param>
		public static MvxFragment GetFragment(PopoverTypes popoverType)
		{
			// Help, WelcomeInfo and Info all produce Info. Any value not listed, such as
			// CloudSettings, falls to the default case.
			switch (popoverType)
			{
				case PopoverTypes.AnnotationFill:
					return new MyFragment();
				case PopoverTypes.Edit:
					return new EditableObjectProperties();
				case PopoverTypes.Layers:
					return new Layers();
				case PopoverTypes.Layouts:
					return new Layouts();
				case PopoverTypes.Views:
					// The name is fully qualified because Views is also the name of the namespace
					// imported above.
					return new global::Velrilin.Design.TurboViewer.Views.PopoverViews.Views();
				case PopoverTypes.Renderer:
					return new Render();
				case PopoverTypes.Exporter:
					return new ExportView();
				case PopoverTypes.Settings:
					return new Settings();
				case PopoverTypes.Help:
					return new Info();
				case PopoverTypes.PeopleGroup:
					return new PeopleGroup();
				case PopoverTypes.EditGroup:
					return new AddressBook();
				case PopoverTypes.WelcomeInfo:
				case PopoverTypes.Info:
					return new Info();
				case PopoverTypes.NavListRightPanel:
					return new SetupContactManager();
				default:
					return new MyFragment();
			}
		}

        /// <summary>
        /// Returns null for every value except CloudSettings, so callers must check the result
        /// before using it.
        /// </summary>
        [CanBeNull]
        public static MvxFragment GetFullScreenFragment(PopoverTypes popoverType)
        {
            MvxFragment fragment = null;
            if (popoverType == PopoverTypes.CloudSettings)
                fragment = new CloudSettings();

            return fragment;
        }

		/// <summary>
		/// Compares exact runtime types with ==, so a subclass of a listed view model gets
		/// MyFragment. A null viewModel throws when GetType is called.
		/// </summary>
		public static MvxFragment GetFragment(this MvxViewModel viewModel)
		{
			if (viewModel.GetType() == typeof(EditableObjectPropertiesViewModel))
				return new EditableObjectProperties();

			if (viewModel.GetType() == typeof(LayersDialogViewModel))
				return new Layers();

			if (viewModel.GetType() == typeof(LayoutsDialogViewModel))
				return new Layouts();

			if (viewModel.GetType() == typeof(ViewsDialogViewModel))
				return new global::Velrilin.Design.TurboViewer.Views.PopoverViews.Views();

			if (viewModel.GetType() == typeof(RenderViewModel))
				return new Render();

			// Both export view models share one ExportView fragment.
			if (viewModel.GetType() == typeof(ExportTypeItemViewModel) || viewModel.GetType() == typeof(DestinationViewModel))
				return new ExportView();

			if (viewModel.GetType() == typeof(CloudFileManagerViewModel))
				return new CloudFileManagerView();

			if (viewModel.GetType() == typeof(SettingsDialogViewModel))
				return new Settings();

			if (viewModel.GetType() == typeof(InfoViewModel))
				return new Info();

			// Either cloud-provider settings view model maps to CloudSettings, the same fragment
			// the full-screen lookup returns.
			if (viewModel.GetType() == typeof(DropBoxSettingsViewModel) || viewModel.GetType() == typeof(BoxNetSettingsViewModel))
				return new CloudSettings();

			if (viewModel.GetType() == typeof(PeopleGroupViewModel))
				return new PeopleGroup();

			if (viewModel.GetType() == typeof(GroupViewModel))
				return new Group();

			if (viewModel.GetType() == typeof(AddressBookViewModel))
				return new AddressBook();

			if (viewModel.GetType() == typeof(WebBannerViewModel))
				return new WebBanner();

			// Any view model not matched above gets this fallback.
			return new MyFragment();
		}
	}
}
