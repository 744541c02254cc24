using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC.Fluent
{
    /// <summary>
    ///     Provides method chaining to specify the service instance to be resolved.
    /// </summary>
    /// <typeparam name="TEntity">Entity type.</typeparam>
    public interface IFluentGenericResolver<TEntity> : IFluentResolver<TEntity> where TEntity : class
    {
        #region Public Methods (2)

        /// <summary>
        ///     Sets the entity's instance name.
        /// </summary>
        /// <param name="name">Instance name to use.</param>
        /// <returns>Fluent resolver.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="name"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     <paramref name="name"/> is empty or contains only white spaces.
        /// </exception>
        [NotNull]
        IFluentResolver<TEntity> Named([NotNull] string name);

        /// <summary>
        ///     Sets the argument to use to resolve the instance.
        /// </summary>
        /// <param name="argument">Argument to use within the creation of the instance's entity.</param>
        /// <typeparam name="TArgument">Argument type to use within the creation of the instance's entity.</typeparam>
        /// <returns>Fluent resolver instance that resolves the instance with the argument.</returns>
        [NotNull]
        IFluentResolver<TEntity> With<TArgument>(TArgument argument) where TArgument : class;

        #endregion Public Methods
    }
}
