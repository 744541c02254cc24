/*
 * Identifies a contact by its phone book id. Two references are equal when their ids match,
 * whether compared with ==, != or Equals, and equal references give the same hash code.
 */
namespace Velrilin.Design.TurboViewer.Framework.Contacts.Domain
{
    public class TsContactRef
    {
        public TsContactRef(string phoneBookId)
        {
            PhoneBookId = phoneBookId;
        }

        public string PhoneBookId { get; private set; }

        public static bool operator ==(TsContactRef x, TsContactRef y)
        {
            // Two nulls or the same instance are caught first; a single null is unequal to
            // anything else.
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
            return x.PhoneBookId == y.PhoneBookId;
        }

        public static bool operator !=(TsContactRef x, TsContactRef y)
        {
            return !(x == y);
        }

        public override bool Equals(object obj)
        {
            return (obj is TsContactRef) && (this == (TsContactRef)obj);
        }

        public override int GetHashCode()
        {
            return PhoneBookId.GetHashCode();
        }
    }
}
