/*
 * Builds the tab fragments for the active popover dialog and tracks the selected tab. The
 * constructor reads the popover type and its view model from IUserInteraction and creates one
 * fragment per tab, all sharing that view model. TabChangedCommand and PageChangedCommand both run
 * ItemChangedCommandExecute. That method stores the new index in _currentItemTemp and hands
 * ChangeCurrentItem to the ReportProgress of whichever command is executing, which then updates
 * CurrentItem.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views.TabFragments;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
    public class TabControlViewModel : ViewModelBase
    {
        private int _currentItem;
        private DelegateCommandAsync _itemPageChangedCommand;
        private IList<BaseTabControlFragment> _tabList;
        private DelegateCommandAsync _tabPageChangedCommand;
        /// <summary>
        /// Holds the index between ItemChangedCommandExecute and ChangeCurrentItem;
        /// ChangeCurrentItem reads whatever value was stored last.
        /// </summary>
        private int _currentItemTemp;

        public TabControlViewModel() 
        {
            var userInteraction = Mvx.Resolve<IUserInteraction>();
            var popoverViewModel = userInteraction.CurrentPopoverViewModel;

            var tempList = new List<BaseTabControlFragment>();

            // The order of the Add calls sets each tab's index, so a CurrentItem of 1 in the
            // properties dialog selects the fill tab.
            switch (userInteraction.CurrentPopoverType)
            {
                case PopoverTypes.PropertiesDialog:
                    var lineFragment = new PropertiesLineTabFragment
                        {
                            ViewModel = popoverViewModel
                        };
                    var fillFragment = new PropertiesFillTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    var textFragment = new PropertiesTextTabFragment
                        {
                            ViewModel = popoverViewModel
                        };
                    tempList.Add(lineFragment);
                    tempList.Add(fillFragment);
                    tempList.Add(textFragment);
                                      
                    TabList = tempList;
                    break;
                case PopoverTypes.ViewsDialog:
                    var isoFragment = new ViewsDialogIsoTabFragment
                            {
                                ViewModel = popoverViewModel
                            };
                    var perspectiveFragment = new ViewsDialogPerspectiveTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    tempList.Add(isoFragment);
                    tempList.Add(perspectiveFragment);
                    TabList = tempList;
                    break;
                case PopoverTypes.SettingsDialog:
                    var gesturesFragment = new SettingsDialogGesturesTabFragment
                        {
                            ViewModel = popoverViewModel
                        };
                    var geoWalkFragment = new SettingsDialogGeoWalkTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    var calibrateFragment = new SettingsDialogCalibrateTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    var warningsFragment = new SettingsDialogWarningsTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    var qualityFragment = new SettingsDialogQualityTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    // The settings tab list holds the gestures fragment at index 0 and the
                    // warnings fragment at index 1.
                    tempList.Add(gesturesFragment);
                    tempList.Add(warningsFragment);
                    TabList = tempList;
                    break;
                case PopoverTypes.LayoutsDialog:
                    var unitField = new LayoutsDialogItemListTabFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    var listBox = new LayoutsDialogUnitListFragment
                    {
                        ViewModel = popoverViewModel
                    };
                    tempList.Add(unitField);
                    tempList.Add(listBox);
                    TabList = tempList;
                    break;
                case PopoverTypes.LayersDialog:
                    // The layers dialog gets an empty, non-null list, so the pager shows no pages.
                    TabList = tempList;
                    break;
                case PopoverTypes.AddToDialog:
                // For these types, and for any type not listed, TabList stays null.
                case PopoverTypes.ViewsFilterDialog:
                    break;
            }
        }

        public int CurrentItem
        {
            get { return _currentItem; }
            set
            {
                // Setting the same index again does not notify.
                if (value == _currentItem)
                {
                    return;
                }
                _currentItem = value;
                RaisePropertyChanged(() => CurrentItem);
            }
        }

        public IList<BaseTabControlFragment> TabList
        {
            get { return _tabList; }
            set
            {
                // For a List this is a reference comparison, so a new list with the same fragments
                // still raises the change notification.
                if (Equals(value, _tabList))
                {
                    return;
                }
                _tabList = value;
                RaisePropertyChanged(() => TabList);
            }
        }

        public ICommand TabChangedCommand
        {
            get
            {
                // Each command is created on first read and then reused. ItemChangedCommandExecute
                // uses both fields directly, so TabChangedCommand must have been read before
                // either command runs.
                return _tabPageChangedCommand ??
                       (_tabPageChangedCommand = new DelegateCommandAsync(ItemChangedCommandExecute));
            }
        }

        public ICommand PageChangedCommand
        {
            get
            {
                return _itemPageChangedCommand ??
                       (_itemPageChangedCommand = new DelegateCommandAsync(ItemChangedCommandExecute));
            }
        }

        private void ItemChangedCommandExecute(object obj)
        {
            // The parameter must be a boxed int, such as a page index, or the cast throws
            // InvalidCastException.
            _currentItemTemp = (int) obj;
            // The progress callback goes through the tab command while it is executing and through
            // the page command otherwise.
            if (_tabPageChangedCommand.IsExecuting)
            {
                _tabPageChangedCommand.ReportProgress(ChangeCurrentItem);
            }
            else
            {
                _itemPageChangedCommand.ReportProgress(ChangeCurrentItem);
            }
        }

        private void ChangeCurrentItem()
        {
            CurrentItem = _currentItemTemp;
        }
    }
}
