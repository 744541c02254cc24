/*
 * Backs a views popover that drives a drawing controller resolved at construction. It mirrors the
 * controller's perspective flag and lens length into bindable properties. It fills one list with
 * the controller's named views and another with a fixed set of lens presets. Its commands set
 * standard view directions, select a named view, or apply a preset lens. The property setters
 * write through to the controller, while the view handlers read the perspective flag back from it
 * afterwards, because changing the view can change that flag and the preset command's can-execute
 * state depends on it.
 */
namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using Core.Commands;
    using Core.MVVM;
    using Framework;
    using Framework.IoC;
    using Models;

    public class ViewsDialogViewModel : PopoverViewModel<ViewItem>
    {
        /***************************************************************************
         * Class constructor(s).
         * 
         ***************************************************************************/
        #region Constructors
        public ViewsDialogViewModel()
        {
            // Every other member uses this controller, so it has to be resolved before anything
            // else in the constructor.
            _drawingController = InstanceResolver.Resolve<IDrawingController>();

            // The field is set directly so that the setter does not write the value back to the
            // controller or refresh commands during construction. The notification that follows
            // lets bindings pick up the starting state.
            _isPerspectiveEnabled = _drawingController.IsPerspectiveRenderingEnabled;
            RaisePropertyChanged(()=>IsPerspectiveRenderingEnabled);

            // This bypasses the LensLength setter, which would push the same value back to the
            // controller.
            _lensLength = _drawingController.LensLength;
            
            // Setup the view sets with the drawing controller's available
            // lists
            int index = 0;
            // Each item's Index is its position in the controller's Views sequence, so the third
            // name gets 2. OnViewItemClickCommandExecute passes that Index to SelectView, so the
            // order must match the controller's.
            foreach (string name in _drawingController.Views)
            {
                ViewItem item = new ViewItem();
                item.Text = name;
                item.Index = index++;
                Views.Add(item);
            }

            // Keys are the lens lengths that the presets apply, and Add throws if a key is
            // repeated. Each item's Index follows the dictionary's enumeration order.
            var preset = new System.Collections.Generic.Dictionary<double, string>();
            preset.Add(28.0, "28mm Landscape");
            preset.Add(35.0, "35mm Architecture");
            preset.Add(48.0, "48mm Portrait");
            preset.Add(50.0, "50mm Object");
            preset.Add(75.0, "75mm Macro");

            
            // Setup the perspective presets
            index = 0;
            foreach (var name in preset)
            {
                ViewItem item = new ViewItem();
                item.Text = name.Value;
                item.Index = index++;
                // Value carries the lens length that PerspectiveItemClickCommandExecute applies,
                // so picking "35mm Architecture" sets the lens to 35.
                item.Value = name.Key;
                Perspectives.Add(item);
            }

            // only needs to be set once
            TitleText = "Views";
        }
        #endregion

        #region Public Properties
        public Command BackIsoButtonClickCommand
        {
            get { return _backIsoButtonClickCommand ?? (_backIsoButtonClickCommand = new Command(BackIsoButtonClickCommandExecute)); }
        }

        public Command BottomIsoButtonClickCommand
        {
            get { return _bottomIsoButtonClickCommand ?? (_bottomIsoButtonClickCommand = new Command(BottomIsoButtonClickCommandExecute)); }
        }

        public Command FrontIsoButtonClickCommand
        {
            get { return _frontIsoButtonClickCommand ?? (_frontIsoButtonClickCommand = new Command(FrontIsoButtonClickCommandExecute)); }
        }

        public Boolean IsPerspectiveRenderingEnabled
        {
            get { return _isPerspectiveEnabled; }
            set
            {
                // Returning early on an unchanged value avoids writing to the controller and
                // raising redundant notifications.
                if (value == _isPerspectiveEnabled) return;
                _isPerspectiveEnabled = value;
                _drawingController.IsPerspectiveRenderingEnabled = value;
                RaisePropertyChanged(()=>IsPerspectiveRenderingEnabled);
                // Both item commands are refreshed because PerspectiveItemClickCommandCanExecute
                // reads this flag.
                ViewItemClickCommand.NotifyCanExecuteChanged ();         
                PerspectiveItemClickCommand.NotifyCanExecuteChanged ();
            }
        }

        public Command LeftIsoButtonClickCommand
        {
            get { return _leftIsoButtonClickCommand ?? (_leftIsoButtonClickCommand = new Command(LeftIsoButtonClickCommandExecute)); }
        }

        public Double LensLength
        {
            get { return _lensLength; }
            set
            {
                // Doubles are compared exactly, so only a bit-identical value counts as unchanged.
                if (_lensLength == value) return;

                _lensLength = value;
                RaisePropertyChanged(() => LensLength);
                _drawingController.LensLength = value;
            }
        }

        public String LensLengthText
        {
            // Invariant culture keeps the decimal point a dot whatever the UI culture is, so 35.5
            // shows as "35.5".
            get { return _lensLength.ToString(CultureInfo.InvariantCulture); }
            set
            {
				var currentText = _lensLength.ToString(CultureInfo.InvariantCulture);
                // Text equal to the current formatting is skipped. "35.0" when the lens is 35
                // passes this check and parses to 35. The LensLength setter then sees no change,
                // but LensLengthText is still raised, so the box re-renders as "35".
                if (value == currentText) return;

                double lensLength;

                // NumberStyles.Any also accepts thousands separators, currency symbols, exponents
                // and parentheses. Text that cannot be parsed is dropped silently and the old
                // value stays.
                if (!Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out lensLength))   
                    return;

                LensLength = lensLength;
                RaisePropertyChanged(() => LensLengthText);
            }
        }

        public Command NeIsoButtonClickCommand
        {
            get { return _neIsoButtonClickCommand ?? (_neIsoButtonClickCommand = new Command(NeIsoButtonClickCommandExecute)); }
        }

        public Command NvIsoButtonClickCommand
        {
            // This command runs NwIsoButtonClickCommandExecute.
            get { return _nvIsoButtonClickCommand ?? (_nvIsoButtonClickCommand = new Command(NwIsoButtonClickCommandExecute)); }
        }

        public Command PerspectiveItemClickCommand
        {
            // The can-execute predicate is only re-evaluated when NotifyCanExecuteChanged is
            // called on this command.
            get { return _perspectiveItemClickCommand ?? (_perspectiveItemClickCommand = new Command(PerspectiveItemClickCommandExecute, PerspectiveItemClickCommandCanExecute)); }
        }

        public ObservableCollection<ViewItem> Perspectives
        {
            // Created on first access; the constructor's Add calls trigger that.
            get { return _perspectives ?? (_perspectives = new ObservableCollection<ViewItem>()); }
        }

        public Command RightIsoButtonClickCommand
        {
            get { return _rightIsoButtonClickCommand ?? (_rightIsoButtonClickCommand = new Command(RightIsoButtonClickCommandExecute)); }
        }

        public Command SeIsoButtonClickCommand
        {
            get { return _seIsoButtonClickCommand ?? (_seIsoButtonClickCommand = new Command(SeIsoButtonClickCommandExecute)); }
        }

        public Command SvIsoButtonClickCommand
        {
            // This command runs SwIsoButtonClickCommandExecute.
            get { return _svIsoButtonClickCommand ?? (_svIsoButtonClickCommand = new Command(SwIsoButtonClickCommandExecute)); }
        }

        public Command TopIsoButtonClickCommand
        {
            get { return _topIsoButtonClickCommand ?? (_topIsoButtonClickCommand = new Command(TopIsoButtonClickCommandExecute)); }
        }

        public DelegateCommandAsync ViewItemClickCommand
        {
            // Unlike the other commands, this one receives a single object rather than an array
            // and has no can-execute predicate.
            get { return _viewItemClickCommand ?? (_viewItemClickCommand = new DelegateCommandAsync (OnViewItemClickCommandExecute)); }
        }

        public ObservableCollection<ViewItem> Views
        {
            get { return _views ?? (_views = new ObservableCollection<ViewItem>()); }
        }
        #endregion

        #region Public Methods

        private void BackIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.Back);
        }

        private void BottomIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.Bottom);
        }

        private void FrontIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.Front);
        }

        private void LeftIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.Left);
        }

        private void NeIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.IsometricNE);
        }

        private void NwIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.IsometricNW);
        }

        private void OnViewItemClickCommandExecute(object obj)
        {
            // Null or non-ViewItem parameters are ignored.
            if (obj == null)
                return;

            ViewItem stdView = obj as ViewItem;
            if (stdView == null)
                return;

            // Selecting a view can change the controller's perspective state, so the flag is read
            // back. It is stored in the field to avoid writing it back through the setter.
            _drawingController.SelectView(stdView.Index);
            _isPerspectiveEnabled = _drawingController.IsPerspectiveRenderingEnabled;

            RaisePropertyChanged(() => IsPerspectiveRenderingEnabled);
            PerspectiveItemClickCommand.NotifyCanExecuteChanged ();
        }

        private Boolean PerspectiveItemClickCommandCanExecute(object obj)
        {
            return IsPerspectiveRenderingEnabled;
        }

        private void PerspectiveItemClickCommandExecute(object[] obj)
        {
            // An empty argument array is ignored; only the first element is used.
            if (!obj.Any()) return;

            var item = obj[0] as ViewItem;
            if (item == null) return;
            // This goes through LensLengthText, so presets take the same parse and notify path as
            // typed input. The value 28.0 formats as "28", which sets LensLength to 28 and raises
            // LensLengthText.
            LensLengthText = item.Value.ToString (CultureInfo.InvariantCulture);
        }

        private void RightIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.Right);
        }

        private void SeIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.IsometricSE);
        }

        private void SetViewDirection(StandardView standardView)
        {
            // Outside a 3D space only Top is applied; every other direction returns without any
            // change.
            if (!_drawingController.IsCurrentSpace3D && standardView != StandardView.Top)
                return;
            
            _drawingController.SetStandardView (standardView);
            // Setting a standard view can change perspective state, so the cached flag is
            // refreshed from the controller.
            _isPerspectiveEnabled = _drawingController.IsPerspectiveRenderingEnabled;

            RaisePropertyChanged(() => IsPerspectiveRenderingEnabled);
        }
        
        private void SwIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.IsometricSW);
        }


        private void TopIsoButtonClickCommandExecute(object[] obj)
        {
            SetViewDirection(StandardView.Top);
        }
        #endregion

        private readonly IDrawingController _drawingController;
        /// <summary>
        /// The command fields stay null until their property is first read, and then hold that
        /// single instance.
        /// </summary>
        private Command _backIsoButtonClickCommand;
        private Command _bottomIsoButtonClickCommand;
        private Command _frontIsoButtonClickCommand;
        private Command _leftIsoButtonClickCommand;
        private Double _lensLength;
        private Command _neIsoButtonClickCommand;
        private Command _nvIsoButtonClickCommand;
        private Command _perspectiveItemClickCommand;
        private ObservableCollection<ViewItem> _perspectives;
        private Command _rightIsoButtonClickCommand;
        private Command _seIsoButtonClickCommand;
        private Command _svIsoButtonClickCommand;
        private Command _topIsoButtonClickCommand;
        private DelegateCommandAsync _viewItemClickCommand;
        private ObservableCollection<ViewItem> _views;
        /// <summary>
        /// Cached copy of the controller's perspective flag, kept in step by the setter and the
        /// view handlers.
        /// </summary>
        private Boolean _isPerspectiveEnabled;
    }
}
