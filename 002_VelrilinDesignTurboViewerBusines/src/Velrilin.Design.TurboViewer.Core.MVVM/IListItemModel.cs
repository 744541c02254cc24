namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// A list row: its text, its image (a resource or file address), a line of details, and
    /// whether it is the selected row.
    /// </summary>
    public interface IListItemModel
    {
        string Text { get; set; }

        string Image { get; set; }

        string Details { get; set; }

        bool Selected { get; set; }
    }
}
