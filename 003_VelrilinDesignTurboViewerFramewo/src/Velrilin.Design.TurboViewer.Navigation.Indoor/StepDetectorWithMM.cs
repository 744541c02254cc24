namespace Velrilin.Design.TurboViewer.Navigation.Indoor
{
    /// <summary>
    /// Detects steps from the device's motion sensors.
    /// </summary>
    public class StepDetectorWithMM : StepDetectorBase
    {
        public StepDetectorWithMM(IHardwareMotionManager motionManager)
        {
        }
    }
}
