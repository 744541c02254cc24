using System;

namespace Velrilin.Design.TurboViewer.Core.Commands
{
    /// <summary>
    /// An AsyncCommand whose handler takes the single parameter the bound control passes.
    /// </summary>
    public class DelegateCommandAsync : AsyncCommand
    {
        public DelegateCommandAsync(Action<object> execute)
            : base(args => execute(args[0]))
        {
        }
    }
}
