/*
 * Declares a progress reporter with Progress, Status, IsProcessing and ProgressBarVisibility
 * values, each paired with a change callback. Progress advances in one of two ways: by polling a
 * callback at a set interval in milliseconds, or by a busy run sized by an element count and
 * stepped with IncrementProgress.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework
{
    public interface IProgressService
    {
	    int Progress { get; set; }
	    string Status { get; set; }
        bool IsProcessing { get; set; }
        bool ProgressBarVisibility { get; set; }
        Action ProgressChangedAction { get; set; }
        Action StatusChangedAction { get; set; }
        Action IsProcessingChangedAction { get; set; }
        Action ProgressBarVisibilityChangedAction { get; set; }
        void StartProgressWithRefreshInterval(int milliseconds, ProgressState state, Func<int> onElapsedAction);
        void StartProgressWithRefreshInterval(int milliseconds, Func<Tuple<int, ProgressState>> onElapsedAction);
        void StopProgress();
	    void StartBusy(ProgressState state, long numberOfElements);
	    void StopBusy();
	    void IncrementProgress();
    }
}
