using System;

namespace Velrilin.Design.TurboViewer.Navigation
{
    /// <summary>
    /// Bit mask of GL navigator functions to lock; it goes to the native core as a uint. The code
    /// names no single function, so no bit is named here.
    /// </summary>
    [Flags]
    public enum LockingMask : uint
    {
    }
}
