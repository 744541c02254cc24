using System;

namespace Velrilin.Design.TurboViewer.Core.ProgressBar
{
    /// <summary>
    /// A view model showing a file's processing progress; each action raises the change of its
    /// value, for the progress service to call.
    /// </summary>
    public interface IProgressBar
    {
        bool IsFileProcessing { get; }

        int FileLoadingProgress { get; }

        string FileLoadingStatus { get; }

        bool ProgressBarVisibility { get; }

        Action FileLoadingProgressChangedAction { get; }

        Action FileLoadingStatusChangedAction { get; }

        Action IsFileProcessingChangedAction { get; }

        Action ProgressBarVisibilityChangedAction { get; }
    }
}
