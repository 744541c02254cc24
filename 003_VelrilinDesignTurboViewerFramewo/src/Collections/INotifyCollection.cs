/*
 * A typed, indexable sequence that offers only read access and raises CollectionChanged when its
 * contents change.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.Framework.Collections
{
	public interface INotifyCollection<TItem> : IEnumerable<TItem>
	{
		event EventHandler<NotifyCollectionChangedEventArgs<TItem>> CollectionChanged;

		int Count { get; }

		TItem this[int index] { get; }
	}
}
