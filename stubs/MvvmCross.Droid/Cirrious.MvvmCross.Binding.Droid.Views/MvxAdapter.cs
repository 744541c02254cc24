// Stand-in for MvvmCross's IMvxAdapter and MvxAdapter: a list adapter over a bindable ItemsSource whose item views are
// the item template, bound to the item.
using System.Collections;
using System.Collections.Specialized;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public interface IMvxAdapter : IListAdapter
    {
        IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// The item at that position; null when there is none.
        /// </summary>
        object GetRawItem(int position);
    }

    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        private readonly Context _context;
        private IEnumerable _itemsSource;
        private readonly int _itemTemplateId;

        public MvxAdapter(Context context, int itemTemplateId)
        {
            _context = context;
            _itemTemplateId = itemTemplateId;
        }

        /// <summary>
        /// The list follows an INotifyCollectionChanged source as it changes.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                if (_itemsSource == value)
                {
                    return;
                }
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

        public override int Count
        {
            get
            {
                if (_itemsSource == null)
                {
                    return 0;
                }
                var collection = _itemsSource as ICollection;
                if (collection != null)
                {
                    return collection.Count;
                }
                int count = 0;
                foreach (object item in _itemsSource)
                {
                    count++;
                }
                return count;
            }
        }

        public object GetRawItem(int position)
        {
            if (_itemsSource == null || position < 0)
            {
                return null;
            }
            var list = _itemsSource as IList;
            if (list != null)
            {
                return position < list.Count ? list[position] : null;
            }
            int index = 0;
            foreach (object item in _itemsSource)
            {
                if (index++ == position)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// A view made before for the same template is bound to the new item; else the template is inflated.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            object item = GetRawItem(position);
            var itemView = convertView as MvxListItemView;
            if (itemView != null && itemView.TemplateId == _itemTemplateId)
            {
                itemView.DataContext = item;
                return itemView;
            }
            return new MvxListItemView(_context, _itemTemplateId, item);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }
    }
}
