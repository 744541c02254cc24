namespace Velrilin.Design.TurboViewer.Core.UserInteraction
{
    /// <summary>
    /// The button pressed in a three-button message box: Button1 is the positive button, Button2
    /// the negative one and Maybe the neutral one.
    /// </summary>
    public enum ConfirmThreeButtonsResponse
    {
        Button1,
        Button2,
        Maybe
    }
}
