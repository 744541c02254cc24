/*
 * Base for a title-bar controller that keeps progress and prompt state for a drawing view. Layout
 * defaults and progress counters live in private fields. Derived classes implement every visible
 * step: starting, updating, incrementing, finishing and clearing progress, and setting the title,
 * prompt and labels.
 */
using System;
using Velrilin.Design.TurboViewer.Framework;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Framework.FileSystem;

namespace Velrilin.Design.TurboViewer
{
    public abstract class TitleControllerBase
    {
        #region Variables

        private readonly DrawingControllerBase _drawingController;
        /// <summary>
        /// Starting prompt width; PromtWidth and MaxValue read and write their fields directly,
        /// with no range checks.
        /// </summary>
        private int _promtWidth = 292;
        private bool _showButtons = true;
        private bool _fullScreenMode;
        private bool _navigatorEnabled;
        private bool _showTitle = true;
        private bool _showPrompt = true;
        private int _shiftTitle = 8;
        private float _progress;
        private int _maxValue;
        private int _currentValue;

        public TitleControllerBase(DrawingControllerBase drawingController)
        {
            _drawingController = drawingController;
        }
        #endregion
        
        #region Public Properties
        
        public int PromtWidth
        {
            get { return _promtWidth; }
            set { _promtWidth = value; }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public ICloudFileTransferProcess FileTransferProcess { get; set; }
        #endregion



        /// <summary>
        /// Resets the stored progress to 0, clears the prompt through the derived SetPrompt, so
        /// that override runs here, and zeroes both the current and maximum counters.
        /// </summary>
        public void StartProgress(Action action = null)
        {
            SetProgress(0);
            SetPrompt(string.Empty);
            _currentValue = 0;
            _maxValue = 0;
        }

        public void SetProgress(float progress)
        {
            _progress = progress;
        }

        /// <summary>
        /// Resets only the stored progress; the prompt and both counters keep their values.
        /// </summary>
        public void ViewDidLoad()
        {
            _progress = 0;
        }

        #region Abstract Methods

        public abstract void StartProgress(int maxValue, string promt = null);
        public abstract void FinishProgress();
        public abstract void ClearProgress();
        public abstract void UpdateProgress();
        public abstract void IncrementProgress();
        public abstract void UpdateCurrentValue(int currentValue);
        public abstract void SetTitle(string title);
        public abstract void SetPrompt(string prompt);
        public abstract void UpdateLabels();
        public abstract void UpdateState();
        #endregion
    }
}
