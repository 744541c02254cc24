// Stand-in for MvvmCross's Cirrious.MvvmCross.Droid.Platform.MvxAndroidSetup: the Android start-up, which the app's
// class named Setup derives from.
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding.Droid;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.Platform;

namespace Cirrious.MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup : MvxSetup, IMvxAndroidGlobals
    {
        private readonly Context _applicationContext;

        protected MvxAndroidSetup(Context applicationContext)
        {
            _applicationContext = applicationContext;
        }

        public Context ApplicationContext
        {
            get { return _applicationContext; }
        }

        public string ExecutableNamespace
        {
            get { return GetType().Namespace; }
        }

        public Assembly ExecutableAssembly
        {
            get { return GetType().Assembly; }
        }

        /// <summary>
        /// Where layouts' view classes are looked up (besides Android's own widgets); a new list on each read.
        /// </summary>
        protected virtual IList<Assembly> AndroidViewAssemblies
        {
            get { return new List<Assembly> { typeof(View).Assembly, typeof(MvxAndroidSetup).Assembly, GetType().Assembly }; }
        }

        /// <summary>
        /// Where the activities that show view models are looked up.
        /// </summary>
        protected virtual IList<Assembly> GetViewAssemblies()
        {
            return new List<Assembly> { GetType().Assembly };
        }

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAndroidViewPresenter();
        }

        protected override void InitializePlatformServices()
        {
            Mvx.RegisterSingleton<IMvxAndroidGlobals>(this);
            var monitor = new MvxAndroidLifetimeMonitor();
            Mvx.RegisterSingleton(monitor);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(monitor);
            Mvx.RegisterSingleton(new MvxAndroidViewsContainer(GetViewAssemblies()));
        }

        protected override IMvxPluginManager CreatePluginManager()
        {
            return new MvxPluginManager("Droid", new[] { typeof(MvxSetup).Assembly, typeof(MvxAndroidSetup).Assembly });
        }

        protected override void InitializeViewDispatcher()
        {
            IMvxAndroidViewPresenter presenter = CreateViewPresenter();
            Mvx.RegisterSingleton(presenter);
            new MvxAndroidViewDispatcher(presenter);
        }

        /// <summary>
        /// Sets up bindings in layouts: the app's binding resources and the view assemblies.
        /// </summary>
        protected override void InitializeLastChance()
        {
            new MvxAndroidBindingBuilder().DoRegistration(AndroidViewAssemblies);
            base.InitializeLastChance();
        }
    }
}
