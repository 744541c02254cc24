/*
 * Supplies the export type items for an attach popover and tracks which one is selected. The items
 * come once, in the constructor, from ExportDataService using the lazily resolved drawing
 * controller. A click marks the item selected and is forwarded to the parent through
 * SayToParentItemClickedCommand when one is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Velrilin.Design.TurboViewer.Business.Export;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
	public class ExportTypeItemViewModel : ViewModelBase, IListItemViewModel, IListDataSource
	{
		private readonly List<IListItemModel> _dataSource;
		private IDrawingController _drawingController;
		private ICommand _itemClickCommand;
		private IListItemModel _selectedItem;
		public ExportTypeItemViewModel() {
			TitleText = "Attach";
			_dataSource = ExportDataService.GetExportTypeItems(DrawingController);
		}

		public ICommand SayToParentItemClickedCommand {
			get; 
			set;
		}

		/// <summary>
		/// Ignores clicks with no arguments and takes the first argument as the item. The parent is
		/// notified before SelectedItem changes.
		/// </summary>
		public ICommand ItemClickCommand =>
			_itemClickCommand ??
			(_itemClickCommand = new Command(delegate(object[] arguments)
			{
				if (arguments.Any() == false) return;
				var clickedItem = arguments.Cast<IListItemModel>().FirstOrDefault();
				if (clickedItem == null) return;
				if (SayToParentItemClickedCommand != null) {
					SayToParentItemClickedCommand.Execute(clickedItem);
				}
				SelectedItem = clickedItem;
			}));
		/// <summary>
		/// Clears the previous item's Selected flag before flagging the new one, so selections made
		/// here leave at most one item flagged. No change notification is raised.
		/// </summary>
		public IListItemModel SelectedItem {
			get { return _selectedItem; }
			set {
				if (_selectedItem == value) return;
				if (_selectedItem != null) _selectedItem.Selected = false;
				_selectedItem = value;
				_selectedItem.Selected = true;
			}
		}
		public IList<IListItemModel> DataSource => _dataSource;
		public IDrawingController DrawingController =>
			_drawingController ?? (_drawingController = InstanceResolver.Resolve<IDrawingController>());
	}
}
