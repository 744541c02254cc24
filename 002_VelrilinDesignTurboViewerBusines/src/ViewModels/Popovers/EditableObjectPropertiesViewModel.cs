/*
 * Backs a properties popover for the drawing entity being edited. It reads the drawing
 * controller's EditableProperties and exposes its arrows, line style, fill pattern, colours, fill
 * alpha and text flags as bindable properties and picker items. Every edit is written back by
 * assigning the whole modified value to the controller's EditableProperties. Title and notes text
 * go through the controller's SetEditableText/SetEditableDescription followed by Redraw. The
 * picker lists are built once in the constructor with one item pre-selected per list, and
 * DataChanged later re-reads the controller and re-marks the selection on those same item objects
 * rather than rebuilding the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Business.Models;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
	public class EditableObjectPropertiesViewModel : ViewModelBase
	{
		private readonly IDrawingController _drawingController;
		/// <summary>
		/// Line-style values offered in the picker, in display order. They are not contiguous, so a
		/// line-style item's Index is the stored style value, not its position.
		/// </summary>
		private readonly int[] _lines;
		private int _initialColorIndex;

		private AsyncCommand _lineColorChangedCommand;

		private AsyncCommand _fillColorChangedCommand;

		private List<ListImageItem> _leftArrows;

		private List<ListImageItem> _lineStyleArray;
		
		private List<ListImageItem> _rightArrows;

		private List<ListImageItem> _fillPatterns;
		
		private AsyncCommand _rightArrowItemClickCommand;

		private AsyncCommand _leftArrowItemClickCommand;

		private AsyncCommand _lineStyleItemClickCommand;

		private AsyncCommand _fillPatternItemClickCommand;
		
		private ListImageItem _selectedLeftArrowItem;

		private ListImageItem _selectedLineStyleItem;

		private ListImageItem _selectedRightArrowItem;

		private ListImageItem _selectedFillPatternItem;

		private Command _addOnMultilineTextTitleInputNeededCommand;

		private Command _addOnMultilineTextNotesInputNeededCommand;

		/// <summary>
		/// Working value that every setter and click handler edits. A change reaches the drawing
		/// only when this is assigned back to _drawingController.EditableProperties, which each of
		/// them does after editing.
		/// </summary>
		private ObjectPropertyStruct _editableProperties;

		private string _editEntetyNotesTextEdit;

		private string _editEntetyTitleTextEdit;
		
		private int _selectedLineColorIndex;
		
		private int _selectedFillColorIndex;

		/// <summary>
		/// The controller's state is read first because the setters used below compare against
		/// _editableProperties. The checkbox assignments therefore hit their equality guard and
		/// write nothing back. The title and notes assignments differ from the null backing fields
		/// when the controller returns text, so each calls SetEditableText/SetEditableDescription
		/// and Redraw once.
		/// </summary>
		public EditableObjectPropertiesViewModel()
		{
			_lines = new[] { 0, 1, 3 };
			_drawingController = InstanceResolver.Resolve<IDrawingController>();
			_editableProperties = _drawingController.EditableProperties;
			InitialColorIndex = _editableProperties.LineColorIndex;
			FaceMeChecked = _editableProperties.m_TextRotationLock;
			ClipGeometryChecked = _editableProperties.m_TextNeedClipping;
			FixedSizeChecked = _editableProperties.m_TextZoomLock;
			EditEntetyTitleTextEdit = _drawingController.GetEditableText();
			EditEntetyNotesTextEdit = _drawingController.GetEditableDescription();
			// The colour index fields are set directly, bypassing their setters, so no change
			// notification is raised for them during construction.
			_selectedLineColorIndex = InitialColorIndex;
			_selectedFillColorIndex = _editableProperties.FillColorIndex;
			TitleText = "Properties";
			_leftArrows = new List<ListImageItem>();
			_rightArrows = new List<ListImageItem>();
			_lineStyleArray = new List<ListImageItem>();
			_fillPatterns = new List<ListImageItem>();
			for (var i = 0; i <= 13; i++) {
				var leftArrow = new ListImageItem(i, ImageItemTypes.LeftArrowImageItems);
				_leftArrows.Add(leftArrow);
				// Selects the item matching the stored LeftArrowIndex, or item 0 when the stored
				// value is -1. For example, stored 5 selects the sixth item and stored -1 selects
				// the first, while a value outside 0..13 selects nothing and leaves
				// _selectedLeftArrowItem null. The right-arrow check below works the same way.
				if (i == _editableProperties.LeftArrowIndex || (_editableProperties.LeftArrowIndex == -1 & i == 0)) {
					_selectedLeftArrowItem = leftArrow;
					_selectedLeftArrowItem.Selected = true;
				}

				var rightArrow = new ListImageItem(i, ImageItemTypes.RightArrowImageItems);
				_rightArrows.Add(rightArrow);
				if (i == _editableProperties.RightArrowIndex || (_editableProperties.RightArrowIndex == -1 & i == 0)){
					_selectedRightArrowItem = rightArrow;
					_selectedRightArrowItem.Selected = true;
				}
			}

			for (var i = 0; i < _lines.Count(); i++) {
				var lineStyle = new ListImageItem(_lines[i], ImageItemTypes.LineStyleImageItems);
				_lineStyleArray.Add(lineStyle);
				// Compares against the style value, not the position. LineStyleIndex 3 selects the
				// third item (i == 2) and -1 falls back to the first item, while a value such as 2
				// that is not in _lines leaves nothing selected.
				if (_lines[i] == _editableProperties.LineStyleIndex || (_editableProperties.LineStyleIndex == -1 & i == 0)) {
					_selectedLineStyleItem = lineStyle;
					_selectedLineStyleItem.Selected = true;
				}
			}

			// Six fill patterns, indices 0 to 5, with the same -1 fallback to the first item.
			for (var i = 0; i <= 5; i++) {
				var fillPattern = new ListImageItem(i, ImageItemTypes.FillPatternImageItems);
				_fillPatterns.Add(fillPattern);
				if (i == _editableProperties.FillPatternIndex || (_editableProperties.FillPatternIndex == -1 & i == 0)) {
					_selectedFillPatternItem = fillPattern;
					_selectedFillPatternItem.Selected = true;
				}
			}

			// Tells bindings the four lists are populated; the getters return the same list
			// instances built above.
			RaisePropertyChanged(() => LeftArrows);
			RaisePropertyChanged(() => RightArrows);
			RaisePropertyChanged(() => LineStyleArray);
			RaisePropertyChanged(() => FillPatterns);
		}

		/// <summary>
		/// Each command is created on first access and cached in its field, so later bindings get
		/// the same instance.
		/// </summary>
		public ICommand AddOnMultilineTextTitleInputNeededCommand =>
			_addOnMultilineTextTitleInputNeededCommand ?? (_addOnMultilineTextTitleInputNeededCommand = new Command(AddOnMultilineTextTitleInputNeededCommandExecute));

		public ICommand AddOnMultilineTextNotesInputNeededCommand =>
			_addOnMultilineTextNotesInputNeededCommand ?? (_addOnMultilineTextNotesInputNeededCommand = new Command(AddOnMultilineTextNotesInputNeededCommandExecute));
		
		public ICommand RightArrowItemClickCommand =>
			_rightArrowItemClickCommand ?? (_rightArrowItemClickCommand = new AsyncCommand(RightArrowItemClickCommandExecute));

		public ICommand LeftArrowItemClickCommand =>
			_leftArrowItemClickCommand ?? (_leftArrowItemClickCommand = new AsyncCommand(LeftArrowItemClickCommandExecute));

		public ICommand LineStyleItemClickCommand =>
			_lineStyleItemClickCommand ?? (_lineStyleItemClickCommand = new AsyncCommand(LineStyleItemClickCommandExecute));

		public ICommand FillPatternItemClickCommand =>
			_fillPatternItemClickCommand ?? (_fillPatternItemClickCommand = new AsyncCommand(FillPatternItemClickCommandExecute));
		
		public ICommand LineColorChangedCommand =>
			_lineColorChangedCommand ?? (_lineColorChangedCommand = new AsyncCommand(LineColorChangedCommandExecute));

		public ICommand FillColorChangedCommand =>
			_fillColorChangedCommand ?? (_fillColorChangedCommand = new AsyncCommand(FillColorChangedCommandExecute));
		
		public int SelectedLineColorIndex {
			get { return _selectedLineColorIndex; }
			set {
				if (_selectedLineColorIndex == value) return;
				_selectedLineColorIndex = value;
				RaisePropertyChanged(() => SelectedLineColorIndex);
			}
		}
		
		public int SelectedFillColorIndex {
			get { return _selectedFillColorIndex; }
			set {
				if (_selectedFillColorIndex == value) return;
				_selectedFillColorIndex = value;
				RaisePropertyChanged(() => SelectedFillColorIndex);
			}
		}
		
		public List<ListImageItem> RightArrows =>
			_rightArrows ?? (_rightArrows = new List<ListImageItem>());

		public List<ListImageItem> FillPatterns =>
			_fillPatterns ?? (_fillPatterns = new List<ListImageItem>());

		public List<ListImageItem> LeftArrows =>
			_leftArrows ?? (_leftArrows = new List<ListImageItem>());

		public List<ListImageItem> LineStyleArray =>
			_lineStyleArray ?? (_lineStyleArray = new List<ListImageItem>());

		/// <summary>
		/// Holds the line colour index read from the controller and is refreshed by DataChanged;
		/// nothing in this class writes it back to the controller.
		/// </summary>
		public int InitialColorIndex {
			get { return _initialColorIndex; }
			set {
				if (_initialColorIndex == value) return;
				_initialColorIndex = value;
				RaisePropertyChanged(() => InitialColorIndex);
			}
		}

		/// <summary>
		/// Slider position for fill alpha on a 0–100 scale, inverted because min and max are passed
		/// as 1 and 0. FillAlpha 0.75 reads as (0.75 − 1) / (0 − 1) × 100 = 25, and setting 25
		/// stores 1 − 0.25 = 0.75. The getter truncates, so FillAlpha 0.333 shows as 66. The setter
		/// has no equality guard and raises no notification; DataChanged raises it instead.
		/// </summary>
		public int FillAlphaChanged {
			get { return SetSeekBarValue(1, 0, 100, _editableProperties.FillAlpha); }
			set {
				_editableProperties.FillAlpha = GetSeekBarValue(1, 0, 100, value);
				_drawingController.EditableProperties = _editableProperties;
			}
		}

		/// <summary>
		/// The three text checkboxes write straight into _editableProperties and push it to the
		/// controller, skipping unchanged values. They raise no notification themselves;
		/// DataChanged does that after a refresh.
		/// </summary>
		public bool FaceMeChecked {
			get { return _editableProperties.m_TextRotationLock; }
			set {
				if (_editableProperties.m_TextRotationLock == value) return;
				_editableProperties.m_TextRotationLock = value;
				_drawingController.EditableProperties = _editableProperties;
			}
		}
		
		public bool FixedSizeChecked {
			get { return _editableProperties.m_TextZoomLock; }
			set {
				if (_editableProperties.m_TextZoomLock == value) return;
				_editableProperties.m_TextZoomLock = value;
				_drawingController.EditableProperties = _editableProperties;
			}
		}

		public bool ClipGeometryChecked {
			get { return _editableProperties.m_TextNeedClipping; }
			set {
				if (_editableProperties.m_TextNeedClipping == value) return;
				_editableProperties.m_TextNeedClipping = value;
				_drawingController.EditableProperties = _editableProperties;
			}
		}

		/// <summary>
		/// Unlike the values kept in _editableProperties, the title is pushed with SetEditableText
		/// and the view is redrawn at once. An equal value, such as unchanged text returned from
		/// the input dialog, does nothing.
		/// </summary>
		public string EditEntetyTitleTextEdit {
			get { return _editEntetyTitleTextEdit; }
			set {
				if (_editEntetyTitleTextEdit == value) return;
				_editEntetyTitleTextEdit = value;
				_drawingController.SetEditableText(value);
				_drawingController.Redraw();
				RaisePropertyChanged(() => EditEntetyTitleTextEdit);
			}
		}

		public string EditEntetyNotesTextEdit {
			get { return _editEntetyNotesTextEdit; }
			set {
				if (_editEntetyNotesTextEdit == value) return;
				_editEntetyNotesTextEdit = value;
				_drawingController.SetEditableDescription(value);
				_drawingController.Redraw();
				RaisePropertyChanged(() => EditEntetyNotesTextEdit);
			}
		}
		
		public string MultilineTextInput { get; set; }

		/// <summary>
		/// Maps the integer AppendUnits flag to a checkbox, where only 1 reads as checked.
		/// Convert.ToInt32 writes true as 1 and false as 0, so a stored 2 reads unchecked and
		/// unchecking it writes 0.
		/// </summary>
		public bool AppendUnitsChecked {
			get { return _editableProperties.AppendUnits == 1; }
			set {
				if (_editableProperties.AppendUnits == Convert.ToInt32(value)) return;
				_editableProperties.AppendUnits = Convert.ToInt32(value);
				_drawingController.EditableProperties = _editableProperties;
				RaisePropertyChanged(() => AppendUnitsChecked);
			}
		}

		/// <summary>
		/// Re-syncs the popover after the controller's data changes. Text is refreshed first
		/// through the setters, which call the controller and Redraw only when the text differs.
		/// </summary>
		public override void DataChanged()
		{
			EditEntetyNotesTextEdit = _drawingController.GetEditableDescription();
			EditEntetyTitleTextEdit = _drawingController.GetEditableText();
			// Replaces the working value so the selection passes below and any later setter start
			// from the controller's current properties.
			_editableProperties = _drawingController.EditableProperties;
			InitialColorIndex = _editableProperties.LineColorIndex;
			
			// Each of the four passes marks only the item whose Index equals the stored index and
			// clears all others. Unlike the constructor there is no -1 fallback, so -1 or any
			// unlisted value leaves every item unselected and that _selected… field null. The
			// click handlers check for that null.
			var fillPatternIndex = _editableProperties.FillPatternIndex;
			ListImageItem selected = null;
			foreach (var fillPattern in FillPatterns) {
				if (fillPattern.Index == fillPatternIndex) {
					fillPattern.Selected = true;
					selected = fillPattern;
				}
				else {
					fillPattern.Selected = false;
				}
			}
			_selectedFillPatternItem = selected;
			
			selected = null;
			var leftArrowIndex = _editableProperties.LeftArrowIndex;
			foreach (var leftArrow in LeftArrows) {
				if (leftArrow.Index == leftArrowIndex) {
					leftArrow.Selected = true;
					selected = leftArrow;
				}
				else {
					leftArrow.Selected = false;
				}
			}
			_selectedLeftArrowItem = selected;
			
			selected = null;
			var rightArrowIndex = _editableProperties.RightArrowIndex;
			foreach (var rightArrow in RightArrows) {
				if (rightArrow.Index == rightArrowIndex) {
					rightArrow.Selected = true;
					selected = rightArrow;
				}
				else {
					rightArrow.Selected = false;
				}
			}
			_selectedRightArrowItem = selected;
			
			selected = null;
			var lineStyleIndex = _editableProperties.LineStyleIndex;
			foreach (var lineStyle in LineStyleArray) {
				if (lineStyle.Index == lineStyleIndex) {
					lineStyle.Selected = true;
					selected = lineStyle;
				}
				else {
					lineStyle.Selected = false;
				}
			}
			_selectedLineStyleItem = selected;

			// The colour indices go through their setters here so bound colour pickers are
			// notified, unlike in the constructor.
			SelectedFillColorIndex = _editableProperties.FillColorIndex;
			SelectedLineColorIndex = _editableProperties.LineColorIndex;
			// These properties have no notifying setters, so their values from the refreshed
			// _editableProperties are announced explicitly.
			RaisePropertyChanged(() => FillAlphaChanged);
			RaisePropertyChanged(() => FaceMeChecked);
			RaisePropertyChanged(() => FixedSizeChecked);
			RaisePropertyChanged(() => ClipGeometryChecked);
		}

		/// <summary>
		/// Maps a slider position in 0..maxSeekBarValue linearly onto min..max. With min 1, max 0
		/// and 100 steps, 50 gives (0 − 1) × 0.5 + 1 = 0.5.
		/// </summary>
		private static float GetSeekBarValue(float min, float max, int maxSeekBarValue, int value)
		{
			return ((max - min) * ((float) value / maxSeekBarValue)) + min;
		}

		/// <summary>
		/// Inverse of GetSeekBarValue, truncated toward zero by the int cast. With min 1, max 0 and
		/// 100 steps, 0.25 gives (0.25 − 1) / (0 − 1) × 100 = 75.
		/// </summary>
		private static int SetSeekBarValue(float min, float max, int maxSeeBarValue, float value)
		{
			var temp = (int) (((value - min) / (max - min)) * maxSeeBarValue);
			return temp;
		}

		/// <summary>
		/// The four item-click handlers share one pattern. Each ignores anything that is not a
		/// ListImageItem and clears the previous selection if there is one. It then marks the
		/// clicked item and stores its Index (for line styles, the value from _lines) before
		/// pushing the properties to the controller.
		/// </summary>
		private void LeftArrowItemClickCommandExecute(object[] obj)
		{
			var imageItem = obj[0] as ListImageItem;
			if (imageItem == null) return;
			if (_selectedLeftArrowItem != null)
				_selectedLeftArrowItem.Selected = false;
			imageItem.Selected = true;
			_selectedLeftArrowItem = imageItem;
			_editableProperties.LeftArrowIndex = imageItem.Index;
			_drawingController.EditableProperties = _editableProperties;
		}

		private void LineStyleItemClickCommandExecute(object[] obj)
		{
			var imageItem = obj[0] as ListImageItem;
			if (imageItem == null) return;
			if (_selectedLineStyleItem != null)
				_selectedLineStyleItem.Selected = false;
			imageItem.Selected = true;
			_selectedLineStyleItem = imageItem;
			_editableProperties.LineStyleIndex = imageItem.Index;
			_drawingController.EditableProperties = _editableProperties;
		}

		private void RightArrowItemClickCommandExecute(object[] obj)
		{
			var imageItem = obj[0] as ListImageItem;
			if (imageItem == null) return;
			if (_selectedRightArrowItem != null)
				_selectedRightArrowItem.Selected = false;
			imageItem.Selected = true;
			_selectedRightArrowItem = imageItem;
			_editableProperties.RightArrowIndex = imageItem.Index;
			_drawingController.EditableProperties = _editableProperties;
		}

		private void FillPatternItemClickCommandExecute(object[] obj)
		{
			var imageItem = obj[0] as ListImageItem;
			if (imageItem == null) return;
			if (_selectedFillPatternItem != null)
				_selectedFillPatternItem.Selected = false;
			imageItem.Selected = true;
			_selectedFillPatternItem = imageItem;
			_editableProperties.FillPatternIndex = imageItem.Index;
			_drawingController.EditableProperties = _editableProperties;
		}

		/// <summary>
		/// Null, empty or non-ObjectColor arguments are ignored.
		/// </summary>
		private void LineColorChangedCommandExecute(object[] obj)
		{
			if (obj == null || obj.Any() == false) return;
			var color = obj[0] as ObjectColor;
			if (color == null)
				return;
			_editableProperties.LineColorIndex = color.InitialColorIndex;
			_editableProperties.LineColorR = color.R;
			_editableProperties.LineColorG = color.G;
			_editableProperties.LineColorB = color.B;
			// The text colour is set to the same index and RGB as the line colour, so picking a
			// line colour also changes the text colour fields.
			_editableProperties.TextColorIndex = color.InitialColorIndex;
			_editableProperties.TextColorR = color.R;
			_editableProperties.TextColorG = color.G;
			_editableProperties.TextColorB = color.B;
			_drawingController.EditableProperties = _editableProperties;
		}

		private void FillColorChangedCommandExecute(object[] obj)
		{
			if (obj == null || obj.Any() == false) return;
			var color = obj[0] as ObjectColor;
			if (color == null)
				return;
			_editableProperties.FillColorIndex = color.InitialColorIndex;
			_editableProperties.FillColorR = color.R;
			_editableProperties.FillColorG = color.G;
			_editableProperties.FillColorB = color.B;
			_drawingController.EditableProperties = _editableProperties;
		}

		/// <summary>
		/// Callback for the input dialog. Cancel (resultBtn false) keeps the current title;
		/// otherwise the title setter pushes the text and redraws.
		/// </summary>
		private void AddEditableTextTitle(bool resultBtn, string editableText)
		{
			if (resultBtn == false) return;
			EditEntetyTitleTextEdit = editableText;
		}

		/// <summary>
		/// Opens the input dialog pre-filled with the current title, and AddEditableTextTitle
		/// receives the result. The notes command below does the same for the description.
		/// </summary>
		private void AddOnMultilineTextTitleInputNeededCommandExecute(object[] obj)
		{
			var currentText = EditEntetyTitleTextEdit;
			Mvx.Resolve<IUserInteraction>().Input(null, AddEditableTextTitle, null, "Text", "OK", "Cancel", currentText);
			// This call sits in the command itself, not in the callback, so it runs whether the
			// user picks OK or Cancel.
			_drawingController.SelectedEntityFinishEditing(true);
		}
		
		private void AddEditableTextNotes(bool resultBtn, string editableText)
		{
			if (resultBtn == false) return;
			EditEntetyNotesTextEdit = editableText;
		}
		
		private void AddOnMultilineTextNotesInputNeededCommandExecute(object[] obj)
		{
			var currentText = EditEntetyNotesTextEdit;
			Mvx.Resolve<IUserInteraction>().Input(null, AddEditableTextNotes, null,"Text", "OK", "Cancel",currentText);
			_drawingController.SelectedEntityFinishEditing(true);
		}
	}
}
