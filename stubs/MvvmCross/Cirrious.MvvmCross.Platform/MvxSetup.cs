// Stand-in for MvvmCross's Cirrious.MvvmCross.Platform.MvxSetup: the platform-neutral start-up steps in their order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.ValueConverters;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Platform
{
    public abstract class MvxSetup
    {
        /// <summary>
        /// Trace, platform services, converters (the assemblies' and CommandParameter) and plug-ins; then the
        /// bootstrap actions of the app's assembly, the app (built and initialized, which registers its start), the
        /// view dispatcher, and last InitializeLastChance.
        /// </summary>
        public virtual void Initialize()
        {
            Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace());
            InitializePlatformServices();
            var registry = new MvxValueConverterRegistry();
            foreach (Assembly assembly in ValueConverterAssemblies)
            {
                registry.AddOrOverwriteFrom(assembly);
            }
            registry.AddOrOverwrite("CommandParameter", new MvxCommandParameterValueConverter());
            Mvx.RegisterSingleton(registry);
            Mvx.RegisterSingleton<IMvxPluginManager>(CreatePluginManager());
            PerformBootstrapActions();
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            IMvxApplication app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
            InitializeViewDispatcher();
            InitializeLastChance();
        }

        protected abstract IMvxTrace CreateDebugTrace();

        protected abstract IMvxApplication CreateApp();

        protected abstract IMvxPluginManager CreatePluginManager();

        /// <summary>
        /// Registers the platform's services that the later steps need.
        /// </summary>
        protected abstract void InitializePlatformServices();

        /// <summary>
        /// Builds the platform's main-thread and view dispatcher.
        /// </summary>
        protected abstract void InitializeViewDispatcher();

        protected virtual void InitializeLastChance()
        {
        }

        /// <summary>
        /// The assemblies searched for bootstrap actions; also those whose converter classes bindings may name.
        /// </summary>
        protected virtual Assembly[] GetBootstrapOwningAssemblies()
        {
            return new[] { GetType().Assembly };
        }

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies
        {
            get { return GetBootstrapOwningAssemblies(); }
        }

        private void PerformBootstrapActions()
        {
            IEnumerable<Type> actionTypes = GetBootstrapOwningAssemblies().SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && typeof(IMvxBootstrapAction).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (Type actionType in actionTypes)
            {
                ((IMvxBootstrapAction)Activator.CreateInstance(actionType)).Run();
            }
        }
    }
}
