/*
 * Draws a row of equal-width text tabs, one per fragment title in TabList, and tracks which tab is
 * selected. The tabs live in an inner IcsLinearLayout. Assigning a new list makes
 * NotifyDataSetChanged rebuild them and re-mark the stored index as selected. Clicking a tab moves
 * the selection to it and sends its index to the TabSelected command.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Windows.Input;
using Velrilin.Design.TurboViewer.Views.TabFragments;
using Java.Lang;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
	public sealed class TabPageIndicator : LinearLayout
	{
		public static readonly string EmptyTitle = string.Empty;

		/// <summary>
		/// This style value is passed to both the inner layout and every tab view.
		/// </summary>
		private const int TabPageIndicatorStyle = 2130771976;

		private readonly IcsLinearLayout _tabLayout;
		private IList<BaseTabControlFragment> _headers;
		private int _selectedTabIndex;

		public TabPageIndicator(Context context) : this(context, null) {}

		public TabPageIndicator(Context context, IAttributeSet attributes) : base(context, attributes)
		{
			HorizontalScrollBarEnabled = false;

			_tabLayout = new IcsLinearLayout(context, TabPageIndicatorStyle);
			AddView(_tabLayout, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 1.0f));
		}

		public int CurrentItem
		{
			get { return _selectedTabIndex; }
			set
			{
				if (value == _selectedTabIndex) return;
				// The old tab is deselected before the index changes, so only one tab shows as
				// selected. Both indexes must refer to existing tabs.
				_tabLayout.GetChildAt(_selectedTabIndex).Selected = false;
				_selectedTabIndex = value;
				_tabLayout.GetChildAt(_selectedTabIndex).Selected = true;
			}
		}

		public IList<BaseTabControlFragment> TabList
		{
			get { return _headers; }
			set
			{
				if (value == _headers) return;
				_headers = value;
				NotifyDataSetChanged();
			}
		}

		public ICommand TabSelected { get; set; }

		/// <summary>
		/// Rebuilds every tab; TabList must not be null.
		/// </summary>
		public void NotifyDataSetChanged()
		{
			_tabLayout.RemoveAllViews();

			var count = TabList.Count;
			// WeightSum equals the tab count and each tab has weight 1, so with 3 tabs each takes
			// a third of the width.
			_tabLayout.WeightSum = count;
			for (var i = 0; i < count; i++)
			{
				// A null title is shown as an empty string.
				var text = TabList[i].Title ?? EmptyTitle;
				AddTab(i, text);
			}

			// If the stored index is past the new tab count, GetChildAt returns null and no tab is
			// marked selected.
			var selectedTab = _tabLayout.GetChildAt(_selectedTabIndex);
			if (selectedTab != null) selectedTab.Selected = true;
			_tabLayout.RequestLayout();
		}

		private void AddTab(int index, string text)
		{
			var tabView = new TabView(Context)
			              {
				              Focusable = true,
				              Index = index,
				              Text = text
			              };

			tabView.Click += OnTabViewClick;
			_tabLayout.AddView(tabView, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, 1.0f));
		}

		private void OnTabViewClick(object sender, EventArgs e)
		{
			var clickedTabView = (TabView) sender;
			CurrentItem = clickedTabView.Index;

			// TabSelected must be assigned. It runs without a CanExecute check and receives the
			// tab's index.
			TabSelected.Execute(clickedTabView.Index);
		}

		/// <summary>
		/// Each tab keeps its own position, so the click handler can map the sender back to an
		/// index.
		/// </summary>
		private sealed class TabView : TextView
		{
			public TabView(Context context)
				: base(context, null, TabPageIndicatorStyle) {}

			public int Index { get; set; }
		}
	}
}
