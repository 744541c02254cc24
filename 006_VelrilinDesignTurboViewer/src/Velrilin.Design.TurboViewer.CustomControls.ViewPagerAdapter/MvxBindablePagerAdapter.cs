/*
 * Turns a bindable list into view pager pages. Each page is created on demand as a template view
 * bound to the item at its position, and DestroyItem removes it again. Replacing ItemsSource moves
 * the change subscription from the old list to the new one and refreshes the pager. A list that
 * does not report changes is only re-read when ItemsSource is assigned again.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.ViewPagerAdapter
{
    /// <summary>
    /// The pages of a view pager over a bindable list: each page is the item template bound to its
    /// item, and the pages follow a list that reports its changes.
    /// </summary>
    public class MvxBindablePagerAdapter : PagerAdapter
    {
        private readonly Context _context;
        private IEnumerable _itemsSource;

        public MvxBindablePagerAdapter(Context context)
        {
            _context = context;
        }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Unsubscribing keeps a replaced list from refreshing this adapter later.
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

        public int ItemTemplateId { get; set; }

        public override int Count
        {
            // Enumerated on every call; a null list gives no pages.
            get { return _itemsSource == null ? 0 : _itemsSource.Cast<object>().Count(); }
        }

        /// <summary>
        /// The item at that position; null when there is none.
        /// </summary>
        public object GetRawItem(int position)
        {
            return _itemsSource == null ? null : _itemsSource.Cast<object>().ElementAtOrDefault(position);
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // The page view itself is returned as the key object, and DestroyItem casts it back to
            // remove it.
            var page = new MvxListItemView(_context, ItemTemplateId, GetRawItem(position));
            container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object item)
        {
            container.RemoveView((View)item);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change, whether an add, remove, replace or reset, refreshes the whole pager.
            NotifyDataSetChanged();
        }
    }
}
