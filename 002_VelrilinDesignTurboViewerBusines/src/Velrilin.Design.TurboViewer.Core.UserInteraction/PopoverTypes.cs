namespace Velrilin.Design.TurboViewer.Core.UserInteraction
{
    /// <summary>
    /// Which popover is open; the user interaction picks the popover's frame and fragment by it.
    /// NoPopover, the closed state, is the default value.
    /// </summary>
    public enum PopoverTypes
    {
        NoPopover,

        /// <summary>
        /// About the app (InfoViewModel).
        /// </summary>
        Info,

        /// <summary>
        /// The welcome shown once per install (InfoViewModel made for it).
        /// </summary>
        WelcomeInfo,

        Help,

        /// <summary>
        /// The prompt to set up the contact manager (CMRequestAccessViewModel).
        /// </summary>
        NavListRightPanel,

        /// <summary>
        /// Properties of the selected markup (EditableObjectPropertiesViewModel).
        /// </summary>
        Edit,

        Layers,
        Layouts,
        Views,

        /// <summary>
        /// Visual styles (RenderViewModel).
        /// </summary>
        Renderer,

        /// <summary>
        /// The share and connect wizard (NavigationViewModel).
        /// </summary>
        Exporter,

        Settings,
        PeopleGroup,
        EditGroup,
        CloudSettings,
        AnnotationFill,
        ShareApp,
        SaveImage,
        LayoutDialog,
        GroupViews,
        SaveLayout,
        LayoutViewCollection,
        OpenDocuments,
        EmailView,
        OpenUrl,
        ProductOffer,
        UpgradeOffer,
        UpgradeOffer2,
        UnitSettings,
        MergeFile
    }
}
