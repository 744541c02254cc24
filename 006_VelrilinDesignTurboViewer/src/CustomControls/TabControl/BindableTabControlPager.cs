/*
 * A ViewPager whose pages are Fragments held in a TabControlAdapter built from the current top
 * activity's support FragmentManager. ItemsSource is forwarded to that adapter, and the Adapter
 * setter carries the items over when one adapter replaces another. PageSelected is a command that
 * runs with the new page index from the pager's own PageSelected event. Touches are ignored, so
 * pages change only from code.
 */
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Binding.Attributes;
using Cirrious.MvvmCross.Droid.Fragging;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
    public sealed class BindableTabControlPager : ViewPager
    {
        private bool _pageSelectedOverloaded;
        private ICommand _pageSelected;

        public BindableTabControlPager(Context context, IAttributeSet attributeSet)
            : base(context, attributeSet)
        {
            // If the top activity is not an MvxFragmentActivity, no adapter is created;
            // ItemsSource then has no adapter to cast and cannot be used.
            var fragmentActivity = Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity as MvxFragmentActivity;
            if (fragmentActivity == null)
                return;

            Adapter = new TabControlAdapter(fragmentActivity.SupportFragmentManager);
                
        }

        public override PagerAdapter Adapter
        {
            get { return base.Adapter; }
            set
            {
                var oldAdapter = Adapter;
                if (oldAdapter == value)
                    return;

                // Swapping adapters keeps the current items by copying ItemsSource from the old
                // adapter to the new one. Both must be TabControlAdapter, or the casts throw
                // InvalidCastException.
                if (oldAdapter != null && value != null)
                {
                    var tabHost = (TabControlAdapter)value;
                    tabHost.ItemsSource = ((TabControlAdapter)oldAdapter).ItemsSource;
                }

                base.Adapter = value;
            }
        }

        public IList ItemsSource
        {
            get { return ((TabControlAdapter)Adapter).ItemsSource; }
            set
            {
                ((TabControlAdapter)Adapter).ItemsSource = value;
            }
        }

        public ICommand PageSelected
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

        /// <summary>
        /// Never intercepting and never handling touches turns off swiping, so users cannot drag
        /// between pages.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            return false;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        private void ExecuteCommand(ICommand command, int toPage)
        {
            if (command == null)
            {
                return;
            }
            if (!command.CanExecute(toPage))
            {
                return;
            }
            command.Execute(toPage);
        }

        /// <summary>
        /// base. is needed because the PageSelected command property hides the pager event. The
        /// handler is added only once and reads the current command when the event fires.
        /// </summary>
        private void EnsurePageSelectedOverloaded()
        {
            if (_pageSelectedOverloaded)
            {
                return;
            }
            _pageSelectedOverloaded = true;
            base.PageSelected += (sender, args) => ExecuteCommand(PageSelected,args.Position);
        }

  
    }
}
