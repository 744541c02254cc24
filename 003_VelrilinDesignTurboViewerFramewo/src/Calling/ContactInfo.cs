/*
 * Pairs a contact string with a ContactType, starting with an empty string and the enum's preset
 * type. Clone returns a shallow MemberwiseClone copy.
 */
using System;

namespace Velrilin.Design.TurboViewer.Framework.Calling
{
    public class ContactInfo: ICloneable
    {
        public string Contact = string.Empty;

        public ContactType Type = ContactType.FaceTime;

        #region ICloneable Members

        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
