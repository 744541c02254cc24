/*
 * Builds the tab fragments for the current popover and tracks which tab is shown. The constructor
 * reads the popover type and the shared view model from the user-interaction service, and every
 * fragment receives that same view model. Two commands share one handler: one for tab header
 * clicks and one for pager page changes. The handler stores the requested index and applies it to
 * CurrentItem through ReportProgress on one of the commands. CurrentItem raises a change only when
 * the value actually differs, which keeps the bound indicator and pager in step.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Views.TabFragments;

namespace Velrilin.Design.TurboViewer.CustomControls.TabControl
{
	public class TabControlViewModel : ViewModelBase
	{
		#region Backing Fields

		private int _currentItem;
		private int _currentItemTemp;
		private DelegateCommandAsync _itemPageChangedCommand;
		private IList<BaseTabControlFragment> _tabList;
		private DelegateCommandAsync _tabPageChangedCommand;

		#endregion

		#region Constructors

		public TabControlViewModel()
		{
			var ui = Mvx.Resolve<IUserInteraction>();
			var vm = ui.CurrentPopoverViewModel;

			var list = new List<BaseTabControlFragment>();
			// ProductOffer, UpgradeOffer and unknown types return early and leave TabList null.
			// UpgradeOffer2 breaks out and assigns an empty list.
			switch (ui.CurrentPopoverType)
			{
				case PopoverTypes.Edit:
					var line = new PropertiesLineTabFragment { ViewModel = vm };
					var fill = new PropertiesFillTabFragment { ViewModel = vm };
					var text = new PropertiesTextTabFragment { ViewModel = vm };

					list.Add(line);
					list.Add(fill);
					list.Add(text);

					break;
				case PopoverTypes.Views:
					var iso = new ViewsDialogIsoTabFragment { ViewModel = vm };
					var pers = new ViewsDialogPerspectiveTabFragment { ViewModel = vm };
					list.Add(iso);
					list.Add(pers);
					break;
				case PopoverTypes.Settings:
					var navi = new SettingsDialogGesturesTabFragment { ViewModel = vm };
					var geo = new SettingsDialogGeoWalkTabFragment { ViewModel = vm };
					var cal = new SettingsDialogCalibrateTabFragment { ViewModel = vm };
					var war = new SettingsDialogWarningsTabFragment { ViewModel = vm };
					var qua = new SettingsDialogQualityTabFragment { ViewModel = vm };
					// The Settings popover gets two tabs, gestures first and warnings second.
					list.Add(navi);
					list.Add(war);
					break;
				case PopoverTypes.Layouts:
					var itemlist = new LayoutsDialogItemListTabFragment { ViewModel = vm };
					var unitlist = new LayoutsDialogUnitListFragment { ViewModel = vm };
					list.Add(itemlist);
					list.Add(unitlist);
					break;
				case PopoverTypes.ProductOffer:
					return;
				case PopoverTypes.UpgradeOffer:
					return;
				case PopoverTypes.UpgradeOffer2:
					break;
				default:
					return;
			}
			TabList = list;
		}

		#endregion

		#region Properties

		public int CurrentItem
		{
			get { return _currentItem; }
			set
			{
				if (value == _currentItem) return;
				_currentItem = value;
				RaisePropertyChanged(() => CurrentItem);
			}
		}

		public IList<BaseTabControlFragment> TabList
		{
			get { return _tabList; }
			set
			{
				// Equals on these lists compares references, so assigning the same list instance
				// raises no notification.
				if (Equals(value, _tabList)) return;
				_tabList = value;
				RaisePropertyChanged(() => TabList);
			}
		}

		#endregion

		#region Commands

		public ICommand TabChangedCommand
		{
			get
			{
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
			// The parameter must be a boxed int page index; any other type makes the cast throw.
			_currentItemTemp = (int) obj;

			// Whether the tab command reports IsExecuting decides which command's ReportProgress
			// receives ChangeCurrentItem. Otherwise the page command is used.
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
			// Reads the index stored by the handler. An index equal to the current one is ignored
			// by the CurrentItem setter.
			CurrentItem = _currentItemTemp;
		}

		#endregion
	}
}
