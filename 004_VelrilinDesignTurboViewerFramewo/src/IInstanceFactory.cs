using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.IoC
{
    /// <summary>
    ///     Interface to implement a instance factory.
    /// </summary>
    internal interface IInstanceFactory
    {
        #region Public Methods (1)

        /// <summary>
        ///     Returns an instance of a concrete type.
        /// </summary>
        /// <param name="instanceContainer">Instance container to use to retrieve the instance.</param>
        /// <typeparam name="TEntity">Type to create the instance.</typeparam>
        /// <typeparam name="TArgument">Argument type to be used in the entity's constructor.</typeparam>
        /// <param name="argument">Argument to use in the entity's constructor. May be <see langword="null" />.</param>
        /// <returns>Concrete type instance.</returns>
        TEntity GetInstance<TEntity, TArgument>([NotNull] IInstanceResolver instanceContainer, [CanBeNull] TArgument argument);

        #endregion Public Methods
    }
}
