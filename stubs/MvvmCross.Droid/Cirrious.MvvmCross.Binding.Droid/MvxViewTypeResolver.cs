// Stand-in for MvvmCross's Android view type resolvers: the classes behind layout element names such as
// "Mvx.MvxListView", "MvxGridView" or a full class name from the setup's view assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.Binding.Droid
{
    public sealed class MvxViewTypeResolver : MvxSingleton<MvxViewTypeResolver>, LayoutInflater.IFactory
    {
        private const string MvxViewsNamespace = "Cirrious.MvvmCross.Binding.Droid.Views.";
        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        public MvxViewTypeResolver(IEnumerable<Assembly> viewAssemblies)
        {
            foreach (Type type in viewAssemblies.Append(typeof(MvxViewTypeResolver).Assembly).Distinct().SelectMany(a => a.GetTypes()))
            {
                if (!type.IsAbstract && typeof(View).IsAssignableFrom(type))
                {
                    _types[type.FullName.Replace('+', '.').ToLowerInvariant()] = type;
                }
            }
        }

        /// <summary>
        /// "Mvx.X" and a bare "X" name the MvvmCross view X; a dotted name is a class of the view assemblies,
        /// compared ignoring case. Null for any other name, which the inflater then looks up itself.
        /// </summary>
        public View OnCreateView(string name, Context context, IAttributeSet attrs)
        {
            string fullName = name.StartsWith("Mvx.", StringComparison.Ordinal) ? MvxViewsNamespace + name.Substring(4)
                : name.Contains('.') ? name : MvxViewsNamespace + name;
            Type type;
            if (!_types.TryGetValue(fullName.ToLowerInvariant(), out type))
            {
                return null;
            }
            try
            {
                return (View)Activator.CreateInstance(type, context, attrs);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
