using System;
using CSLib.Net.Annotations;
using CSLib.Net.Diagnostics;

namespace Velrilin.Design.TurboViewer.Framework.IoC.Fluent
{
    /// <summary>
    ///     Class to implement the <see cref="IFluentGenericResolver{TEntity}" /> interface for a concrete entity.
    /// </summary>
    /// <typeparam name="TEntity">Entity instance type.</typeparam>
    internal sealed class FluentResolver<TEntity> : IFluentGenericResolver<TEntity>
        where TEntity : class
    {
        #region Fields (3)

        private readonly IInstanceResolver _resolver;
        /// <summary>
        /// Picks unnamed or named resolution. It starts as Resolve and only the Name setter
        /// switches it, so Resolve() never reads a null _name.
        /// </summary>
        private ResolveDelegate _delegate;
        private string _name;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        ///     Initializes a new <see cref="FluentResolver{TEntity}" /> instance.
        /// </summary>
        /// <param name="resolver">Instance resolver to use to provide the entity instance.</param>
        public FluentResolver([NotNull] IInstanceResolver resolver)
        {
            _resolver = resolver;

            _delegate = Resolve;
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        ///     Gets the entity's instance name.
        /// </summary>
        /// <value>The entity's instance name. This value will never be <see langword="null" />.</value>
        /// <exception cref="ArgumentOutOfRangeException" accessor="set">
        ///     <paramref name="value"/> is empty or contains only white spaces.
        /// </exception>
        /// <exception cref="ArgumentNullException" accessor="set">
        ///     <paramref name="value"/> is null.
        /// </exception>
        [NotNull]
        private string Name
        {
            get { return _name; }
            set
            {
                // Validation runs before any field changes, so a rejected name leaves this
                // resolver resolving the unnamed instance.
                Validate.ArgumentNotNullOrWhiteSpace(value, "value");

                _name = value;

                // From here on Resolve() goes by name; nothing switches this object back to the
                // unnamed lookup.
                _delegate = ResolveByName;
            }
        }

        #endregion Properties

        #region Public Methods (3)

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
        IFluentResolver<TEntity> IFluentGenericResolver<TEntity>.Named(string name)
        {
            // Returns this same object, so the name set here applies to the Resolve() that
            // follows.
            Name = name;

            return this;
        }

        /// <summary>
        ///     Sets the argument to use to resolve the instance.
        /// </summary>
        /// <param name="argument">Argument to use within the creation of the instance's entity.</param>
        /// <typeparam name="TArgument">Argument type to use within the creation of the instance's entity.</typeparam>
        /// <returns>Fluent resolver instance that resolves the instance with the argument.</returns>
        IFluentResolver<TEntity> IFluentGenericResolver<TEntity>.With<TArgument>([NotNull] TArgument argument)
        {
            // A separate resolver is returned, and any name set on this object is not carried over
            // to it.
            return new FluentArgumentResolver<TEntity, TArgument>(_resolver, argument);
        }

        /// <summary>
        ///     Resolves the entity's instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">The entity could not be resolved.</exception>
        /// <returns>The entity's instance. This value will never be <see langword="null" />.</returns>
        TEntity IFluentResolver<TEntity>.Resolve()
        {
            // The explicit interface implementation keeps this Resolve() apart from the private
            // Resolve() that the delegate starts out pointing to.
            return _delegate();
        }

        #endregion Public Methods

        #region Private Methods (2)

        /// <summary>
        ///     Resolves the entity's instance.
        /// </summary>
        /// <exception cref="InvalidOperationException">The entity could not be resolved.</exception>
        /// <returns>The entity's instance. This value will never be <see langword="null" />.</returns>
        [NotNull]
        private TEntity Resolve()
        {
            return _resolver.Resolve<TEntity>();
        }

        /// <summary>
        ///     Resolves the entity's instance by name.
        /// </summary>
        /// <exception cref="InvalidOperationException">The entity could not be resolved.</exception>
        /// <returns>The entity's instance. This value will never be <see langword="null" />.</returns>
        [NotNull]
        private TEntity ResolveByName()
        {
            return _resolver.Resolve<TEntity>(Name);
        }

        #endregion Private Methods

        #region Delegates and Events (1)

        // Delegates (1) 

        /// <summary>
        ///     Resolution delegate.
        /// </summary>
        /// <returns>Entity instance.</returns>
        private delegate TEntity ResolveDelegate();

        #endregion Delegates and Events
    }
}
