namespace Velrilin.Design.TurboViewer.Navigation
{
    /// <summary>
    /// Lets navigation code lock and unlock GL navigator functions; the drawing controller
    /// implements it.
    /// </summary>
    public interface IGLNavigatorLockingFlagController
    {
        void LockGLNavigator(LockingMask mask);

        void UnlockGLNavigator(LockingMask mask);

        uint GetGLNavigatorLockingFlags();
    }
}
