// Stand-in for MvvmCross's MvxViewModelRequest and IMvxViewDispatcher: what to show, with its parameters as strings.
using System;
using System.Collections.Generic;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, IDictionary<string, string> parameterValues, IDictionary<string, string> presentationValues)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterValues;
            PresentationValues = presentationValues;
        }

        public Type ViewModelType { get; set; }

        /// <summary>
        /// Matched by name against the parameters of the view model's Init methods.
        /// </summary>
        public IDictionary<string, string> ParameterValues { get; set; }

        public IDictionary<string, string> PresentationValues { get; set; }
    }

    /// <summary>
    /// The platform's main-thread dispatcher, which also hands navigation to the view presenter.
    /// </summary>
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool Close(IMvxViewModel viewModel);
    }
}
