// Stand-in for Android's adapter views (Android.Widget AdapterView, ListView, GridView,
// ExpandableListView and their adapters, Android.Database.DataSetObserver) and the Support v4
// ViewPager with its PagerAdapter. Nothing scrolls: a list makes a child view for every item (an
// expandable list for every group and the children of expanded groups) whenever its adapter is set
// or reports a change, and PerformItemClick(view, position, id) is how an item is tapped. A pager
// shows one page: InstantiateItem(pager, CurrentItem), after DestroyItem of the page shown before.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Database
{
    public class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }

    internal sealed class CallbackObserver : DataSetObserver
    {
        private readonly Action _changed;

        public CallbackObserver(Action changed)
        {
            _changed = changed;
        }

        public override void OnChanged()
        {
            _changed();
        }
    }

    /// <summary>The observers of an adapter, told of each change.</summary>
    internal sealed class Observers
    {
        private readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

        /// <summary>
        /// Unlike Android's DataSetObservable, which throws when an observer is registered twice or
        /// unregistered without having been registered, this adds a duplicate (which is then told
        /// of each change twice), and Remove ignores an unknown observer.
        /// </summary>
        public void Add(DataSetObserver observer) => _observers.Add(observer);

        public void Remove(DataSetObserver observer) => _observers.Remove(observer);

        public void NotifyChanged()
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnChanged();
            }
        }
    }
}

namespace Android.Widget
{
    public interface IAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        private readonly Observers _observers = new Observers();

        public abstract int Count { get; }

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => _observers.NotifyChanged();

        public void RegisterDataSetObserver(DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(DataSetObserver observer) => _observers.Remove(observer);
    }

    public interface IExpandableListAdapter
    {
        int GroupCount { get; }
        int GetChildrenCount(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        private readonly Observers _observers = new Observers();

        public abstract int GroupCount { get; }

        public abstract int GetChildrenCount(int groupPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => _observers.NotifyChanged();

        public void RegisterDataSetObserver(DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(DataSetObserver observer) => _observers.Remove(observer);
    }

    public abstract class AdapterView : ViewGroup
    {
        private readonly DataSetObserver _observer;
        private IListAdapter _adapter;

        protected AdapterView(Context context) : this(context, null)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _observer = new CallbackObserver(Refill);
        }

        public virtual IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter?.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(_observer);
                Refill();
            }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>
        /// Does nothing here, whereas on Android it positions the list at that item.
        /// </summary>
        public virtual void SetSelection(int position)
        {
        }

        /// <summary>
        /// The view and id are ignored, and the event args carry only the position, where Xamarin's
        /// also carry the parent, view and id.
        /// </summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(position));
            return true;
        }

