namespace Velrilin.Design.TurboViewer.Navigation.Indoor
{
    /// <summary>
    /// The platform's accelerometer and gyroscope source. It sits in Navigation.Indoor because the
    /// 005 drawing controller names it with only that namespace imported.
    /// </summary>
    public interface IHardwareMotionManager
    {
        void StartMotionUpdates();

        void StopMotionUpdates();
    }
}
