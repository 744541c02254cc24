// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.BindingContext (IMvxBindingContext, MvxBindingContext, IMvxBindingContextOwner):
// the data context of a view tree and the bindings that read it.
using System.Collections.Generic;
using Cirrious.MvvmCross.Binding.Bindings;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        /// <summary>
        /// Setting it re-evaluates every binding registered so far.
        /// </summary>
        object DataContext { get; set; }

        void RegisterBinding(MvxBinding binding);

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<MvxBinding> _bindings = new List<MvxBinding>();
        private object _dataContext;

        public MvxBindingContext(object dataContext)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                foreach (MvxBinding binding in _bindings.ToArray())
                {
                    binding.DataContext = value;
                }
            }
        }

        /// <summary>
        /// The binding reads the current data context at once.
        /// </summary>
        public void RegisterBinding(MvxBinding binding)
        {
            _bindings.Add(binding);
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (MvxBinding binding in _bindings)
            {
                binding.Dispose();
            }
            _bindings.Clear();
        }
    }
}
