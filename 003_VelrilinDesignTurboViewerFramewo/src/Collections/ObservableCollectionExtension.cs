/*
 * Builds an ObservableCollection from a non-generic sequence, keeping only the elements of type
 * TElement; nulls and other types are dropped.
 */
namespace Velrilin.Design.TurboViewer.Framework.Collections
{
	#region Using Directives

	using System.Collections;
	using System.Linq;
	using CSLib.Net.Annotations;

	#endregion

	public static class ObservableCollectionExtension
	{
		#region Public Methods

		[NotNull]
		public static ObservableCollection<TElement> ToObservableCollection<TElement>( [NotNull] this IEnumerable source )
		{
			return new ObservableCollection<TElement>( source.OfType<TElement>() );
		}

		#endregion
	}
}
