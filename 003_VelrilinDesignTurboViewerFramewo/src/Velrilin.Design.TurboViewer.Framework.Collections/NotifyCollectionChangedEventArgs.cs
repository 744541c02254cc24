using System;
using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.Framework.Collections
{
    /// <summary>
    /// Describes one change of an observable collection. Instances come from a pool through the
    /// Initialize methods and go back to it with Release, so a handler must not keep them.
    /// </summary>
    public sealed class NotifyCollectionChangedEventArgs<T> : EventArgs
    {
        private static readonly Stack<NotifyCollectionChangedEventArgs<T>> _pool = new Stack<NotifyCollectionChangedEventArgs<T>>();

        private readonly List<T> _newItems = new List<T>();
        private readonly List<T> _oldItems = new List<T>();

        private NotifyCollectionChangedEventArgs()
        {
        }

        public NotifyCollectionChangedAction Action { get; private set; }

        public IList<T> NewItems
        {
            get { return _newItems; }
        }

        public IList<T> OldItems
        {
            get { return _oldItems; }
        }

        public int NewStartingIndex { get; private set; }

        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Items added or removed together, without an index.
        /// </summary>
        public static NotifyCollectionChangedEventArgs<T> Initialize(NotifyCollectionChangedAction action, IList<T> items)
        {
            var args = Take(action, -1, -1);
            (action == NotifyCollectionChangedAction.Add ? args._newItems : args._oldItems).AddRange(items);
            return args;
        }

        /// <summary>
        /// One item added or removed at the index.
        /// </summary>
        public static NotifyCollectionChangedEventArgs<T> Initialize(NotifyCollectionChangedAction action, T item, int index)
        {
            var args = action == NotifyCollectionChangedAction.Add ? Take(action, index, -1) : Take(action, -1, index);
            (action == NotifyCollectionChangedAction.Add ? args._newItems : args._oldItems).Add(item);
            return args;
        }

        /// <summary>
        /// One item moved from oldIndex to newIndex.
        /// </summary>
        public static NotifyCollectionChangedEventArgs<T> Initialize(T item, int newIndex, int oldIndex)
        {
            var args = Take(NotifyCollectionChangedAction.Move, newIndex, oldIndex);
            args._newItems.Add(item);
            args._oldItems.Add(item);
            return args;
        }

        /// <summary>
        /// The item at the index replaced by newItem.
        /// </summary>
        public static NotifyCollectionChangedEventArgs<T> Initialize(T newItem, T oldItem, int index)
        {
            var args = Take(NotifyCollectionChangedAction.Replace, index, index);
            args._newItems.Add(newItem);
            args._oldItems.Add(oldItem);
            return args;
        }

        /// <summary>
        /// Clears the arguments and returns them to the pool.
        /// </summary>
        public void Release()
        {
            _newItems.Clear();
            _oldItems.Clear();
            lock (_pool)
            {
                _pool.Push(this);
            }
        }

        private static NotifyCollectionChangedEventArgs<T> Take(NotifyCollectionChangedAction action, int newStartingIndex, int oldStartingIndex)
        {
            NotifyCollectionChangedEventArgs<T> args;
            lock (_pool)
            {
                args = _pool.Count > 0 ? _pool.Pop() : new NotifyCollectionChangedEventArgs<T>();
            }

            args.Action = action;
            args.NewStartingIndex = newStartingIndex;
            args.OldStartingIndex = oldStartingIndex;
            return args;
        }
    }
}
