namespace Velrilin.Design.TurboViewer.Navigation.Indoor
{
    /// <summary>
    /// Detects steps from the device's motion sensors.
    /// </summary>
    public class StepDetectorWithMM : StepDetectorBase
    {
        private readonly IHardwareMotionManager _motionManager;

        public StepDetectorWithMM(IHardwareMotionManager motionManager)
        {
            _motionManager = motionManager;
        }
    }
}
