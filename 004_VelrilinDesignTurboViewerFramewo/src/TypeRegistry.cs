using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Implement a type registry.
    /// </summary>
    internal sealed class TypeRegistry : IDisposable
    {
        #region Fields (5)

        /// <summary>
        /// Keyed by instance name; the empty string is the unnamed factory.
        /// </summary>
        private readonly Dictionary<string, IInstanceFactory> _instanceFactories =
            new Dictionary<string, IInstanceFactory>();

        /// <summary>
        /// Null for the root registry, as is _type. GetMessage climbs these links to rebuild the
        /// type path.
        /// </summary>
        private readonly TypeRegistry _parent;
        /// <summary>
        /// Nested registries: entity types under the root, argument types under an entity.
        /// </summary>
        private readonly Dictionary<Type, TypeRegistry> _registries = new Dictionary<Type, TypeRegistry>();
        private readonly Type _type;
        private bool _isDisposed;

        #endregion Fields

        #region Constructors (3)

        /// <summary>
        ///     Initializes a new <see cref="TypeRegistry" /> instance.
        /// </summary>
        public TypeRegistry()
        {
        }

        /// <summary>
        ///     Initializes a new <see cref="TypeRegistry" /> instance.
        /// </summary>
        /// <param name="type">Registry type.</param>
        /// <param name="parent">Parent type registry.</param>
        private TypeRegistry([NotNull] Type type, [NotNull] TypeRegistry parent)
        {
            _parent = parent;
            _type = type;
        }

        /// <summary>
        ///     Finalize this object instance.
        /// </summary>
        ~TypeRegistry()
        {
            // Does nothing from the finalizer; see Dispose(bool).
            Dispose(false);
        }

        #endregion Constructors

        #region Public Methods (8)

        /// <summary>
        ///     Add an instance factory.
        /// </summary>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        /// <param name="name">Instance name or a empty string.</param>
        /// <param name="singleton">Value indicating whether the creation is a singleton condition.</param>
        /// <exception cref="System.ArgumentNullException">
        ///     <paramref name="name"/> is null.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        ///     An instance factory with the name <paramref name="name"/> was already registered.
        /// </exception>
        public void AddInstanceFactory([NotNull] Delegate createInstanceDelegate, [NotNull] string name, bool singleton)
        {
            // A null name throws ArgumentNullException from the dictionary. A name used twice
            // under the same type is rejected whatever the delegate or singleton flag.
            if (_instanceFactories.ContainsKey(name))
            {
                throw new InvalidOperationException(GetMessage(true));
            }

            // The choice is fixed at registration time: singletons cache their first object, the
            // others call the delegate every time.
            IInstanceFactory activator = singleton
                             ? new SingletonInstanceFactory(createInstanceDelegate)
                             : new InstanceFactory(createInstanceDelegate);

            _instanceFactories.Add(name, activator);
        }

        /// <summary>
        ///     Add a parameterized instance factory.
        /// </summary>
        /// <typeparam name="TArgument">Argument type with to be used when creating the instance.</typeparam>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        public void AddInstanceFactory<TArgument>([NotNull] Delegate createInstanceDelegate)
        {
            IInstanceFactory activator = new ParameterizedInstanceFactory<TArgument>(createInstanceDelegate);

            // Add is called without a prior check, so a second factory for the same entity and
            // argument types throws ArgumentException.
            _instanceFactories.Add(string.Empty, activator);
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
        ///     Returns all the factories registered with this entity registry.
        /// </summary>
        /// <returns>Element factories.</returns>
        [NotNull]
        public IEnumerable<IInstanceFactory> GetAllInstanceFactories()
        {
            // Returns the dictionary's value collection itself rather than a copy.
            return _instanceFactories.Values.AsEnumerable();
        }

        /// <summary>
        ///     Returns all type registries.
        /// </summary>
        /// <returns>Reference to all the type registries.</returns>
        [NotNull]
        public IEnumerable<TypeRegistry> GetAllRegisteredTypes()
        {
            return _registries.Values.AsEnumerable();
        }

        /// <summary>
        ///     Tries to return the specified element factory.
        /// </summary>
        /// <param name="name">Instance name or a empty string.</param>
        /// <param name="factory">Element factory. May be <see langword="null" />.</param>
        /// <param name="exception">Exception instance. May be <see langword="null"/>.</param>
        /// <returns>Value indicating whether the element factory was returned.</returns>
        public bool TryGetInstanceFactory([CanBeNull] string name,
                                          [CanBeNull] out IInstanceFactory factory,
                                          [CanBeNull] out InvalidOperationException exception)
        {
            // Null means the unnamed lookup, so a missing name and the empty string find the same
            // factory.
            if (name == null)
            {
                name = string.Empty;
            }

            if (!_instanceFactories.ContainsKey(name))
            {
                string format;
                // A named miss gets a message with both the type and the name. An unnamed miss
                // reports the type path built by GetMessage.
                if (!string.IsNullOrEmpty(name))
                {
                    format = string.Format(CultureInfo.InvariantCulture,
                                           "Could not resolve entity type '{0}' with name '{1}'.",
                                           _type,
                                           name);
                }
                else
                {
                    format = GetMessage(false);
                }

                factory = null;
                exception = new InvalidOperationException(format);
                return false;
            }

            factory = _instanceFactories[name];
            exception = null;
            return true;
        }

        /// <summary>
        ///     Tries to return a type registry.
        /// </summary>
        /// <param name="type">Entity type.</param>
        /// <param name="registry">Type registry. May be <see langword="null" />.</param>
        /// <param name="exception">Exception instance. May be <see langword="null"/>.</param>
        /// <returns>Value indicating whether the returned instance was returned.</returns>
        public bool TryGetTypeRegistry([NotNull] Type type,
                                       [CanBeNull] out TypeRegistry registry,
                                       [CanBeNull] out InvalidOperationException exception)
        {
            exception = null;
            if (!_registries.TryGetValue(type, out registry))
            {
                // The message lists this registry's type path plus the missing type, for example
                // "Failed to resolve entity type 'IView' with arguments ('Bar')."
                exception = new InvalidOperationException(GetMessage(false, type));
                return false;
            }

            registry = _registries[type];
            return true;
        }

        /// <summary>
        ///     Returns the registry of a specified type.
        /// </summary>
        /// <typeparam name="TEntity">Entity type.</typeparam>
        /// <returns>Type registry instance.</returns>
        [NotNull]
        public TypeRegistry RegisterType<TEntity>()
        {
            Type type = typeof(TEntity);

            // Get or create: a later call for the same type returns the existing registry with its
            // factories.
            if (!_registries.ContainsKey(type))
            {
                // The new registry records this one as its parent so that error messages can
                // rebuild the path.
                var registry = new TypeRegistry(type, this);
                _registries.Add(type, registry);
            }

            return _registries[type];
        }

        #endregion Public Methods

        #region Private Methods (3)

        /// <summary>
        ///     Dispose this object instance.
        /// </summary>
        /// <param name="disposing">
        ///     Value indicating whether to release both unmanaged and managed
        ///     instance resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            // Nested registries are disposed first, then both maps are emptied. Instances are not
            // disposed here; InstanceContainer does that before calling this.
            foreach (TypeRegistry registry in _registries.Values)
            {
                registry.Dispose();
            }

            _instanceFactories.Clear();
            _registries.Clear();
        }

        /// <summary>
        ///     Returns the message of a resolution failure with a specified type.
        /// </summary>
        /// <param name="alreadyRegisteredMessage">
        ///     Value indicating whether the message represents a 'already registered' exception.
        /// </param>
        /// <returns>Exception message.</returns>
        [NotNull]
        private string GetMessage(bool alreadyRegisteredMessage)
        {
            return GetMessage(alreadyRegisteredMessage, null);
        }

        /// <summary>
        ///     Returns the message of a resolution failure with a specified type.
        /// </summary>
        /// <param name="alreadyRegisteredMessage">
        ///     Value indicating whether the message represents a 'already registered' exception.
        /// </param>
        /// <param name="type">Entity type. May be <see langword="null" />.</param>
        /// <returns>Exception message.</returns>
        [NotNull]
        private string GetMessage(bool alreadyRegisteredMessage, [CanBeNull] Type type)
        {
            var types = new List<Type>();
            TypeRegistry registry = this;
            // The root has no type, so the walk stops there. Insert(0) keeps the list root-first,
            // with the entity before its argument.
            while (registry != null && registry._type != null)
            {
                types.Insert(0, registry._type);
                registry = registry._parent;
            }

            string message;
            string sufix;
            if (alreadyRegisteredMessage)
            {
                message = "Type type '{0}'";
                sufix = " was already registered.";
            }
            else
            {
                message = "Failed to resolve entity type '{0}'";
                sufix = ".";
            }

            // With no path, as at the root, the given type is the entity itself, for example
            // "Failed to resolve entity type 'IView'."
            if (!types.Any())
            {
                return string.Format(CultureInfo.InvariantCulture, message, type) + sufix;
            }

            if (type != null)
            {
                types.Add(type);
            }

            // Entries after the first are arguments. Example: [IView, Bar, Baz] adds "with
            // arguments ('{1}', '{2}')", which formats to "with arguments ('Bar', 'Baz')".
            if (types.Count > 1)
            {
                string arguments = string.Empty;
                for (var i = 1; i < types.Count; i++)
                {
                    if (!string.IsNullOrEmpty(arguments))
                    {
                        arguments += ", ";
                    }

                    // Index i matches the type's position in types, the array passed to
                    // string.Format below.
                    arguments += "'{" + i + "}'";
                }

                message += " with arguments (" + arguments + ")";
            }

            return string.Format(CultureInfo.InvariantCulture, message, types.Cast<object>().ToArray()) + sufix;
        }

        #endregion Private Methods
    }
}
