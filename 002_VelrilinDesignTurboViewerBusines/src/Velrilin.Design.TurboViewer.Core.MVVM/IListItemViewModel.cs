using System.Windows.Input;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// A list step of a wizard: a click selects a row and is passed on to the parent's command.
    /// </summary>
    public interface IListItemViewModel
    {
        ICommand ItemClickCommand { get; }

        IListItemModel SelectedItem { get; set; }

        ICommand SayToParentItemClickedCommand { get; set; }
    }
}
