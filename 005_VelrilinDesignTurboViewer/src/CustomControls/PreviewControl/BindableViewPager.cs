/*
 * A ViewPager whose pages come from an MvvmCross bindable pager adapter, with the item source,
 * item template and page-selection command exposed as bindable properties. The constructor reads
 * the item template id from the layout attributes and installs the adapter. ItemsSource and
 * ItemTemplateId only pass through to that adapter. Setting a non-null ItemPageSelected command
 * subscribes once to PageSelected. On each selection, the raw item at the new position is looked
 * up and the command runs on that item.
 */
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.Attributes;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.PreviewControl
{
	public sealed class BindableViewPager : ViewPager
	{
		#region Backing Fields

		private bool _itemPageSelectedOverloaded;
		private ICommand _itemPageSelected;

		#endregion

		public BindableViewPager(Context context, IAttributeSet attributeSets)
			: this(context, attributeSets, new MvxBindablePagerAdapter(context)) {}

		public BindableViewPager(Context context, IAttributeSet attributeSets, MvxBindablePagerAdapter adapter)
			: base(context, attributeSets)
		{
			// The template id comes from the XML attributes, so the adapter knows how to inflate
			// pages before it is attached.
			var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attributeSets);
			adapter.ItemTemplateId = itemTemplateId;
			Clickable = true;

			Adapter = adapter;
		}

		#region Properties

		/// <summary>
		/// The index is read from the base pager, so a swipe that moves the base pager is
		/// reflected in this value.
		/// </summary>
		public override int CurrentItem
		{
			get { return base.CurrentItem; }
			set
			{
				// Skipping an unchanged index avoids redundant page changes when a binding pushes
				// the same value back; the false argument jumps to the page without the
				// smooth-scroll animation.
				if (value == base.CurrentItem) return;
				SetCurrentItem(value, false);
			}
		}

		[MvxSetToNullAfterBinding]
		public IEnumerable ItemsSource
		{
			get { return Adapter.ItemsSource; }
			set { Adapter.ItemsSource = value; }
		}

		public new MvxBindablePagerAdapter Adapter
		{
			get { return base.Adapter as MvxBindablePagerAdapter; }
			set
			{
				var adapter = Adapter;
				if (adapter == value) return;

				// When adapters are swapped, the new adapter inherits the old items and template
				// so the bound data survives. If either adapter is null, nothing is copied.
				if (adapter != null && value != null)
				{
					value.ItemsSource = adapter.ItemsSource;
					value.ItemTemplateId = adapter.ItemTemplateId;
				}

				base.Adapter = value;
			}
		}

		public int ItemTemplateId
		{
			get { return Adapter.ItemTemplateId; }
			set { Adapter.ItemTemplateId = value; }
		}

		public ICommand ItemDoubleClick { get; set; }

		public ICommand ItemPageSelected
		{
			get { return _itemPageSelected; }
			set
			{
				_itemPageSelected = value;

				if (_itemPageSelected != null)
				{
					EnsureItemPageSelectedOverloaded();
				}
			}
		}

		#endregion

		/// <summary>
		/// The base still processes the gesture, so swiping works. Returning true always claims the
		/// event, so the rest of the touch stream keeps arriving here.
		/// </summary>
		public override bool OnTouchEvent(MotionEvent e)
		{
			base.OnTouchEvent(e);
			return true;
		}

		#region Private Methods

		private void ExecuteCommandOnItem(ICommand command, int position)
		{
			if (command == null) return;
			ExecuteCommand(command, position);
		}

		private void ExecuteCommand(ICommand command, int position)
		{
			// A null item at the position, or a command that refuses the item in CanExecute, means
			// nothing runs.
			var item = Adapter.GetRawItem(position);
			if (item == null) return;
			if (!command.CanExecute(item)) return;
			command.Execute(item);
		}

		private void EnsureItemPageSelectedOverloaded()
		{
			// avoids multiple calls to subscribe for the event
			if (_itemPageSelectedOverloaded)
				return;

			_itemPageSelectedOverloaded = true;
			// The handler reads ItemPageSelected when the event fires, so a later reassignment
			// takes effect without subscribing again.
			PageSelected +=
				(sender, args) => ExecuteCommandOnItem(ItemPageSelected, args.Position);
		}

		#endregion
	}
}
