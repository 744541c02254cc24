namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// Content of a custom dialog; the flags say whether the dialog offers Skip and Retry.
    /// </summary>
    public class DialogViewModel : ViewModelBase
    {
        public bool SkipAction { get; protected set; }

        public bool RetryAction { get; protected set; }
    }
}
