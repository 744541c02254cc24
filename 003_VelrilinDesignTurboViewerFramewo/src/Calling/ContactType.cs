/*
 * Names two contact kinds, Skype and FaceTime, with fixed values 0 and 1.
 */
namespace Velrilin.Design.TurboViewer.Framework.Calling
{
    public enum ContactType
    {
        Skype = 0,

        FaceTime = 1,
    }
}
