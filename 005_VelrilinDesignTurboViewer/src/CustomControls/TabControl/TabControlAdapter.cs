/*
 * A fragment-state pager adapter whose pages are the Fragment entries of a plain list. Count is
 * zero while the list is null. Assigning a different list instance calls NotifyDataSetChanged, and
 * GetItem returns null for entries that are not Fragments.
 */
using System.Collections;
using Android.Support.V4.App;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
	public class TabControlAdapter : FragmentStatePagerAdapter
	{
		private IList _itemsSource;

		public TabControlAdapter(FragmentManager p0) : base(p0) {}

		public override int Count
		{
			get { return ItemsSource != null ? ItemsSource.Count : 0; }
		}

		public IList ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				if (_itemsSource == value) return;

				_itemsSource = value;
				NotifyDataSetChanged();
			}
		}

		public override Fragment GetItem(int position)
		{
			return ItemsSource[position] as Fragment;
		}
	}
}
