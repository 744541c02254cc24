using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Implements a <see cref="IInstanceFactory"/>
    /// </summary>
    /// <typeparam name="TParameter">Argument type with to be used when creating the instance.</typeparam>
    internal sealed class ParameterizedInstanceFactory<TParameter> : IInstanceFactory
    {
        #region Fields (1)

        private readonly Delegate _createInstanceDelegate;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        ///     Initializes a new <see cref="ParameterizedInstanceFactory{TParameter}" /> instance.
        /// </summary>
        /// <param name="createInstanceDelegate">
        ///     Delegate that creates a new instance of the specified entity type.
        /// </param>
        public ParameterizedInstanceFactory([NotNull] Delegate createInstanceDelegate)
        {
            // Holds the Func<IInstanceResolver, TArgument, TEntity> that
            // InstanceContainer.RegisterType<TEntity, TArgument> passes in.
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
        public TEntity GetInstance<TEntity, TArgument>(IInstanceResolver instanceContainer, [CanBeNull] TArgument argument)
        {
            // The detour through object is needed because the compiler cannot convert a generic
            // TArgument to TParameter directly. This factory is reached only through a registry
            // keyed by the argument's runtime type or by TArgument, and either key equals
            // TParameter.
            return ((Func<IInstanceResolver, TParameter, TEntity>) _createInstanceDelegate)(instanceContainer,
                                                                                            (TParameter) (object)
                                                                                            argument);
        }

        #endregion Public Methods
    }
}
