using System;
using System.Linq;
using System.Windows.Input;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Commands;

namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
	/// <summary>
	/// Backs the visual-styles popover. Each mode command sets the pressed and enabled flags for
	/// the whole panel, and the check and slider properties read and write the drawing controller
	/// directly.
	/// </summary>
	public class RenderViewModel : ViewModelBase
	{
		private readonly IDrawingController _drawingController;
		private AsyncCommand _wireFrameCommand;
		private AsyncCommand _hiddenLineCommand;
		private AsyncCommand _xrayCommand;
		private AsyncCommand _shadedCommand;
		private AsyncCommand _shadedWithEdgesCommand;
		private Core.Commands.Command _setBackGroundCommand;

		private bool _wireFrameButtonPressed;
		private bool _hiddenLineButtonPressed;
		private bool _xrayButtonPressed;
		private bool _shadedButtonPressed;
		private bool _shadedWithEdgesButtonPressed;

		private bool _renderingQualityEnabled;
		private bool _defaultLightsEnabled;
		private bool _materialsEnabled;
		private bool _alphaFrameFactorEnabled;
		private bool _litingEnabled;
		private bool _isXrayAvailable;
		private bool _isShadedWithEdgesAvailable;
		private bool _alphaXrayFactorEnabled;
		private bool _isMaterialAvailable;

		/// <summary>
		/// Initializes a new instance of the <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> class.
		/// </summary>
		public RenderViewModel()
		{
			_drawingController = InstanceResolver.Resolve<IDrawingController>();

			TitleText = "Visual Styles";
			ICommand currentMode = null;
			switch (_drawingController.RenderMode)
			{
				case RenderMode.Wireframe:
					currentMode = WireFrameCommand;
					break;
				case RenderMode.HiddenLine:
					currentMode = HiddenLineCommand;
					break;
				case RenderMode.XRay:
					currentMode = XRayCommand;
					break;
				case RenderMode.Shaded:
					currentMode = ShadedCommand;
					break;
				case RenderMode.ShadedWithEdges:
					currentMode = ShadedWithEdgesCommand;
					break;
			}

			// Running the command for the mode already active in the controller makes the buttons
			// and enabled flags match it when the panel opens. If the mode matches no case,
			// currentMode stays null, nothing runs and every flag keeps its default of false.
			var command = currentMode as CommandBase;
			command?.DoExecute();

			// These are set after the mode command has run, so availability is applied on top of
			// whatever state that command produced.
			IsXrayAvailable = AppEdition.IsXrayAllowed;
			IsShadedWithEdgesAvailable = AppEdition.IsEdgesAllowed;
			IsMaterialAvailable = AppEdition.IsMaterialAllowed;
		}

		/// <summary>
		/// Gets or sets the is material available.
		/// </summary>
		/// <value>The is material available.</value>
		public bool IsMaterialAvailable
		{
			get { return _isMaterialAvailable; }
			set
			{
				if (_isMaterialAvailable)
					return;
				_isMaterialAvailable = value;
				RaisePropertyChanged(() => IsMaterialAvailable);
			}
		}

		/// <summary>
		/// Gets the wire frame command.
		/// </summary>
		public ICommand WireFrameCommand =>
			_wireFrameCommand ?? (_wireFrameCommand = new AsyncCommand(command =>
			{
				WireFrameButtonPressed = true;
				HiddenLineButtonPressed = false;
				XRayButtonButtonPressed = false;
				ShadedButtonPressed = false;
				ShadedWithEdgesButtonPressed = false;
				RenderingQualityEnabled = false;
				DefaultLightsEnabled = false;
				MaterialsEnabled = false;
				// ShadedWithEdgesButtonPressed was cleared a few lines up, so this always assigns
				// false.
				AlphaFrameFactorEnabled = ShadedWithEdgesButtonPressed;
				LightingSliderEnabled = false;
				RenderingQualityChecked = _drawingController.IsQualityRenderEnabled;

				// The flags above are set first and then only the render mode change is marshalled
				// to the main thread.
				InvokeOnMainThread(() => _drawingController.RenderMode = RenderMode.Wireframe);
			}));

		/// <summary>
		/// Gets the hidden line command.
		/// </summary>
		public ICommand HiddenLineCommand => _hiddenLineCommand ?? (_hiddenLineCommand = new AsyncCommand(command =>
		{
			WireFrameButtonPressed = false;
			HiddenLineButtonPressed = true;
			XRayButtonButtonPressed = false;
			ShadedButtonPressed = false;
			ShadedWithEdgesButtonPressed = false;
			RenderingQualityEnabled = true;
			DefaultLightsEnabled = false;
			MaterialsEnabled = false;
			AlphaFrameFactorEnabled = ShadedWithEdgesButtonPressed;
			LightingSliderEnabled = false;
			RenderingQualityChecked = _drawingController.IsQualityRenderEnabled;

			InvokeOnMainThread(() => _drawingController.RenderMode = RenderMode.HiddenLine);
		}));

		/// <summary>
		/// Gets the XRay command.
		/// </summary>
		public ICommand XRayCommand => _xrayCommand ?? (_xrayCommand = new AsyncCommand(command =>
		{
			WireFrameButtonPressed = false;
			HiddenLineButtonPressed = false;
			XRayButtonButtonPressed = true;
			ShadedButtonPressed = false;
			ShadedWithEdgesButtonPressed = false;
			RenderingQualityEnabled = true;
			DefaultLightsEnabled = false;
			MaterialsEnabled = false;
			AlphaFrameFactorEnabled = ShadedWithEdgesButtonPressed;
			LightingSliderEnabled = false;
			RenderingQualityChecked = _drawingController.IsQualityRenderEnabled;

			InvokeOnMainThread(() => _drawingController.RenderMode = RenderMode.XRay);
		}));

		/// <summary>
		/// Gets the shaded command.
		/// </summary>
		public ICommand ShadedCommand => _shadedCommand ?? (_shadedCommand = new AsyncCommand(command =>
		{
			WireFrameButtonPressed = false;
			HiddenLineButtonPressed = false;
			XRayButtonButtonPressed = false;
			ShadedButtonPressed = true;
			ShadedWithEdgesButtonPressed = false;
			RenderingQualityEnabled = true;
			DefaultLightsEnabled = true;
			MaterialsEnabled = true;
			AlphaFrameFactorEnabled = false;
			LightingSliderEnabled = true;
			RenderingQualityChecked = _drawingController.IsQualityRenderEnabled;

			InvokeOnMainThread(() => _drawingController.RenderMode = RenderMode.Shaded);
		}));

		/// <summary>
		/// Gets the shaded with edges command.
		/// </summary>
		public ICommand ShadedWithEdgesCommand => _shadedWithEdgesCommand ?? (_shadedWithEdgesCommand = new AsyncCommand(command =>
		{
			WireFrameButtonPressed = false;
			HiddenLineButtonPressed = false;
			XRayButtonButtonPressed = false;
			ShadedButtonPressed = false;
			ShadedWithEdgesButtonPressed = true;
			RenderingQualityEnabled = true;
			DefaultLightsEnabled = true;
			MaterialsEnabled = true;
			AlphaFrameFactorEnabled = true;
			LightingSliderEnabled = true;
			RenderingQualityChecked = _drawingController.IsQualityRenderEnabled;

			InvokeOnMainThread(() => _drawingController.RenderMode = RenderMode.ShadedWithEdges);

		}));

		/// <summary>
		/// Gets the set back ground command.
		/// </summary>
		public ICommand SetBackGroundCommand => _setBackGroundCommand ?? (_setBackGroundCommand = new Core.Commands.Command(obj =>
		{
			// A null or empty argument list is ignored. Only the first element is used, through
			// its ToString text.
			if (obj == null || !obj.Any())
				return;
			var backGround = obj[0].ToString();
			DrawingBackgroundColor color;
			// Names that don't match a DrawingBackgroundColor member are ignored. Enum.TryParse
			// also accepts numeric text, which can yield a value the enum doesn't define.
			if (Enum.TryParse(backGround, out color))
			{
				_drawingController.SetBackgroundColor(color);
			}
		}));

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> wire frame button pressed.
		/// </summary>
		/// <value><c>true</c> if wire frame button pressed; otherwise, <c>false</c>.</value>
		public bool WireFrameButtonPressed
		{
			get { return _wireFrameButtonPressed; }
			set
			{
				// Like the other setters here, assigning the current value returns without raising
				// a change notification.
				if (_wireFrameButtonPressed == value)
					return;
				_wireFrameButtonPressed = value;
				RaisePropertyChanged(() => WireFrameButtonPressed);
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> hidden line button pressed.
		/// </summary>
		/// <value><c>true</c> if hidden line button pressed; otherwise, <c>false</c>.</value>
		public bool HiddenLineButtonPressed
		{
			get { return _hiddenLineButtonPressed; }
			set
			{
				if (_hiddenLineButtonPressed == value)
					return;
				_hiddenLineButtonPressed = value;
				RaisePropertyChanged(() => HiddenLineButtonPressed);
			}
		}

		/// <summary>
		/// Gets or sets the x ray button pressed.
		/// </summary>
		/// <value>The x ray button pressed.</value>
		public bool XRayButtonButtonPressed
		{
			get { return _xrayButtonPressed; }
			set
			{
				if (_xrayButtonPressed == value)
					return;
				_xrayButtonPressed = value;
				RaisePropertyChanged(() => XRayButtonButtonPressed);
				// The x-ray transparency slider follows the x-ray button. It changes only when the
				// pressed state really changes, because of the equality guard above.
				AlphaXrayFactorEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> shaded button pressed.
		/// </summary>
		/// <value><c>true</c> if shaded button pressed; otherwise, <c>false</c>.</value>
		public bool ShadedButtonPressed
		{
			get { return _shadedButtonPressed; }
			set
			{
				if (_shadedButtonPressed == value)
					return;
				_shadedButtonPressed = value;
				RaisePropertyChanged(() => ShadedButtonPressed);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> shadded with edges button pressed.
		/// </summary>
		/// <value><c>true</c> if shadded with edges button pressed; otherwise, <c>false</c>.</value>
		public bool ShadedWithEdgesButtonPressed
		{
			get { return _shadedWithEdgesButtonPressed; }
			set
			{
				if (_shadedWithEdgesButtonPressed == value)
					return;
				_shadedWithEdgesButtonPressed = value;
				RaisePropertyChanged(() => ShadedWithEdgesButtonPressed);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> rendering quality enabled.
		/// </summary>
		/// <value><c>true</c> if rendering quality enabled; otherwise, <c>false</c>.</value>
		public bool RenderingQualityEnabled
		{
			get { return _renderingQualityEnabled; }
			set
			{
				if (_renderingQualityEnabled == value)
					return;
				_renderingQualityEnabled = value;
				RaisePropertyChanged(() => RenderingQualityEnabled);
			}
		}

		/// <summary>
		/// Gets or sets the scene default lights enabled.
		/// </summary>
		/// <value>The scene default lights enabled.</value>
		public bool DefaultLightsEnabled
		{
			get { return _defaultLightsEnabled; }
			set
			{
				if (_defaultLightsEnabled == value)
					return;
				_defaultLightsEnabled = value;
				RaisePropertyChanged(() => DefaultLightsEnabled);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> materials enabled.
		/// </summary>
		/// <value><c>true</c> if materials enabled; otherwise, <c>false</c>.</value>
		public bool MaterialsEnabled
		{
			get { return _materialsEnabled; }
			set
			{
				if (_materialsEnabled == value)
					return;
				_materialsEnabled = value;
				RaisePropertyChanged(() => MaterialsEnabled);
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> alpha frame factor enabled.
		/// </summary>
		/// <value><c>true</c> if alpha frame factor enabled; otherwise, <c>false</c>.</value>
		public bool AlphaFrameFactorEnabled
		{
			get { return _alphaFrameFactorEnabled; }
			set
			{
				if (_alphaFrameFactorEnabled == value)
					return;
				_alphaFrameFactorEnabled = value;
				RaisePropertyChanged(() => AlphaFrameFactorEnabled);
			}
		}

		/// <summary>
		/// Gets or sets the scene lighting slider enabled.
		/// </summary>
		/// <value>The scene lighting slider enabled.</value>
		public bool LightingSliderEnabled
		{
			get { return _litingEnabled; }
			set
			{
				if (_litingEnabled == value)
					return;
				_litingEnabled = value;
				RaisePropertyChanged(() => LightingSliderEnabled);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> gray scale checked.
		/// </summary>
		/// <value><c>true</c> if gray scale checked; otherwise, <c>false</c>.</value>
		public bool GrayScaleChecked
		{
			// Reads and writes the controller directly. The view model keeps no copy, so the check
			// reflects the controller's current state.
			get { return _drawingController.IsGrayscaleEnabled; }
			set
			{
				if (_drawingController.IsGrayscaleEnabled == value)
					return;
				_drawingController.IsGrayscaleEnabled = value;
				// Turning grayscale on enables the frame alpha slider unless plain shaded is
				// pressed. Turning it off always disables that slider. The controller is written
				// before the notification, so bound views read the new value.
				AlphaFrameFactorEnabled = value && !ShadedButtonPressed;
				RaisePropertyChanged(() => GrayScaleChecked);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> default lights checked.
		/// </summary>
		/// <value><c>true</c> if default lights checked; otherwise, <c>false</c>.</value>
		public bool DefaultLightsChecked
		{
			get { return _drawingController.UseStandardLights; }
			set
			{
				if (_drawingController.UseStandardLights == value)
					return;
				_drawingController.UseStandardLights = value;
				RaisePropertyChanged(() => DefaultLightsChecked);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> rendering quality checked.
		/// </summary>
		/// <value><c>true</c> if rendering quality checked; otherwise, <c>false</c>.</value>
		public bool RenderingQualityChecked
		{
			get { return _drawingController.IsQualityRenderEnabled; }
			set
			{
				if (_drawingController.IsQualityRenderEnabled == value)
					return;
				_drawingController.IsQualityRenderEnabled = value;
				RaisePropertyChanged(() => RenderingQualityChecked);
			}
		}

		/// <summary>
		/// Gets or sets the lightness changed.
		/// </summary>
		/// <value>The lightness changed.</value>
		public int LightnessChanged
		{
			// Maps lightness 0.5 to 1.5 onto seek bar positions 0 to 100. Position 50 gives 1.0,
			// and lightness 1.0 gives 50.
			get { return SetSeekBarValue(0.5f, 1.5f, 100, _drawingController.Lightness); }
			// The setter raises no change notification.
			set { _drawingController.Lightness = GetSeekBarValue(0.5f, 1.5f, 100, value); }
		}

		/// <summary>
		/// Gets or sets the alpha frame factor changed.
		/// </summary>
		/// <value>The alpha frame factor changed.</value>
		public int AlphaFrameFactorChanged
		{
			// Maps alpha 0 to 1 onto positions 0 to 100. Position 25 gives 0.25.
			get { return SetSeekBarValue(0f, 1f, 100, _drawingController.AlphaFrameFactor); }
			set { _drawingController.AlphaFrameFactor = GetSeekBarValue(0f, 1f, 100, value); }
		}

		/// <summary>
		/// Gets or sets the alpha Xray Changed.
		/// </summary>
		/// <value>The alpha Xray changed.</value>
		public int AlphaXrayFactorChanged
		{
			// Same 0 to 1 mapping as the frame factor, applied to the body alpha used by x-ray.
			get { return SetSeekBarValue(0f, 1f, 100, _drawingController.AlphaBodyFactor); }
			set { _drawingController.AlphaBodyFactor = GetSeekBarValue(0f, 1f, 100, value); }
		}

		/// <summary>
		/// Gets or sets the is Xray available.
		/// </summary>
		/// <value>the is Xray available.</value>
		public bool IsXrayAvailable
		{
			get { return _isXrayAvailable; }
			set
			{
				if (_isXrayAvailable == value)
					return;
				_isXrayAvailable = value;
				RaisePropertyChanged(() => IsXrayAvailable);
			}
		}

		/// <summary>
		/// Gets or sets the is shaded with edges available.
		/// </summary>
		/// <value>the is shaded with edges available.</value>
		public bool IsShadedWithEdgesAvailable
		{
			get { return _isShadedWithEdgesAvailable; }
			set
			{
				if (_isShadedWithEdgesAvailable == value)
					return;
				_isShadedWithEdgesAvailable = value;
				RaisePropertyChanged(() => IsShadedWithEdgesAvailable);
			}
		}

		/// <summary>
		/// Gets or sets the alpha xray factor enabled.
		/// </summary>
		/// <value>the alpha xray factor enabled.</value>
		public bool AlphaXrayFactorEnabled
		{
			get { return _alphaXrayFactorEnabled; }
			set
			{
				if (_alphaXrayFactorEnabled == value)
					return;
				_alphaXrayFactorEnabled = value;
				RaisePropertyChanged(() => AlphaXrayFactorEnabled);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Velrilin.Design.TurboViewer.Business.ViewModels.Popovers.RenderViewModel"/> materials checked.
		/// </summary>
		/// <value><c>true</c> if materials checked; otherwise, <c>false</c>.</value>
		public bool MaterialsChecked
		{
			// Raises no change notification, so bound views aren't told when the value changes.
			get { return _drawingController.UseMaterials; }
			set { _drawingController.UseMaterials = value; }
		}

		/// <summary>
		/// Gets the seek bar value.
		/// </summary>
		/// <returns>The seek bar value.</returns>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		/// <param name="maxSeekBarValue">Max seek bar value.</param>
		/// <param name="value">Value.</param>
		private static float GetSeekBarValue(float min, float max, int maxSeekBarValue, int value)
		{
			// Linear map from a position in 0 to maxSeekBarValue onto min to max. For example, min
			// 0.5, max 1.5, bar max 100 and position 75 give 1.25. Positions outside the bar range
			// are not clamped.
			return (max - min) * ((float)value / maxSeekBarValue) + min;
		}

		/// <summary>
		/// Converts a value to its seek bar position.
		/// </summary>
		/// <returns>The seek bar position.</returns>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		/// <param name="maxSeeBarValue">Max see bar value.</param>
		/// <param name="value">Value.</param>
		private static int SetSeekBarValue(float min, float max, int maxSeeBarValue, float value)
		{
			// Inverse of GetSeekBarValue. The cast truncates toward zero instead of rounding, so a
			// value that is slightly under an exact step lands one position lower. For example,
			// alpha 0.999 gives 99. Values outside min to max give positions outside the bar
			// range.
			return (int)((value - min) / (max - min) * maxSeeBarValue);
		}
	}
}
