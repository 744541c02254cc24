// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Attributes.MvxSetToNullAfterBindingAttribute: a bound property reset to null when its bindings are cleared.
using System;

namespace Cirrious.MvvmCross.Binding.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MvxSetToNullAfterBindingAttribute : Attribute
    {
    }
}
