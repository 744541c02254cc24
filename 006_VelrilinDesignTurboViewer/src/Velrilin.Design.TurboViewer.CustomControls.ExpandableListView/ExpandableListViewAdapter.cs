using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Widget;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.ExpandableListView
{
    /// <summary>
    /// The rows of an expandable list over a bindable list of groups, each group being the list of
    /// its children: a group row is the group template bound to the group, a child row the item
    /// template bound to the child. Every group is shown open: a tap on a group goes to the list's
    /// GroupClick command, so the adapter opens each group whenever the groups change.
    /// </summary>
    public class ExpandableListViewAdapter : BaseExpandableListAdapter
    {
        private readonly Context _context;
        private readonly Android.Widget.ExpandableListView _listView;
        private IEnumerable _itemsSource;

        public ExpandableListViewAdapter(Context context, Android.Widget.ExpandableListView listView)
        {
            _context = context;
            _listView = listView;
            GroupCollapseClick = true;
            GroupExpandClick = true;
        }

        public int GroupTemplateId { get; set; }

        public int ItemTemplateId { get; set; }

        /// <summary>
        /// Whether a group may open; the list asks before it does.
        /// </summary>
        public bool GroupCollapseClick { get; set; }

        /// <summary>
        /// Whether a group may close; the list asks before it does.
        /// </summary>
        public bool GroupExpandClick { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                var oldCollection = _itemsSource as INotifyCollectionChanged;
                if (oldCollection != null)
                {
                    oldCollection.CollectionChanged -= OnCollectionChanged;
                }
                _itemsSource = value;
                var newCollection = _itemsSource as INotifyCollectionChanged;
                if (newCollection != null)
                {
                    newCollection.CollectionChanged += OnCollectionChanged;
                }
                NotifyDataSetChanged();
            }
        }

        public override int GroupCount
        {
            get { return _itemsSource == null ? 0 : _itemsSource.Cast<object>().Count(); }
        }

        public override int GetChildrenCount(int groupPosition)
        {
            var group = GetRawGroup(groupPosition) as IEnumerable;
            return group == null ? 0 : group.Cast<object>().Count();
        }

        /// <summary>
        /// The child at that position of that group; null when there is none.
        /// </summary>
        public object GetRawItem(int groupPosition, int childPosition)
        {
            var group = GetRawGroup(groupPosition) as IEnumerable;
            return group == null ? null : group.Cast<object>().ElementAtOrDefault(childPosition);
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            return new MvxListItemView(_context, GroupTemplateId, GetRawGroup(groupPosition));
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            return new MvxListItemView(_context, ItemTemplateId, GetRawItem(groupPosition, childPosition));
        }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
            for (var groupPosition = 0; groupPosition < GroupCount; groupPosition++)
            {
                _listView.ExpandGroup(groupPosition);
            }
        }

        private object GetRawGroup(int groupPosition)
        {
            return _itemsSource == null ? null : _itemsSource.Cast<object>().ElementAtOrDefault(groupPosition);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }
    }
}
