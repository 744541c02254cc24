using System;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Interface that define an instance container.
    /// </summary>
    public interface IInstanceContainer : IInstanceResolver, IDisposable
    {
        #region Public Methods (7)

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
        void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate)
            where TEntity : class;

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
        void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate,
                                   [NotNull] string name)
            where TEntity : class;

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
        void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate,
                                   bool singleton)
            where TEntity : class;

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
        void RegisterType<TEntity>([NotNull] Func<IInstanceResolver, TEntity> createInstanceDelegate,
                                   [NotNull] string name,
                                   bool singleton)
            where TEntity : class;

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
        void RegisterType<TEntity, TArgument>([NotNull] Func<IInstanceResolver, TArgument, TEntity> createInstanceDelegate) where TEntity : class;

        /// <summary>
        ///     Registers a type to be provided by the container at any moment, independently of its singleton condition.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="instance">Entity instance.</param>
        void RegisterType<TEntity>([NotNull] TEntity instance) where TEntity : class;

        /// <summary>
        ///     Registers a type to be provided by the container at any moment, independently of its singleton condition.
        /// </summary>
        /// <typeparam name="TEntity">Entity type to be registered with this container.</typeparam>
        /// <param name="instance">Entity instance.</param>
        /// <param name="name">Instance name or a empty string.</param>
        void RegisterType<TEntity>([NotNull] TEntity instance, [NotNull] string name) where TEntity : class;

        #endregion Public Methods
    }
}
