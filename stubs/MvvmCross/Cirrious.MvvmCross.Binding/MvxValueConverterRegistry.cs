// Stand-in for MvvmCross's value converter registry (IMvxValueConverterRegistry / IMvxValueConverterLookup): converters by the name bindings use.
using System;
using System.Collections.Generic;
using System.Reflection;
using Cirrious.CrossCore.Converters;

namespace Cirrious.MvvmCross.Binding
{
    public class MvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            lock (_converters)
            {
                _converters[name] = converter;
            }
        }

        /// <summary>
        /// Adds every concrete converter class of the assembly, named after its class less a "ValueConverter" or
        /// "Converter" ending, so that a class XValueConverter answers to "X".
        /// </summary>
        public void AddOrOverwriteFrom(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(IMvxValueConverter).IsAssignableFrom(type)
                    || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                string name = type.Name;
                foreach (string ending in new[] { "ValueConverter", "Converter" })
                {
                    if (name.EndsWith(ending, StringComparison.Ordinal) && name.Length > ending.Length)
                    {
                        name = name.Substring(0, name.Length - ending.Length);
                        break;
                    }
                }
                AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Null when no converter has that name.
        /// </summary>
        public IMvxValueConverter Find(string name)
        {
            lock (_converters)
            {
                IMvxValueConverter converter;
                _converters.TryGetValue(name, out converter);
                return converter;
            }
        }
    }
}
