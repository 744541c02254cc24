// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.MvxAndroidBindingBuilder: readies bindings in layouts.
using System.Collections.Generic;
using System.Reflection;
using Cirrious.MvvmCross.Binding.Droid.ResourceHelpers;

namespace Cirrious.MvvmCross.Binding.Droid
{
    public class MvxAndroidBindingBuilder
    {
        /// <summary>
        /// Reads the app's binding resource ids and indexes the view classes layouts may name.
        /// </summary>
        public void DoRegistration(IList<Assembly> androidViewAssemblies)
        {
            new MvxAndroidBindingResource();
            new MvxViewTypeResolver(androidViewAssemblies);
        }
    }
}
