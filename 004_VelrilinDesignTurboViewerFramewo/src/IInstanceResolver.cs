using System.Collections.Generic;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Framework.IoC.Fluent;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Interface to implement to retrieve an instance of a given type.
    /// </summary>
    public interface IInstanceResolver
    {
        #region Public Methods (8)

        /// <summary>
        ///     Define a service to be created.
        /// </summary>
        /// <typeparam name="TEntity">Service type.</typeparam>
        /// <returns>A fluent instance factory chain.</returns>
        [NotNull]
        IFluentGenericResolver<TEntity> For<TEntity>() where TEntity : class;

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
        TEntity Resolve<TEntity>() where TEntity : class;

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
        TEntity Resolve<TEntity>([NotNull] string name) where TEntity : class;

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
        TEntity Resolve<TEntity, TArgument>([NotNull] TArgument argument) where TEntity : class;

        /// <summary>
        ///     Returns a collection entity instances of the specified entity type.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <returns>A collection of entity instances.</returns>
        /// <exception cref="System.InvalidOperationException">The specified type is not registered.</exception>
        [NotNull]
        IList<TEntity> ResolveAll<TEntity>() where TEntity : class;

        /// <summary>
        ///     Tries to return an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <param name="entity">Instance of the specified type.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        bool TryResolve<TEntity>(out TEntity entity) where TEntity : class;

        /// <summary>
        ///     Tries to return an instance of the specified entity.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <param name="name">Instance name or a empty string.</param>
        /// <param name="entity">Instance of the specified type.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        bool TryResolve<TEntity>([NotNull] string name, [NotNull] out TEntity entity) where TEntity : class;

        /// <summary>
        ///     Tries to return an instance of the specified entity using the provided argument
        ///     to the entity's constructor.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be used to retrieve the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor.</param>
        /// <param name="entity">Instance of the specified type.</param>
        /// <returns>A value indicating whether the requested instance was resolved.</returns>
        bool TryResolve<TEntity, TArgument>([NotNull] TArgument argument, [CanBeNull] out TEntity entity) where TEntity : class;

        #endregion Public Methods
    }
}
