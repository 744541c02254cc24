/*
 * Exposes an ObservableCollection without its mutating members. Every query, enumeration and
 * CopyTo call forwards to the wrapped instance, so the view always reflects that instance's
 * current contents.
 */
namespace Velrilin.Design.TurboViewer.Framework.Collections
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using CSLib.Net.Annotations;

	#endregion

	[UsedImplicitly( ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers )]
	public sealed class ReadOnlyObservableCollection<TItem> : INotifyCollection<TItem>, IEnumerable<TItem>
	{
		private readonly ObservableCollection<TItem> _collection;

		/// <summary>
		/// Internal, so instances come from ObservableCollection.ReadOnlyCollection, which caches
		/// one per collection.
		/// </summary>
		internal ReadOnlyObservableCollection( [NotNull] ObservableCollection<TItem> collection )
		{
			_collection = collection;
		}

		#region INotifyCollection<TItem> Members

		/// <summary>
		/// Handlers are added to and removed from the wrapped collection's own event. They receive
		/// the wrapped collection as sender and are dropped when it is disposed.
		/// </summary>
		public event EventHandler<NotifyCollectionChangedEventArgs<TItem>> CollectionChanged
		{
			add { _collection.CollectionChanged += value; }

			remove { _collection.CollectionChanged -= value; }
		}

		#endregion

		#region IList<TItem> Members

		#region ICollection<TItem> Members

		public int Count
		{
			get { return _collection.Count; }
		}

		#endregion

		#region IEnumerable<TItem> Members

		/// <summary>
		/// A read-only indexer; an out-of-range index throws from the underlying list.
		/// </summary>
		public TItem this[int index]
		{
			get { return _collection[index]; }
		}

		#endregion

		#endregion

		#region ICollection<TItem> Members

		public bool Contains( TItem item )
		{
			return _collection.Contains( item );
		}

		public void CopyTo( [NotNull] TItem[] array, int index )
		{
			_collection.CopyTo( array, index );
		}

		#endregion

		#region IEnumerable<TItem> Members

		IEnumerator<TItem> IEnumerable<TItem>.GetEnumerator()
		{
			return _collection.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Returns the List struct enumerator so foreach does not allocate; the explicit interface
		/// versions box it.
		/// </summary>
		public List<TItem>.Enumerator GetEnumerator()
		{
			return _collection.GetEnumerator();
		}

		#region Additional Functionality

		#region List Methods

		public void ForEach( [NotNull] Action<TItem> action )
		{
			_collection.ForEach( action );
		}

		#endregion

		#endregion

		#region IList<TItem> Members

		#region IList Methods

		public int IndexOf( TItem item )
		{
			return _collection.IndexOf( item );
		}

		#endregion

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _collection.GetEnumerator();
		}

		#endregion
	}
}
