namespace Velrilin.Design.TurboViewer.Navigation
{
    /// <summary>
    /// Navigation modes of the GL navigator. The value goes to the native core as an int.
    /// </summary>
    public enum NavigatorStates
    {
        FirstPerson
    }
}
