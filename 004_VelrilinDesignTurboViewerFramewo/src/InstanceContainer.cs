using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CSLib.Net.Annotations;
using NotNullAttribute = CSLib.Net.Annotations.NotNullAttribute;
using CSLib.Net.Diagnostics;
using Velrilin.Design.TurboViewer.Framework.IoC.Fluent;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Class to implement the <see cref="IInstanceContainer" /> interface.
    /// </summary>
    public sealed class InstanceContainer : IInstanceContainer
    {
        #region Fields (3)

        /// <summary>
        /// Searched only after this container's own registry has no entry for the type, in the
        /// order the children were added.
        /// </summary>
        private readonly List<InstanceContainer> _childContainers = new List<InstanceContainer>();
        /// <summary>
        /// Root of a type tree: entity types under the root, argument types under an entity,
        /// factories keyed by name in each, with the empty string for the unnamed one.
        /// </summary>
        private readonly TypeRegistry _registry = new TypeRegistry();
        private bool _isDisposed;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        ///     Finalize this object instance.
        /// </summary>
        ~InstanceContainer()
        {
            // Passing false makes Dispose(bool) return at once. During finalization the singletons
            // and registries this object refers to may already have been finalized.
            Dispose(false);
        }

        /// <summary>
        ///     Initializes a new <see cref="InstanceContainer" /> instance.
        /// </summary>
        public InstanceContainer()
        {
        }

        #endregion Constructors

        #region Public Methods (17)

        /// <summary>
        ///     Add a child instance container.
        /// </summary>
        /// <param name="instanceContainer">Instance container.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="instanceContainer"/> is null.
        /// </exception>
        [UsedImplicitly]
        public void AddChildInstanceResolver([NotNull] InstanceContainer instanceContainer)
        {
            Validate.ArgumentNotNull(instanceContainer, "instanceContainer");

            CollectionValidate.NotContains(_childContainers, container => container == instanceContainer,
                                           "The specified instance container was already added.");

            // Order matters: when several children can resolve the same type, the one added first
            // wins.
            _childContainers.Add(instanceContainer);
        }

        /// <summary>
        ///     Dispose this object instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Define a service to be created.
        /// </summary>
        /// <typeparam name="TEntity">Service type.</typeparam>
        /// <returns>A fluent instance factory chain.</returns>
        [NotNull]
        public IFluentGenericResolver<TEntity> For<TEntity>() where TEntity : class
        {
            // A new fluent resolver on every call, so a name set through Named on one chain never
            // affects another chain.
            return new FluentResolver<TEntity>(this);
        }

        /// <summary>
        ///     Registers a type to be provided by the container at any moment, independently of its singleton condition.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="instance">Entity instance.</param>
        public void RegisterType<TEntity>(TEntity instance) where TEntity : class
        {
            // The object is wrapped in a singleton factory whose delegate returns it. It is handed
            // out as is and disposed with the container, but only if it was resolved at least
            // once; see CollectSingletonInstances.
            RegisterType<TEntity>(resolver => instance, true);
        }

        /// <summary>
        ///     Registers a type to be provided by the container at any moment, independently of its singleton condition.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="instance">Entity instance.</param>
        /// <param name="name">Instance name or a empty string.</param>
        public void RegisterType<TEntity>(TEntity instance, string name) where TEntity : class
        {
            // The name is used as given. A null name makes the dictionary lookup in the registry
            // throw ArgumentNullException.
            RegisterType<TEntity>(resolver => instance, name, true);
        }

        /// <summary>
        ///     Registers a delegate that returns a new instance to be provide by the container.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="createInstanceDelegate"/> is null.
        /// </exception>
        public void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate)
            where TEntity : class
        {
            // Not a singleton: the delegate runs on every resolve, and each caller owns what it
            // returns.
            RegisterType(createInstanceDelegate, string.Empty, false);
        }

        /// <summary>
        ///     Registers a delegate that returns a new instance to be provide by the container.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        /// <param name="name">Instance name or a empty string.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="createInstanceDelegate"/> is null.
        /// </exception>
        public void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate,
                                          [NotNull] string name) where TEntity : class
        {
            RegisterType(createInstanceDelegate, name, false);
        }

        /// <summary>
        ///     Registers a delegate that returns a new instance to be provide by the container.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        /// <param name="singleton">Value indicating whether the creation is a singleton condition.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="createInstanceDelegate"/> is null.
        /// </exception>
        public void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate,
                                          bool singleton) where TEntity : class
        {
            // The empty string is the unnamed key, the same one Resolve<TEntity>() reaches after
            // its null name is turned into the empty string.
            RegisterType(createInstanceDelegate, string.Empty, singleton);
        }

        /// <summary>
        ///     Registers a delegate that returns a new instance to be provide by the container.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        /// <param name="name">Instance name or a empty string.</param>
        /// <param name="singleton">Value indicating whether the creation is a singleton condition.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="createInstanceDelegate"/> is null.
        /// </exception>
        public void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate,
                                          [NotNull] string name,
                                          bool singleton) where TEntity : class
        {
            Validate.ArgumentNotNull(createInstanceDelegate, "createInstanceDelegate");

            // Gets or creates the entity's registry, so several names under one type share it.
            // Registering the same name twice throws InvalidOperationException.
            TypeRegistry registry = _registry.RegisterType<TEntity>();

            registry.AddInstanceFactory(createInstanceDelegate, name, singleton);
        }

        /// <summary>
        ///     Registers a delegate that returns a new instance to be provide by the container.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in conjunction with <typeparamref name="TEntity" />.</typeparam>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="createInstanceDelegate"/> is null.
        /// </exception>
        public void RegisterType<TEntity, TArgument>([NotNull] Func<IInstanceResolver, TArgument, TEntity> createInstanceDelegate)
            where TEntity : class
        {
            Validate.ArgumentNotNull(createInstanceDelegate, "createInstanceDelegate");

            // Nests the argument type under the entity type, giving the path entity -> argument.
            // The factory goes under the empty name.
            TypeRegistry registry = _registry.RegisterType<TEntity>().RegisterType<TArgument>();

            registry.AddInstanceFactory<TArgument>(createInstanceDelegate);
        }

        /// <summary>
        ///     Returns an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <returns>Entity implementation instance.</returns>
        /// <exception cref="System.InvalidOperationException">
        ///     <para>
        ///         The type <typeparamref name="TEntity"/> was not registered with the container instance.
        ///     </para>
        ///     -or-
        ///     <para>
        ///         There is no singleton instance registered.
        ///     </para>
        /// </exception>
        [NotNull]
        public TEntity Resolve<TEntity>() where TEntity : class
        {
            // Object is only a placeholder argument type. With a null argument, TryGetTypeRegistry
            // stays on the entity's own registry and never looks at it. The null name becomes the
            // empty string, which is the unnamed factory.
            return Resolve<TEntity, object>(null, null);
        }

        /// <summary>
        ///     Returns an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <param name="name">Instance name an empty string for no instance name.</param>
        /// <returns>Entity implementation instance.</returns>
        /// <exception cref="System.InvalidOperationException">
        ///     <para>
        ///         The type <typeparamref name="TEntity"/> was not registered with the container instance.
        ///     </para>
        ///     -or-
        ///     <para>
        ///         There is no instance registered with the name <paramref name="name"/>.
        ///     </para>
        /// </exception>
        [NotNull]
        public TEntity Resolve<TEntity>(string name) where TEntity : class
        {
            return Resolve<TEntity, object>(null, name);
        }

        /// <summary>
        ///     Returns an instance of the specified entity using the provided argument to the entity's constructor.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor.</param>
        /// <returns>Entity implementation instance.</returns>
        /// <exception cref="System.InvalidOperationException">
        ///     The type <typeparamref name="TEntity"/> and argument <typeparamref name="TArgument"/>
        ///     was not registered with the container instance.
        /// </exception>
        [NotNull]
        public TEntity Resolve<TEntity, TArgument>([NotNull] TArgument argument) where TEntity : class
        {
            // A null name selects the unnamed slot of the argument registry, which is the only
            // slot parameterized factories are stored in.
            return Resolve<TEntity, TArgument>(argument, null);
        }

        /// <summary>
        ///     Returns a collection entity instances of the specified entity type.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <returns>A collection of entity instances.</returns>
        /// <exception cref="System.InvalidOperationException">The specified type is not registered.</exception>
        [NotNull]
        public IList<TEntity> ResolveAll<TEntity>() where TEntity : class
        {
            InvalidOperationException exception;
            IList<TEntity> instances;

            // This container is tried first. If the type is found here, every factory of its
            // registry is returned, even when children also register the type.
            if (TryResolveAll<TEntity, object>(null, out instances, out exception))
            {
                return instances;
            }

            // Children are tried in the order added. The first child that knows the type supplies
            // the whole list; lists are never merged.
            foreach (InstanceContainer container in _childContainers)
            {
                if (container.TryResolveAll<TEntity, object>(null, out instances, out exception))
                {
                    return instances;
                }
            }

            // This holds the exception from the last attempt: this container's own when there are
            // no children, otherwise the last child's.
            throw exception;
        }

        /// <summary>
        ///     Tries to return an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <param name="entity">Instance of the specified type.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        public bool TryResolve<TEntity>(out TEntity entity) where TEntity : class
        {
            InvalidOperationException exception;

            return TryResolve<TEntity, object>(null, null, out entity, out exception);
        }

        /// <summary>
        ///     Tries to return an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <param name="name">Instance name or a empty string.</param>
        /// <param name="entity">Instance of the specified type.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        public bool TryResolve<TEntity>(string name, out TEntity entity) where TEntity : class
        {
            InvalidOperationException exception;

            return TryResolve<TEntity, object>(null, name, out entity, out exception);
        }

        /// <summary>
        ///     Tries to return an instance of the specified entity using the provided argument
        ///     to the entity's constructor.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor.</param>
        /// <param name="entity">Instance of the specified type.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        public bool TryResolve<TEntity, TArgument>(TArgument argument, out TEntity entity) where TEntity : class
        {
            InvalidOperationException exception;

            return
                TryResolve(argument, null, out entity, out exception);
        }

        #endregion Public Methods

        #region Private Methods (6)

        /// <summary>
        ///     Collect all instances in the whole registry structure.
        /// </summary>
        /// <param name="typeRegistry">Type registry.</param>
        /// <param name="disposables">Collection of disposable instances.</param>
        private static void CollectSingletonInstances([NotNull] TypeRegistry typeRegistry,
                                                      [NotNull] ICollection<IDisposable> disposables)
        {
            // Only singleton factories hold an object the container disposes. Objects from plain
            // factories belong to the caller.
            IEnumerable<SingletonInstanceFactory> singletons =
                typeRegistry.GetAllInstanceFactories()
                    .Where(f => f is SingletonInstanceFactory)
                    .Cast<SingletonInstanceFactory>();

            foreach (SingletonInstanceFactory singletonFactory in singletons)
            {
                // Instance stays null until the singleton has been resolved once, and the as cast
                // gives null for objects that are not IDisposable; both cases are skipped.
                var disposable = singletonFactory.Instance as IDisposable;
                // One object can sit in several factories, for example one registered under two
                // names or two types, and must be disposed only once.
                if (disposable != null && !disposables.Contains(disposable))
                {
                    disposables.Add(disposable);
                }
            }

            // Recurses into nested registries, which hold the entity types and the argument types
            // under them.
            foreach (TypeRegistry registry in typeRegistry.GetAllRegisteredTypes())
            {
                CollectSingletonInstances(registry, disposables);
            }
        }

        /// <summary>
        ///     Dispose this object instance.
        /// </summary>
        /// <param name="disposing">
        ///     Value indicating whether to release both managed and unmanaged
        ///     instance resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Nothing is done from the finalizer; see the destructor.
            if (!disposing)
            {
                return;
            }

            if (_isDisposed)
            {
                return;
            }

            // Set before any work, so a second call, including one made from a singleton's own
            // Dispose, returns early.
            _isDisposed = true;

            var singletons = new List<IDisposable>();
            // Singletons must be collected before _registry.Dispose, because that call clears the
            // tree they are found in.
            CollectSingletonInstances(_registry, singletons);

            // Only this container's singletons are disposed here; child containers are not
            // touched.
            foreach (IDisposable disposable in singletons)
            {
                disposable.Dispose();
            }

            _registry.Dispose();
        }

        /// <summary>
        ///     Returns an instance of the specified entity using the provided argument to the entity's constructor.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor. May be <see langword="null" />.</param>
        /// <param name="name">Instance name or a empty string.</param>
        /// <returns>Entity implementation instance.</returns>
        /// <exception cref="System.InvalidOperationException">
        ///     <para>
        ///         The type <typeparamref name="TEntity"/> was not registered with the container instance.
        ///     </para>
        ///     -or-
        ///     <para>
        ///         There is no singleton instance registered.
        ///     </para>
        /// </exception>
        [NotNull]
        private TEntity Resolve<TEntity, TArgument>([CanBeNull] TArgument argument, [CanBeNull] string name)
            where TEntity : class
        {
            InvalidOperationException exception;

            TEntity entity;
            if (!TryResolve(argument, name, out entity, out exception))
            {
                throw exception;
            }

            return entity;
        }

        /// <summary>
        ///     Returns the registry associated with the type specified.
        /// </summary>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor. May be <see langword="null" />.</typeparam>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor. May be <see langword="null" />.</param>
        /// <param name="registry">Type registry. May be <see langword="null"/>.</param>
        /// <param name="exception">Exception instance. May be <see langword="null"/>.</param>
        /// <returns>Type registry.</returns>
        private bool TryGetTypeRegistry<TArgument, TEntity>(
            [CanBeNull] TArgument argument,
            [CanBeNull] out TypeRegistry registry,
            [CanBeNull] out InvalidOperationException exception)
        {
            // Starts at the root; the out argument of the next call replaces it with the entity's
            // registry.
            registry = _registry;

            if (!registry.TryGetTypeRegistry(typeof(TEntity), out registry, out exception))
            {
                return false;
            }

            // With no argument, the entity registry itself is the result. It holds the plain
            // factories and the named ones.
            if (argument != null)
            {
                TypeRegistry typeRegistry;

                // The runtime type is tried before the declared TArgument. Example: a Bar passed
                // as Foo finds a factory registered for Bar, else one for Foo. When both lookups
                // fail, the exception is the one from the Foo lookup.
                if (!registry.TryGetTypeRegistry(argument.GetType(), out typeRegistry, out exception) &&
                    !registry.TryGetTypeRegistry(typeof(TArgument), out typeRegistry, out exception))
                {
                    return false;
                }

                registry = typeRegistry;
            }

            return true;
        }

        /// <summary>
        ///     Tries to return an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor. May be <see langword="null" />.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor. May be <see langword="null" />.</param>
        /// <param name="name">Instance name or a empty string.</param>
        /// <param name="entity">Instance of the specified type.</param>
        /// <param name="exception">Exception instance. May be <see langword="null"/>.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        private bool TryResolve<TEntity, TArgument>([CanBeNull] TArgument argument,
                                                    [CanBeNull] string name,
                                                    [CanBeNull] out TEntity entity,
                                                    [CanBeNull] out InvalidOperationException exception)
            where TEntity : class
        {
            entity = default(TEntity);
            TypeRegistry registry;
            IInstanceFactory activator;
            // Finding a registry for the type here ends the search. If the name is then missing,
            // children are not asked.
            if (TryGetTypeRegistry<TArgument, TEntity>(argument, out registry, out exception))
            {
                if (!registry.TryGetInstanceFactory(name, out activator, out exception))
                {
                    return false;
                }

                // The container that owns the registry is passed to the factory. A factory found
                // in a child therefore resolves its own dependencies from that child and the
                // child's children.
                entity = activator.GetInstance<TEntity, TArgument>(this, argument);
                return true;
            }

            foreach (InstanceContainer container in _childContainers)
            {
                // Recursive call, so grandchildren are searched depth first, before the next
                // child.
                if (container.TryResolve(argument, name, out entity, out exception))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     Returns a collection entity instances of the specified entity type.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <typeparam name="TArgument">Entity type to be used in the entity's constructor. May be <see langword="null" />.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor. May be <see langword="null" />.</param>
        /// <param name="entities">Entity instances.</param>
        /// <param name="exception">Exception instance. May be <see langword="null"/>.</param>
        /// <returns>A collection of entity instances.</returns>
        private bool TryResolveAll<TEntity, TArgument>([CanBeNull] TArgument argument,
                                                       [CanBeNull] out IList<TEntity> entities,
                                                       [CanBeNull] out InvalidOperationException exception)
            where TEntity : class
            where TArgument : class
        {
            entities = null;
            TypeRegistry registry;
            // Same lookup as TryResolve, but without falling back to children; ResolveAll does
            // that itself.
            if (!TryGetTypeRegistry<TArgument, TEntity>(argument, out registry, out exception))
            {
                return false;
            }

            IEnumerable<IInstanceFactory> activators = registry.GetAllInstanceFactories();
            // Every factory in the registry runs with the same argument. Plain factories make new
            // objects and singletons return their cached one. With a null argument only the entity
            // registry's own factories run, not those in nested argument registries. ToList runs
            // them all before returning.
            entities =
                (from activator in activators select activator.GetInstance<TEntity, TArgument>(this, argument))
                    .ToList();
            return true;
        }

        #endregion Private Methods
    }
}