        /// <summary>Makes a child view for every item of the adapter.</summary>
        internal virtual void Refill()
        {
            // Every refill drops all children and calls GetView with a null convertView for each
            // item, so no view is recycled, unlike Android, which makes views only for visible
            // rows and passes recycled ones back.
            RemoveAllViews();
            for (var position = 0; _adapter != null && position < _adapter.Count; position++)
            {
                AddView(_adapter.GetView(position, null, this));
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    /// <summary>Rows are the groups, each followed by its children when expanded; positions count rows.</summary>
    public class ExpandableListView : ListView
    {
        private readonly HashSet<int> _expanded = new HashSet<int>();
        private readonly List<(int Group, int Child)> _rows = new List<(int, int)>();
        private readonly DataSetObserver _expandableObserver;
        private IExpandableListAdapter _expandableAdapter;
        private IOnGroupClickListener _groupClickListener;

        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _expandableObserver = new CallbackObserver(Refill);
        }

        public IExpandableListAdapter ExpandableListAdapter => _expandableAdapter;

        public event EventHandler<ChildClickEventArgs> ChildClick;

        public void SetAdapter(IExpandableListAdapter adapter)
        {
            _expandableAdapter?.UnregisterDataSetObserver(_expandableObserver);
            _expandableAdapter = adapter;
            _expandableAdapter?.RegisterDataSetObserver(_expandableObserver);
            Refill();
        }

        public void SetOnGroupClickListener(IOnGroupClickListener onGroupClickListener)
        {
            _groupClickListener = onGroupClickListener;
        }

        public bool IsGroupExpanded(int groupPosition)
        {
            return _expanded.Contains(groupPosition);
        }

        public virtual bool ExpandGroup(int groupPosition)
        {
            if (!_expanded.Add(groupPosition))
            {
                return false;
            }
            Refill();
            return true;
        }

        public virtual bool CollapseGroup(int groupPosition)
        {
            if (!_expanded.Remove(groupPosition))
            {
                return false;
            }
            Refill();
            return true;
        }

        /// <summary>A group row goes to the group click listener, else toggles; a child row raises ChildClick.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (_expandableAdapter == null)
            {
                // With only the list adapter set, this falls back to plain item clicks, whereas
                // Android throws when a ListAdapter is set on an ExpandableListView.
                return base.PerformItemClick(view, position, id);
            }
            if (position < 0 || position >= _rows.Count)
            {
                return false;
            }
            var (group, child) = _rows[position];
            if (child < 0)
            {
                if (_groupClickListener?.OnGroupClick(this, view, group, id) == true)
                {
                    return true;
                }
                if (IsGroupExpanded(group))
                {
                    CollapseGroup(group);
                }
                else
                {
                    ExpandGroup(group);
                }
                return true;
            }
            if (ChildClick == null)
            {
                return false;
            }
            var args = new ChildClickEventArgs(true, group, child);
            ChildClick(this, args);
            return args.Handled;
        }

        internal override void Refill()
        {
            if (_expandableAdapter == null)
            {
                base.Refill();
                return;
            }
            RemoveAllViews();
            _rows.Clear();
            for (var group = 0; group < _expandableAdapter.GroupCount; group++)
            {
                var expanded = IsGroupExpanded(group);
                _rows.Add((group, -1));
                AddView(_expandableAdapter.GetGroupView(group, expanded, null, this));
                var children = expanded ? _expandableAdapter.GetChildrenCount(group) : 0;
                for (var child = 0; child < children; child++)
                {
                    _rows.Add((group, child));
                    AddView(_expandableAdapter.GetChildView(group, child, child == children - 1, null, this));
                }
            }
        }

        public interface IOnGroupClickListener
        {
            bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id);
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(bool handled, int groupPosition, int childPosition)
            {
                Handled = handled;
                GroupPosition = groupPosition;
                ChildPosition = childPosition;
            }

            public bool Handled { get; set; }

            public int GroupPosition { get; }

            public int ChildPosition { get; }
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        private readonly Observers _observers = new Observers();

        public abstract int Count { get; }

        /// <summary>Makes the page's view (or fragment) and puts it into the container.</summary>
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method InstantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object item)
        {
            throw new NotSupportedException("Required method DestroyItem was not overridden");
        }

        public virtual void NotifyDataSetChanged() => _observers.NotifyChanged();

        public void RegisterDataSetObserver(DataSetObserver observer) => _observers.Add(observer);

        public void UnregisterDataSetObserver(DataSetObserver observer) => _observers.Remove(observer);
    }

    public class ViewPager : ViewGroup
    {
        private readonly DataSetObserver _observer;
        private PagerAdapter _adapter;
        private int _currentItem;
        private PagerAdapter _pageAdapter;
        private int _pagePosition;
        private Java.Lang.Object _page;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _observer = new CallbackObserver(Populate);
        }

        public virtual PagerAdapter Adapter
        {
            get => _adapter;
            // Android resets the current item to 0 when one adapter replaces another, but here it
            // is kept and Populate clamps it to the new count.
            set
            {
                _adapter?.UnregisterDataSetObserver(_observer);
                _adapter = value;
                _adapter?.RegisterDataSetObserver(_observer);
                Populate();
            }
        }

        public virtual int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, true);
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>Ignored while the adapter is empty; PageSelected follows a change of page.</summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // smoothScroll is ignored, and the page changes at once.
            var count = _adapter?.Count ?? 0;
            if (count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, count - 1));
            if (item == _currentItem && _page != null)
            {
                return;
            }
            _currentItem = item;
            Populate();
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        /// <summary>
        /// Android's ViewPager keeps neighbouring pages instantiated and calls GetItemPosition
        /// before dropping a page on a change, whereas here only the current page exists, and every
        /// change or new adapter destroys it and instantiates it again.
        /// </summary>
        private void Populate()
        {
            if (_page != null)
            {
                var page = _page;
                _page = null;
                _pageAdapter.DestroyItem(this, _pagePosition, page);
            }
            var count = _adapter?.Count ?? 0;
            if (count == 0)
            {
                return;
            }
            _currentItem = Math.Min(_currentItem, count - 1);
            _pageAdapter = _adapter;
            _pagePosition = _currentItem;
            _page = _adapter.InstantiateItem(this, _currentItem);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}
