/*
 * A FragmentStatePagerAdapter whose pages are the entries of ItemsSource, so entries must be
 * Fragment instances; a null list gives zero pages.
 */
using System.Collections;
using Android.Support.V4.App;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
    public class TabControlAdapter : FragmentStatePagerAdapter
    {
        private IList _itemsSource;

        public TabControlAdapter(FragmentManager p0) : base(p0)
        {
        }

        public override int Count
        {
            get
            {
                if (ItemsSource != null)
                {
                    return ItemsSource.Count;
                }
                return 0;
            }
        }

        public IList ItemsSource
        {   
            set
            {
                // Assigning the same list again does not notify, so a list that was changed in
                // place is not refreshed that way.
                if (_itemsSource == value)
                {
                    return;
                }
                _itemsSource = value;
                NotifyDataSetChanged();
            }
            get
            {
                return _itemsSource;
            }
        }

        public override Fragment GetItem(int position)
        {
            // An entry that is not a Fragment comes back as null instead of throwing.
            return ItemsSource[position] as Fragment;
        }
    }
}
