/*
 * View pager whose pages come from an MvvmCross bindable adapter, so its items, template and
 * selection can be set through data binding. The constructor creates the adapter with the item
 * template read from the layout attributes. ItemsSource and ItemTemplateId pass straight through
 * to that adapter. Assigning ItemPageSelected hooks the page-selected event once, and from then on
 * the current command runs on the item at each newly selected page.
 */
namespace Velrilin.Design.TurboViewer.CustomControls.PreviewControl
{
    using System.Collections;
    using System.Windows;
    using System.Windows.Input;

    using Android.Content;
    using Android.Support.V4.View;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    using Cirrious.MvvmCross.Binding.Attributes;
    using Cirrious.MvvmCross.Binding.Droid.Views;
	using Velrilin.Design.TurboViewer.CustomControls.ViewPagerAdapter;

    public sealed class BindableViewPager : Android.Support.V4.View.ViewPager
    {
        /// <summary>
        /// This constructor serves layout inflation and gives the main constructor a new adapter.
        /// </summary>
        public BindableViewPager(Context context, IAttributeSet attributeSets)
            : this(context, attributeSets, new MvxBindablePagerAdapter(context))
        {
        }

        public BindableViewPager(
            Context context, IAttributeSet attributeSets, MvxBindablePagerAdapter adapter)
            : base(context, attributeSets)
        {
            var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attributeSets);
            adapter.ItemTemplateId = itemTemplateId;

            this.Clickable = true;

            this.Adapter = adapter;
        }

		/// <summary>
		/// The index is read from the base pager, so a swipe is reflected in this value. Setting the
		/// same value does nothing, and other values jump without animation.
		/// </summary>
		public override int CurrentItem
        { 
			get{ return base.CurrentItem;}
			set  
			 {
				if (value == base.CurrentItem)
					return;
				this.SetCurrentItem(value, false);
			}
		}

        [MvxSetToNullAfterBinding]
        public IEnumerable ItemsSource
        {
            get { return this.Adapter.ItemsSource; }
            set { this.Adapter.ItemsSource = value; }
        }

		/// <summary>
		/// The getter returns null when the base adapter is another type, and then ItemsSource and
		/// ItemTemplateId fail. A replacement adapter takes over the old one's items and template,
		/// so bound data survives the swap.
		/// </summary>
		public MvxBindablePagerAdapter Adapter
        {
			get 	
				{ return base.Adapter as MvxBindablePagerAdapter; }
            set
            {
					 MvxBindablePagerAdapter current= this.Adapter;
                if (current == value)
                    return;

				if (current != null && value != null)
				{
					value.ItemsSource = current.ItemsSource;
					value.ItemTemplateId = current.ItemTemplateId;
				}
				
                base.Adapter = value;
            }
        }

        public int ItemTemplateId
        {
            get { return this.Adapter.ItemTemplateId; }
            set { this.Adapter.ItemTemplateId = value; }
        }

        public ICommand ItemDoubleClick { get; set; }

        private bool _itemPageSelectedOverloaded;
        private ICommand _itemPageSelected;
        public ICommand ItemPageSelected
        {
            get
            {
                return this._itemPageSelected;
            }

            set
            {
                this._itemPageSelected = value;

                if (_itemPageSelected != null)
                {
                    EnsureItemPageSelectedOverloaded();
                }
            }
        }

        /// <summary>
        /// The touch is always reported as handled, after the base pager has used it for swiping.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);
            return true;
        }

        private void ExecuteCommandOnItem(ICommand command, int position)
        {
            if (command == null)
                return;

            ExecuteCommand(command, position);
        }

        private void ExecuteCommand(ICommand command, int position)
        {
            var item = this.Adapter.GetRawItem(position);
            // Positions without an item are skipped silently, as are items the command refuses.
            if (item == null || !command.CanExecute(item))
                return;

            command.Execute(item);
        }

        private void EnsureItemPageSelectedOverloaded()
        {

            // The flag stops the handler from being added again on each assignment. Because the
            // lambda reads the property when the event fires, a later command, or null, takes
            // effect without resubscribing.
            if (_itemPageSelectedOverloaded)
                return;

            _itemPageSelectedOverloaded = true;

			this.PageSelected += (sender, args) => ExecuteCommandOnItem(ItemPageSelected, args.Position);
        }
    }
}
