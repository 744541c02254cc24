/*
 * Turns an INotifyCollection's change events into per-item callbacks for subclasses. The
 * constructor subscribes to CollectionChanged. Each Add, Remove or Replace event is split into one
 * OnItemAdded or OnItemRemoved call per item, each with its own index. Other actions produce no
 * calls.
 */
using System.Collections.Generic;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework.Collections
{
    public abstract class ObservableCollectionWatcher<TItem>
    {
        protected ObservableCollectionWatcher( [NotNull] INotifyCollection<TItem> collection )
        {
            collection.CollectionChanged += OnCollectionChanged;
        }

        protected abstract void OnItemAdded( TItem newItem, int index );

        protected abstract void OnItemRemoved( TItem removedItem, int index );

        #region Private Methods

        private void OnCollectionChanged( [NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs<TItem> e )
        {
            IList<TItem> oldItems = e.OldItems;
            IList<TItem> newItems = e.NewItems;

            int newStartingIndex = e.NewStartingIndex;
            int oldStartingIndex = e.OldStartingIndex;

            switch ( e.Action )
            {
            case NotifyCollectionChangedAction.Add:
                ProcessAddedItems( newItems, newStartingIndex );
                break;
            case NotifyCollectionChangedAction.Remove:
                ProcessRemovedItems( oldItems, oldStartingIndex );
                break;
            // For a replacement, the old items are reported removed before the new ones are
            // reported added.
            case NotifyCollectionChangedAction.Replace:
                ProcessRemovedItems( oldItems, oldStartingIndex );
                ProcessAddedItems( newItems, newStartingIndex );
                break;
            }
        }

        private void ProcessAddedItems( [NotNull] IList<TItem> newItems, int newStartingIndex )
        {
            // Indexes count up from the event's starting index; for example, three items added at
            // 5 are reported at 5, 6 and 7.
            for ( int i = 0; i < newItems.Count; i++ )
            {
                OnItemAdded( newItems[ i ], newStartingIndex );
                newStartingIndex++;
            }
        }

        private void ProcessRemovedItems( [NotNull] IList<TItem> removedItems, int oldStartingIndex )
        {
            // Removed items are likewise reported at consecutive indexes from the old starting
            // index, which are the positions they held before removal.
            for ( int i = 0; i < removedItems.Count; i++ )
            {
                OnItemRemoved( removedItems[ i ], oldStartingIndex );
                oldStartingIndex++;
            }
        }
        #endregion
    }
}
