/*
 * A ViewPager for tab content that builds its fragment adapter from the current top MvvmCross
 * activity and reports page changes through a bindable command. If the top activity is not an
 * MvxFragmentActivity, no adapter is set. Both touch handlers return false, so the user cannot
 * swipe and pages change only when the index is set in code. The PageSelected property hides the
 * base event. Assigning a non-null command subscribes once to the base event, which passes the new
 * position as the command parameter.
 */
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Droid.Fragging;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
	public sealed class BindableTabControlPager : ViewPager
	{
		#region Backing Fields

		private bool _pageSelectedOverloaded;
		private ICommand _pageSelected;

		#endregion

		public BindableTabControlPager(Context context, IAttributeSet attributeSet)
			: base(context, attributeSet)
		{
			var cur = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MvxFragmentActivity;
			if (cur == null) return;
			Adapter = new TabControlAdapter(cur.SupportFragmentManager);
		}

		#region Properties

		public override PagerAdapter Adapter
		{
			get { return base.Adapter; }

			set
			{
				var oldAdapter = Adapter;
				if (oldAdapter == value) return;
				// Both adapters are cast to TabControlAdapter, so any other adapter type throws
				// here. The items carry over to the replacement adapter.
				if (oldAdapter != null && value != null)
				{
					((TabControlAdapter)value).ItemsSource =
						((TabControlAdapter)oldAdapter).ItemsSource;
				}

				base.Adapter = value;
			}
		}

		public IList ItemsSource
		{
			get { return ((TabControlAdapter)Adapter).ItemsSource; }
			set { ((TabControlAdapter)Adapter).ItemsSource = value; }
		}

		public new ICommand PageSelected
		{
			get { return _pageSelected; }
			set
			{
				_pageSelected = value;

				if (_pageSelected != null)
				{
					EnsurePageSelectedOverloaded();
				}
			}
		}

		#endregion

		/// <summary>
		/// Never intercepting lets child views inside the page receive their own touches.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Reporting every touch as unhandled disables drag-to-page.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			return false;
		}

		#region Private Memebers

		private void ExecuteCommand(ICommand command, int toPage)
		{
			if (command == null) return;
			if (!command.CanExecute(toPage)) return;
			command.Execute(toPage);
		}

		private void EnsurePageSelectedOverloaded()
		{
			// avoids multiple calls to subscribe for the event
			if (_pageSelectedOverloaded)
				return;

			_pageSelectedOverloaded = true;
			// base is needed because the PageSelected name here refers to the command property,
			// not the event.
			base.PageSelected += (sender, args) => ExecuteCommand(PageSelected, args.Position);
		}

		#endregion
	}
}
