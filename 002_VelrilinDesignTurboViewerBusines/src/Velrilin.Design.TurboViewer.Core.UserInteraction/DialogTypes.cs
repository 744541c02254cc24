namespace Velrilin.Design.TurboViewer.Core.UserInteraction
{
    /// <summary>
    /// Which custom dialog to show; the user interaction picks the dialog's layout by it.
    /// </summary>
    public enum DialogTypes
    {
        /// <summary>
        /// A file task's confirmation, name prompt, conflict or error (FileManagerTaskDialogViewModel).
        /// </summary>
        OkCancel,

        /// <summary>
        /// Opening an archive whose drawing exists: save the existing file under another name, or
        /// overwrite it (ReplaceMarkupDialogViewModel).
        /// </summary>
        ReplaceMarkups,

        /// <summary>
        /// The drawing's missing fonts, references and textures (MissingDialogViewModel).
        /// </summary>
        Missings,

        DisplaySettings,
        ImportDocuments,
        RemoveViewsFromListOrFavorites,
        SaveImage
    }
}
