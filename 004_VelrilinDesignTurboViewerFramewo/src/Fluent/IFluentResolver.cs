using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC.Fluent
{
    /// <summary>
    ///     Provides resolution the service instance.
    /// </summary>
    /// <typeparam name="TEntity">Entity type.</typeparam>
    public interface IFluentResolver<TEntity> where TEntity : class
    {
        #region Public Methods (1)

        /// <summary>
        ///     Resolves the entity's instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">The entity could not be resolved.</exception>
        /// <returns>The entity's instance. This value will never be <see langword="null" />.</returns>
        [NotNull]
        TEntity Resolve();

        #endregion Public Methods
    }
}
