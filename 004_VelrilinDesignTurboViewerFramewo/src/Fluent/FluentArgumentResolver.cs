using System;
using CSLib.Net.Annotations;
using CSLib.Net.Diagnostics;

namespace Velrilin.Design.TurboViewer.Framework.IoC.Fluent
{
    /// <summary>
    ///     Class to implement the <see cref="IFluentResolver{TEntity}" /> interface for a concrete entity
    ///     and where an argument is used to provide to the resolver.
    /// </summary>
    /// <typeparam name="TEntity">Entity instance interface type.</typeparam>
    /// <typeparam name="TArgument">Argument type to use within the creation of the instance's entity.</typeparam>
    internal sealed class FluentArgumentResolver<TEntity, TArgument> : IFluentResolver<TEntity>
        where TEntity : class
        where TArgument : class
    {
        #region Fields (2)

        /// <summary>
        /// Captured once and passed unchanged on every Resolve call, so the factory registered for
        /// this argument type gets the same object each time.
        /// </summary>
        private readonly TArgument _argument;
        private readonly IInstanceResolver _resolver;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        ///     Initializes a new <see cref="FluentArgumentResolver{TEntity, TArgument}" /> instance.
        /// </summary>
        /// <param name="resolver">Instance resolver to use to provide the entity instance.</param>
        /// <param name="argument">Argument to use within the creation of the instance's entity.</param>
        public FluentArgumentResolver([NotNull] IInstanceResolver resolver, [NotNull] TArgument argument)
        {
            _resolver = resolver;
            _argument = argument;
        }

        #endregion Constructors

        #region Public Methods (1)

        /// <summary>
        ///     Resolves the entity's instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">The entity could not be resolved.</exception>
        /// <returns>The entity's instance. This value will never be <see langword="null" />.</returns>
        public TEntity Resolve()
        {
            // No name is passed on; for InstanceContainer this always picks the unnamed factory
            // stored under the entity and argument types.
            return _resolver.Resolve<TEntity, TArgument>(_argument);
        }

        #endregion Public Methods
    }
}
