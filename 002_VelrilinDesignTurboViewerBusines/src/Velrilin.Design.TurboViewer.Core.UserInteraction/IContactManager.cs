using Cirrious.MvvmCross.ViewModels;

namespace Velrilin.Design.TurboViewer.Core.UserInteraction
{
    /// <summary>
    /// Pages of the contact manager inside the open popover: the main page registers itself, and
    /// child pages (address book, group) are shown over it and closed again.
    /// </summary>
    public interface IContactManager
    {
        IMvxViewModel CurrentContactManagerViewModel { get; set; }

        IMvxViewModel CurrentChildContactManagerViewModel { get; }

        void ShowViewModel(MvxViewModel viewModel);

        void CloseCurrentViewModel();
    }
}
