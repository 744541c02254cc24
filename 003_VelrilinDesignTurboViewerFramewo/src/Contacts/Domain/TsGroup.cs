/*
 * Identifies a group by its title: groups with matching titles are equal and hash alike, and two
 * null titles count as equal and hash to zero.
 */
namespace Velrilin.Design.TurboViewer.Framework.Contacts.Domain
{
    public class TsGroup
    {
        public TsGroup(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        public override bool Equals(object obj)
        {
            return obj is TsGroup && string.Equals(Title, ((TsGroup)obj).Title);
        }

        public override int GetHashCode()
        {
            return Title != null ? Title.GetHashCode() : 0;
        }
    }
}
