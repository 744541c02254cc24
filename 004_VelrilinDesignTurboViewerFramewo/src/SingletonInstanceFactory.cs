using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Implements a <see cref="IInstanceFactory"/>
    /// </summary>
    internal sealed class SingletonInstanceFactory : InstanceFactory
    {
        #region Fields (1)

        /// <summary>
        /// Typed as object because one class serves all entity types, and cast back to TEntity on
        /// return. The container reads it through Instance when it is disposed.
        /// </summary>
        private object _instance;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        ///     Initializes a new <see cref="SingletonInstanceFactory" /> instance.
        /// </summary>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        public SingletonInstanceFactory([NotNull] Delegate createInstanceDelegate) : base(createInstanceDelegate)
        {
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        ///     Gets the singleton instance.
        /// </summary>
        /// <value>Entity implementation instance. This value may be <see langword="null" />.</value>
        [CanBeNull]
        public object Instance
        {
            get { return _instance; }
        }

        #endregion Properties

        #region Public Methods (1)

        public override TEntity GetInstance<TEntity, TArgument>(IInstanceResolver instanceContainer, TArgument argument)
        {
            // Created on the first call only. A delegate that returns null runs again on every
            // later call, because null marks "not yet created".
            if (_instance == null)
            {
                _instance = base.GetInstance<TEntity, TArgument>(instanceContainer, argument);
            }

            return (TEntity) _instance;
        }

        #endregion Public Methods
    }
}
