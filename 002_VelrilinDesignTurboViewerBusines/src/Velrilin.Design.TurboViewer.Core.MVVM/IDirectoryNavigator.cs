using System.Windows.Input;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// A breadcrumb over a folder tree: the root, parent and current folder names, each with the
    /// command that goes there.
    /// </summary>
    public interface IDirectoryNavigator
    {
        string RootDirectoryText { get; }

        string ParentDirectoryText { get; }

        string CurrentDirectoryText { get; }

        ICommand RootDirectoryCommand { get; }

        ICommand ParentDirectoryCommand { get; }

        ICommand CurrentDirectoryCommand { get; }
    }
}
