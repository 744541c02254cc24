using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Implements a <see cref="IInstanceFactory"/>
    /// </summary>
    internal class InstanceFactory : IInstanceFactory
    {
        #region Fields (1)

        private readonly Delegate _createInstanceDelegate;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        ///     Initializes a new <see cref="InstanceFactory" /> instance.
        /// </summary>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        public InstanceFactory([NotNull] Delegate createInstanceDelegate)
        {
            // Kept as an untyped Delegate so one class serves every entity type; the typed cast
            // happens in GetInstance.
            _createInstanceDelegate = createInstanceDelegate;
        }

        #endregion Constructors

        #region Public Methods (1)

        /// <summary>
        ///     Returns an instance of a concrete type.
        /// </summary>
        /// <param name="instanceContainer">Instance container to use to retrieve the instance.</param>
        /// <typeparam name="TEntity">Type to create the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor. May be <see langword="null" />.</param>
        /// <returns>Concrete type instance.</returns>
        public virtual TEntity GetInstance<TEntity, TArgument>([NotNull] IInstanceResolver instanceContainer,
                                                               [CanBeNull] TArgument argument)
        {
            // The argument is ignored. The cast relies on factories being found by
            // typeof(TEntity), which is the same TEntity the delegate was registered with.
            return ((Func<IInstanceResolver, TEntity>) _createInstanceDelegate)(instanceContainer);
        }

        #endregion Public Methods
    }
}
