namespace Velrilin.Design.TurboViewer.Navigation.Indoor
{
    /// <summary>
    /// A pedestrian step detector for indoor dead reckoning, handed to the motion manager.
    /// </summary>
    public abstract class StepDetectorBase
    {
    }
}
