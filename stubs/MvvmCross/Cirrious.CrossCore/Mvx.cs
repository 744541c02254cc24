// Stand-in for MvvmCross's Cirrious.CrossCore.Mvx: the static IoC entry point (singletons, lazy singletons, types) and trace.
using System;
using System.Collections.Generic;
using System.Threading;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Platform;

namespace Cirrious.CrossCore
{
    public static class Mvx
    {
        public static T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        /// <summary>
        /// Throws when nothing is registered for the type.
        /// </summary>
        public static object Resolve(Type type)
        {
            object result;
            if (!MvxIoCContainer.Current.TryResolve(type, out result))
            {
                // An unregistered type gives InvalidOperationException in this stub, whereas
                // MvvmCross's container throws its own MvxIoCResolveException.
                throw new InvalidOperationException("Failed to resolve type " + type.FullName);
            }
            return result;
        }

        public static bool TryResolve<T>(out T resolved) where T : class
        {
            object result;
            bool found = MvxIoCContainer.Current.TryResolve(typeof(T), out result);
            resolved = found ? (T)result : null;
            return found;
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            MvxIoCContainer.Current.Register(typeof(T), new Lazy<object>(() => instance));
        }

        /// <summary>
        /// The factory runs on the first Resolve; every later Resolve returns that same object.
        /// </summary>
        public static void RegisterSingleton(Type type, Func<object> constructor)
        {
            MvxIoCContainer.Current.Register(type, new Lazy<object>(constructor, LazyThreadSafetyMode.ExecutionAndPublication));
        }

        public static void Trace(string message, params object[] args)
        {
            WriteTrace(MvxTraceLevel.Diagnostic, message, args);
        }

        public static void Warning(string message, params object[] args)
        {
            WriteTrace(MvxTraceLevel.Warning, message, args);
        }

        public static void Error(string message, params object[] args)
        {
            WriteTrace(MvxTraceLevel.Error, message, args);
        }

        private static void WriteTrace(MvxTraceLevel level, string message, object[] args)
        {
            IMvxTrace trace;
            if (TryResolve(out trace))
            {
                trace.Trace(level, "mvx", message, args);
            }
        }

        /// <summary>
        /// The registrations of one run of the setup; a new setup starts a new one.
        /// </summary>
        internal sealed class MvxIoCContainer
        {
            private static MvxIoCContainer _current = new MvxIoCContainer();

            private readonly Dictionary<Type, Lazy<object>> _entries = new Dictionary<Type, Lazy<object>>();

            public static MvxIoCContainer Current
            {
                get { return _current; }
            }

            public static void Reset()
            {
                _current = new MvxIoCContainer();
            }

            public void Register(Type type, Lazy<object> entry)
            {
                lock (_entries)
                {
                    _entries[type] = entry;
                }
            }

            public bool TryResolve(Type type, out object result)
            {
                Lazy<object> entry;
                lock (_entries)
                {
                    _entries.TryGetValue(type, out entry);
                }
                result = entry == null ? null : entry.Value;
                return entry != null;
            }
        }
    }
}
