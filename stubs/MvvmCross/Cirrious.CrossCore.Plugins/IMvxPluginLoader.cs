// Stand-in for MvvmCross's Cirrious.CrossCore.Plugins (IMvxPluginLoader, IMvxPlugin, IMvxPluginManager): loading plug-ins and their platform parts;
// MvxPluginLoader<TLoader> is the stand-in's shared body of each plug-in's PluginLoader.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cirrious.CrossCore.Plugins
{
    /// <summary>
    /// A plug-in's entry point; each plug-in has one, reached through its static Instance.
    /// </summary>
    public interface IMvxPluginLoader
    {
    }

    /// <summary>
    /// The loader of the plug-in named by TLoader's namespace, with its static Instance.
    /// </summary>
    public abstract class MvxPluginLoader<TLoader> : IMvxPluginLoader where TLoader : MvxPluginLoader<TLoader>, new()
    {
        public static readonly TLoader Instance = new TLoader();

        /// <summary>
        /// Loads the plug-in once per setup; later calls do nothing.
        /// </summary>
        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePluginLoaded<TLoader>();
        }
    }

    /// <summary>
    /// A part of a plug-in that registers its services: a class named Plugin in the plug-in's namespace (the
    /// platform-neutral part) or in "(plug-in namespace).(platform)" (the platform's part).
    /// </summary>
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TLoader>() where TLoader : IMvxPluginLoader;
    }

    /// <summary>
    /// Loads, once per setup, the parts of each plug-in found in the given assemblies.
    /// </summary>
    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly string _platform;
        private readonly IList<Assembly> _assemblies;
        private readonly HashSet<Type> _loaded = new HashSet<Type>();

        public MvxPluginManager(string platform, IList<Assembly> assemblies)
        {
            _platform = platform;
            _assemblies = assemblies;
        }

        public void EnsurePluginLoaded<TLoader>() where TLoader : IMvxPluginLoader
        {
            lock (_loaded)
            {
                if (!_loaded.Add(typeof(TLoader)))
                {
                    return;
                }
                string ns = typeof(TLoader).Namespace;
                Type[] parts = new[] { ns + ".Plugin", ns + "." + _platform + ".Plugin" }
                    .Select(name => _assemblies.Select(a => a.GetType(name)).FirstOrDefault(t => t != null))
                    .Where(t => t != null).ToArray();
                if (parts.Length == 0)
                {
                    throw new InvalidOperationException("No Plugin class for plug-in " + ns);
                }
                foreach (Type part in parts)
                {
                    ((IMvxPlugin)Activator.CreateInstance(part)).Load();
                }
            }
        }
    }
}
