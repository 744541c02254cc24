// Stand-in for MvvmCross's IMvxViewModelLoader / MvxDefaultViewModelLocator: builds a view model for a request, calls Init by parameter name, then Start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;

namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }

    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Activator.CreateInstance(request.ViewModelType);
            IDictionary<string, string> values = request.ParameterValues ?? new Dictionary<string, string>();
            foreach (MethodInfo init in request.ViewModelType.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == "Init"))
            {
                init.Invoke(viewModel, BindingFlags.DoNotWrapExceptions, null, ArgumentsFor(init, values), null);
            }
            viewModel.Start();
            return viewModel;
        }

        /// <summary>
        /// Each parameter takes the value whose key is its exact name; a missing key gives the parameter's
        /// default (null for classes, the type's default for structs).
        /// </summary>
        private static object[] ArgumentsFor(MethodInfo method, IDictionary<string, string> values)
        {
            ParameterInfo[] parameters = method.GetParameters();
            var arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                string text;
                if (values.TryGetValue(parameter.Name, out text))
                {
                    arguments[i] = MvxStringToTypeParser.ReadValue(text, parameter.ParameterType, parameter.Name);
                }
                else if (parameter.HasDefaultValue)
                {
                    arguments[i] = parameter.DefaultValue;
                }
                else
                {
                    Mvx.Trace("No value for parameter {0} of {1}.Init: using its default", parameter.Name, method.DeclaringType.Name);
                    arguments[i] = null;
                }
            }
            return arguments;
        }
    }
}
