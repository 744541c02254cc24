/*
 * Mirrors the drawing controller's layers as LayerItem rows and holds the markup visibility switch
 * for the layers popover. The constructor copies each layer's name and visibility into a new item
 * and reads the current markup state. The commands then flip Visible on a single item or on every
 * item. A change to IsMarkupVisible is pushed straight back to the controller through
 * SetMarkupVisible.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;

using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Commands;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    public class LayersDialogViewModel : PopoverViewModel<LayerItem>
    {
        public delegate void ChangeMarkupVisibility(bool arg);

        private readonly IDrawingController _drawingController;
        private bool _isMarkupVisible;
        private Command _itemClickCommand;
        private ObservableCollection<LayerItem> _layers;
        private Command _layersInvertButtonClickCommand;
        private Command _layersOffButtonClickCommand;
        private Command _layersOnButtonClickCommand;
        private string _testHeader;

        public LayersDialogViewModel()
            : base()
        {
            _drawingController = InstanceResolver.Resolve<IDrawingController>();

            // The backing field starts false, so a true result passes the setter's equality check
            // and calls SetMarkupVisible(true) on the same controller, while a false result makes
            // no call.
            IsMarkupVisible = _drawingController.IsMarkupVisible();

            // Items keep the controller's order, and LayerInfo holds a reference to the source
            // layer next to the copied Visible and Name values.
            foreach (var l in _drawingController.Layers)
            {
                var i = new LayerItem();
                Layers.Add(i);
                i.Visible = l.Visible;
                i.Text = l.Name;
                i.LayerInfo = l;
            }
            TitleText = "Layers";

        }

        public bool IsMarkupVisible
        {
            get
            {
                return _isMarkupVisible;
            }
            set
            {
                // Skipping an equal value keeps a repeated assignment from raising PropertyChanged
                // or calling the controller again.
                if (_isMarkupVisible == value)
                    return;

                _isMarkupVisible = value;
                RaisePropertyChanged(() => IsMarkupVisible);

                UpdateMarkupVisibility(_isMarkupVisible);
            }
        }

        public Command ItemClickCommand
        {
            get
            {
                return _itemClickCommand ?? (_itemClickCommand = new Command(ItemClickCommandExecute));
            }
        }

        public ObservableCollection<LayerItem> Layers
        {
            get { return _layers ?? (_layers = new ObservableCollection<LayerItem>()); }
        }

        public Command LayersInvertButtonClickCommand
        {
            get
            {
                return _layersInvertButtonClickCommand ?? (_layersInvertButtonClickCommand = new Command(LayersInvertButtonClickCommandExecute));
            }
        }

        public Command LayersOffButtonClickCommand
        {
            get
            {
                return _layersOffButtonClickCommand ?? (_layersOffButtonClickCommand = new Command(LayersOffButtonClickCommandExecute));
            }
        }

        public Command LayersOnButtonClickCommand
        {
            get
            {
                return _layersOnButtonClickCommand ?? (_layersOnButtonClickCommand = new Command(LayersOnButtonClickCommandExecute));
            }
        }

        /// <summary>
        /// Only the first argument is read: an empty array, or a first element that is not a
        /// LayerItem, leaves everything unchanged; otherwise that item's Visible is inverted.
        /// </summary>
        private void ItemClickCommandExecute(object[] obj)
        {
            if (!obj.Any()) return;

            var layerItem = obj[0] as LayerItem;
            if (layerItem == null) return;

            layerItem.Visible = !layerItem.Visible;
        }

        /// <summary>
        /// Inverts each item on its own, so with A visible and B hidden the result is A hidden and
        /// B visible; the argument array is ignored, as in the On and Off commands.
        /// </summary>
        private void LayersInvertButtonClickCommandExecute(object[] obj)
        {
            foreach (LayerItem l in Layers)
            {
                l.Visible = !l.Visible;
            }
        }

        private void LayersOffButtonClickCommandExecute(object[] obj)
        {
            foreach (LayerItem l in Layers)
            {
                l.Visible = false;
            }
        }

        private void LayersOnButtonClickCommandExecute(object[] obj)
        {
            foreach (LayerItem l in Layers)
            {
                l.Visible = true;
            }
        }

        private void UpdateMarkupVisibility(Boolean isMarkupVisible)
        {
            _drawingController.SetMarkupVisible(isMarkupVisible);
        }
    }
}
