namespace Velrilin.Design.TurboViewer.Navigation.Indoor
{
    /// <summary>
    /// The step detector used when no hardware motion manager is available or the edition does
    /// not allow geo walking.
    /// </summary>
    public class StepDetectorPattern : StepDetectorBase
    {
    }
}
