/*
 * Declares a popover view model typed on string that adds no members of its own.
 */
using Velrilin.Design.TurboViewer.Core.MVVM;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    public class MyFragmentViewModel : PopoverViewModel<string>
    {
    }
}
