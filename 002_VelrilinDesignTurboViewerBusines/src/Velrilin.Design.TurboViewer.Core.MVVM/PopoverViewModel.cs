using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Core.MVVM
{
    /// <summary>
    /// A popover that lists items of type T through a filter, sort and group controller. Filter
    /// takes the search text, sets it as the controller's filter query and then raises Executed,
    /// on which the popover refreshes its list.
    /// </summary>
    public class PopoverViewModel<T> : ViewModelBase
    {
        private readonly FSGViewController<T> _fsgController = new FSGViewController<T>();
        private CommandBase _filter;

        public CommandBase Filter
        {
            get { return _filter ?? (_filter = new CommandBase(args => _fsgController.SetFilterQuery(args[0] as string))); }
        }

        protected FSGViewController<T> FSGController
        {
            get { return _fsgController; }
        }
    }
}
