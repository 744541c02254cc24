// Stand-in for MvvmCross's Cirrious.MvvmCross.Binding.Droid.ResourceHelpers (IMvxAndroidBindingResource,
// MvxAndroidBindingResource): the ids of the MvxListView attributes in the app's Resource.Styleable.
using System;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid;

namespace Cirrious.MvvmCross.Binding.Droid.ResourceHelpers
{
    public interface IMvxAndroidBindingResource
    {
        /// <summary>
        /// Resource.Styleable.MvxListView: the attribute ids a list view reads.
        /// </summary>
        int[] ListViewStylableGroupId { get; }

        /// <summary>
        /// Resource.Styleable.MvxListView_MvxItemTemplate: the index of MvxItemTemplate in that group.
        /// </summary>
        int ListItemTemplateId { get; }
    }

    public class MvxAndroidBindingResource : MvxSingleton<IMvxAndroidBindingResource>, IMvxAndroidBindingResource
    {
        /// <summary>
        /// Reads the Resource class in the namespace of the app's Setup.
        /// </summary>
        public MvxAndroidBindingResource()
        {
            IMvxAndroidGlobals globals = Mvx.Resolve<IMvxAndroidGlobals>();
            string name = globals.ExecutableNamespace + ".Resource+Styleable";
            Type styleable = globals.ExecutableAssembly.GetType(name);
            if (styleable == null)
            {
                throw new InvalidOperationException("No resource class " + name + " for MvvmCross bindings");
            }
            ListViewStylableGroupId = (int[])Field(styleable, "MvxListView");
            ListItemTemplateId = (int)Field(styleable, "MvxListView_MvxItemTemplate");
        }

        public int[] ListViewStylableGroupId { get; private set; }

        public int ListItemTemplateId { get; private set; }

        private static object Field(Type type, string name)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new InvalidOperationException("No field Resource.Styleable." + name + " for MvvmCross bindings");
            }
            return field.GetValue(null);
        }
    }
}
