/*
 * Fills two lists from the drawing controller: layout names with their positions, and unit-format
 * names. When markup is allowed, it also preselects the unit that matches the active markup scene.
 * A layout click calls SelectLayout with the stored position. A unit click sets SelectedUnit,
 * writes the unit's list position back as a UnitsValue and hides the units frame that
 * SelectedUnitClick opens.
 */
using System;
using System.Collections.ObjectModel;

using Cirrious.CrossCore;

using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Commands;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    /// <summary>
    /// Lists the drawing's layouts and the measuring units. A layout pick goes straight to the
    /// drawing controller, and a unit pick becomes the active markup scene's units.
    /// </summary>
    public class LayoutsDialogViewModel : PopoverViewModel<LayoutItem>
    {
        public delegate void ChangeMarkupVisibility(bool arg);

        private readonly IDrawingController _drawingController;
        private DelegateCommand _layoutItemClickCommand;
        private DelegateCommand _unitItemClickCommand;
        private Command _unitInfoClickCommand;
        private ObservableCollection<LayoutItem> _layouts;
        private ObservableCollection<UnitItem> _untisFormats;
        private UnitItem _selectedUnit;
        private DelegateCommand _selectedUnitClick;

        public LayoutsDialogViewModel()
            : base()
        {
            _drawingController = InstanceResolver.Resolve<IDrawingController>();

            // k numbers the layouts from zero in the controller's order, and that number is what
            // SelectLayout later receives.
            var k = 0;
            foreach (string t in _drawingController.Layouts)
            {
                var i = new LayoutItem();
                Layouts.Add(i);
                i.Index = k++;
                i.Text = t;
            }

            foreach (string q in _drawingController.UnitsFormats)
            {
                var i = new UnitItem();
                UnitsFormats.Add(i);
                i.Name = q;
            }

            if (AppEdition.IsMarkupAllowed)
            {
                // UnitsFormats is indexed by the numeric UnitsValue, so the list order has to
                // match the enum: a scene value of 3 selects UnitsFormats[3], while 0 or a
                // negative value falls back to UnitsFormats[1]. The list must hold more entries
                // than the scene value.
                int SceneUnits = (int)_drawingController.MarkupController.GetMarkupSceneUnits(_drawingController.MarkupController.GetActiveMarkUpScene());
                if (SceneUnits <= 0)
                    SceneUnits = 1;
                SelectedUnit = UnitsFormats[SceneUnits];
            }
            TitleText = "Layouts";
        }

        public DelegateCommand SelectedUnitClick
        {
            get { return _selectedUnitClick ?? (_selectedUnitClick = new DelegateCommand(SelectedUnitClickCommandExecute)); }
        }
        
        public DelegateCommand LayoutItemClickCommand
        {
            get { return _layoutItemClickCommand ?? (_layoutItemClickCommand = new DelegateCommand(LayoutItemClickCommandExecute)); }
        }

        public DelegateCommand UnitItemClickCommand
        {
            get { return _unitItemClickCommand ?? (_unitItemClickCommand = new DelegateCommand(UnitItemClickCommandExecute)); }
        }

        public ObservableCollection<LayoutItem> Layouts
        {
            get { return _layouts ?? (_layouts = new ObservableCollection<LayoutItem>()); }
        }

        public ObservableCollection<UnitItem> UnitsFormats
        {
            get { return _untisFormats ?? (_untisFormats = new ObservableCollection<UnitItem>()); }
        }

        public UnitItem SelectedUnit
        {
            get { return _selectedUnit; }
            set
            {
                // Compares by reference, and also raises SelectedUnitName because that property is
                // derived from this one.
                if (value == _selectedUnit) return;
                _selectedUnit = value;
                RaisePropertyChanged(() => SelectedUnit);
                RaisePropertyChanged(() => SelectedUnitName);
            }
        }

        public string SelectedUnitName
        {
            get
            {
                return SelectedUnit == null ? null : SelectedUnit.Name;
            }
        }


        /// <summary>
        /// Arguments that are not a LayoutItem are ignored.
        /// </summary>
        private void LayoutItemClickCommandExecute(object obj)
        {
            var item = obj as LayoutItem;
            if (item == null) return;

            _drawingController.SelectLayout(item.Index);
        }

        /// <summary>
        /// Only opens the units frame; the choice itself arrives through UnitItemClickCommand,
        /// which closes the frame.
        /// </summary>
        private void SelectedUnitClickCommandExecute(object obj)
        {
            var userType = Mvx.Resolve<IUserInteraction>();
            userType.ShowUnitsFrame();
        }

        private void UnitItemClickCommandExecute(object obj)
        {
            var item = obj as UnitItem;
            SelectedUnit = item;
            // This reverses the constructor's lookup: the item's position in UnitsFormats is cast
            // to UnitsValue, so picking the entry at index 2 stores units value 2 on the active
            // scene.
            _drawingController.MarkupController.SetMarkupSceneUnits(_drawingController.MarkupController.GetActiveMarkUpScene(), (UnitsValue)UnitsFormats.IndexOf(item));

            var userType = Mvx.Resolve<IUserInteraction>();
            userType.HideUnitsFrame();
        }
    }
}
