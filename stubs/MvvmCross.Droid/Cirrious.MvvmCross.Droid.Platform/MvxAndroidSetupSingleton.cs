// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Platform.MvxAndroidSetupSingleton: finds the app's Setup class and
// runs it once per process.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.Droid.Platform
{
    public class MvxAndroidSetupSingleton : MvxSingleton<MvxAndroidSetupSingleton>
    {
        private static readonly object Lock = new object();
        private readonly MvxAndroidSetup _setup;
        private bool _initialized;

        private MvxAndroidSetupSingleton(MvxAndroidSetup setup)
        {
            _setup = setup;
        }

        /// <summary>
        /// Builds, the first time, the app's setup: the class named Setup deriving from MvxAndroidSetup in any
        /// loaded assembly, constructed with the application context.
        /// </summary>
        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (Lock)
            {
                if (Instance != null)
                {
                    return Instance;
                }
                Type setupType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf)
                    .FirstOrDefault(t => t.Name == "Setup" && typeof(MvxAndroidSetup).IsAssignableFrom(t));
                if (setupType == null)
                {
                    throw new InvalidOperationException("Could not find a class named Setup deriving from MvxAndroidSetup");
                }
                return new MvxAndroidSetupSingleton((MvxAndroidSetup)Activator.CreateInstance(setupType, applicationContext));
            }
        }

        /// <summary>
        /// Runs the setup the first time; later calls return at once.
        /// </summary>
        public void EnsureInitialized()
        {
            lock (Lock)
            {
                if (_initialized)
                {
                    return;
                }
                _setup.Initialize();
                _initialized = true;
            }
        }

        private static Type[] TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
