/*
 * Keeps a list of items and raises CollectionChanged after each change, with arguments built by
 * NotifyCollectionChangedEventArgs<T>.Initialize. Single-item edits go through the virtual Insert,
 * RemoveAt and SetItem and the protected MoveItem. AddRange, Clear and the sequence Remove collect
 * their items in the shared scratch list _tempItemList, raise one event for the batch and then
 * empty it. OnCollectionChanged counts each notification in the SimpleMonitor, and Dispose empties
 * the list and drops all handlers.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CSLib.Net.Annotations;
using NotNullAttribute = CSLib.Net.Annotations.NotNullAttribute;

#endregion

namespace Velrilin.Design.TurboViewer.Framework.Collections
{
	[UsedImplicitly( ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.WithMembers )]
	[DebuggerStepThrough]
	public class ObservableCollection<T> : IList<T>, INotifyCollection<T>, IDisposable
	{
		private readonly List<T> _items;
		/// <summary>
		/// Scratch buffer for batch events; it is empty between calls, and each batch method clears
		/// it only after the handlers have returned.
		/// </summary>
		private readonly List<T> _tempItemList = new List<T>();
		private readonly SimpleMonitor _monitor;
		private          bool                           _isDisposed;
		private          ReadOnlyObservableCollection<T> _readOnlyCollection;

		public ObservableCollection()
			: this( null ) {}

		public ObservableCollection( [CanBeNull] IEnumerable<T> list )
		{
			_monitor = new SimpleMonitor();
			_items = new List<T>();

			if( list == null )
				return;

			foreach( T item in list )
				_items.Add( item );
		}

		~ObservableCollection()
		{
			Dispose( false );
		}

		[NotNull] protected internal List<T> Items
		{
			get { return _items; }
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		[NotNull] public ReadOnlyObservableCollection<T> ReadOnlyCollection
		{
			// Created on first access and cached; it wraps this instance, so it shows every later
			// change.
			get { return _readOnlyCollection ?? ( _readOnlyCollection = new ReadOnlyObservableCollection<T>( this ) ); }
		}

		#region IList<T> Members

		#region IList Members

		public T this[int index]
		{
			get { return _items[index]; }

			set { SetItem( index, value ); }
		}

		#endregion

		#endregion

		#region INotifyCollection<T> Members

		public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;

		#endregion

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#region ICollection<T> Members

		/// <summary>
		/// Appends by inserting at Count, so overrides of Insert also see appends.
		/// </summary>
		public void Add( T item )
		{
			int count = _items.Count;

			Insert( count, item );
		}

		/// <summary>
		/// Buffering the input first lets an empty sequence return with no event. Adding [a, b] to
		/// [x] gives [x, a, b] and one Add event carrying both items, with no index.
		/// </summary>
		public void AddRange( [NotNull] IEnumerable<T> items )
		{
			_tempItemList.AddRange( items );

			if( _tempItemList.Count == 0 )
				return;

			_items.AddRange( _tempItemList );

			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( NotifyCollectionChangedAction.Add,
			                                                                     _tempItemList ) );

			_tempItemList.Clear();
		}

		public virtual void Clear()
		{
			// An already empty collection raises no event; otherwise one Remove event carries
			// every former item.
			if( Count == 0 )
				return;

			_tempItemList.AddRange( _items );
			_items.Clear();

			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( NotifyCollectionChangedAction.Remove,
			                                                                     _tempItemList ) );

			_tempItemList.Clear();
		}

		public bool Contains( T item )
		{
			return _items.Contains( item );
		}

		public void CopyTo( [NotNull] T[] array, int arrayIndex )
		{
			_items.CopyTo( array, arrayIndex );
		}

		/// <summary>
		/// Returns the List struct enumerator, so foreach over this type avoids boxing; the
		/// interface versions below box it.
		/// </summary>
		public List<T>.Enumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public int IndexOf( T item )
		{
			return _items.IndexOf( item );
		}

		public virtual void Insert( int index, T item )
		{
			_items.Insert( index, item );

			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( NotifyCollectionChangedAction.Add,
			                                                                     item,
			                                                                     index ) );
		}

		public void Move( int oldIndex, int newIndex )
		{
			MoveItem( oldIndex, newIndex );
		}

		public bool Remove( T item )
		{
			// Only the first equal item is removed, through RemoveAt so overrides apply; a missing
			// item returns false and raises no event.
			int index = _items.IndexOf( item );
			if( index < 0 )
				return false;

			RemoveAt( index );

			return true;
		}

		/// <summary>
		/// Each input element removes at most one equal item via List.Remove, bypassing RemoveAt.
		/// Unmatched elements are skipped, and one Remove event lists the items removed.
		/// </summary>
		public void Remove( [NotNull] IEnumerable<T> items )
		{
			foreach( T item in items )
				if( _items.Remove( item ) )
					_tempItemList.Add( item );

			if( _tempItemList.Count == 0 )
				return;

			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( NotifyCollectionChangedAction.Remove,
			                                                                     _tempItemList ) );
			_tempItemList.Clear();
		}

		public virtual void RemoveAt( int index )
		{
			// Reading through the indexer first throws on a bad index before anything changes, and
			// it keeps the item for the event.
			T item = this[index];
			_items.RemoveAt( index );

			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( NotifyCollectionChangedAction.Remove,
			                                                                     item,
			                                                                     index ) );
		}

		#endregion

		#region Additional Functionality

		public void ForEach( [NotNull] Action<T> action )
		{
			_items.ForEach( action );
		}

		#endregion

		protected virtual void Dispose( bool disposing )
		{
			// The finalizer path returns before setting _isDisposed, so only an explicit Dispose
			// clears the items and detaches every handler, and it raises no event.
			if( _isDisposed )
				return;

			if( !disposing )
				return;

			_items.Clear();
			CollectionChanged = null;

			_isDisposed = true;
		}

		[Conditional( "DEBUG" )]
		protected void CheckReentrancy()
		{
			if( !_monitor.Busy || CollectionChanged == null )
				return;

			int listenersCount = CollectionChanged.GetInvocationList().Length;
		}

		protected void MoveItem( int oldIndex, int newIndex )
		{
			// newIndex counts positions after the removal: moving 0 to 2 in [a, b, c] first leaves
			// [b, c], then gives [b, c, a].
			T item = this[oldIndex];

			_items.RemoveAt( oldIndex );
			_items.Insert( newIndex, item );

			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( item, newIndex, oldIndex ) );
		}

		protected virtual void SetItem( int index, T item )
		{
			T oldItem = this[index];
			_items[index] = item;

			// The event carries the new item, the replaced one and their index.
			OnCollectionChanged( NotifyCollectionChangedEventArgs<T>.Initialize( item, oldItem, index ) );
		}

		private void OnCollectionChanged( [NotNull] NotifyCollectionChangedEventArgs<T> eventArguments )
		{
			if( CollectionChanged == null )
				return;

			_monitor.Enter();
			// The using block lowers the busy count even if a handler throws.
			using( _monitor )
			{
				CollectionChanged( this, eventArguments );
				eventArguments.Release();
			}
		}
	}
}
