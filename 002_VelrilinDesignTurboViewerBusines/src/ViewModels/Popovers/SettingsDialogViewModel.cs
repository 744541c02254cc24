/*
 * Presents app settings as bindable values. Each warning and navigation flag is read from the
 * drawing controller, or from the settings manager for MissingWarning. Each setter writes the new
 * value straight back to that same store before raising change notification. The photo and video
 * quality lists get fixed Low, Medium and High entries and have no link to any store.
 */
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.Collections;
namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
    public class SettingsDialogViewModel : ViewModelBase
    {
        private readonly IDrawingController _drawingController;
        private ISettingsManager _settingsManager;
        private ObservableCollection<ListItemBaseModel> _photoQualities;
        private ObservableCollection<ListItemBaseModel> _videoQualities;
        private bool _navigationAuto2D3D;
        private bool _navigationFreeTransform;
        private bool _deleteWarning;
        private bool _lowMemoryWarning;
        private bool _webConvertingWarning;
        private bool _missingWarning;

        public SettingsDialogViewModel()
        {
            // Resolved once through the inherited InstanceResolver; every flag except
            // MissingWarning reads from and writes to this controller.
            _drawingController = this.InstanceResolver.Resolve<IDrawingController>();
            // Seeding goes through the setters, whose backing fields start false. A stored false
            // hits the early return and writes nothing, while a stored true is written back
            // unchanged to the store.
            NavigationAuto2D3D = _drawingController.NavigationAuto2D3D;
            NavigationFreeTransform = _drawingController.NavigationFreeTransform;
            TitleText = "Settings";

            // The quality entries carry text only; nothing here marks a selected entry or saves a
            // choice.
            PhotoQualities.Add(new ListItemBaseModel {Text = "Low"});
            PhotoQualities.Add(new ListItemBaseModel {Text = "Medium"});
            PhotoQualities.Add(new ListItemBaseModel {Text = "High"});

            VideoQualities.Add(new ListItemBaseModel {Text = "Low"});
            VideoQualities.Add(new ListItemBaseModel {Text = "Medium"});
            VideoQualities.Add(new ListItemBaseModel {Text = "High"});
            DeleteWarning = _drawingController.DeleteWarning;
            LowMemoryWarning = _drawingController.LowMemoryWarning;
            WebConvertingWarning = _drawingController.WebConvertingWarning;
            MissingWarning = SettingsManager.MissingWarning;
        }

        public ISettingsManager SettingsManager
        {
            // Resolved from Mvx on first use, which happens during construction when
            // MissingWarning is seeded.
            get { return _settingsManager ?? (_settingsManager = Mvx.Resolve<ISettingsManager>()); }
        }

        public bool MissingWarning
        {
            get { return _missingWarning; }
            set
            {
                // Equal values return early, so a binding that echoes a value back causes no store
                // write and no notification.
                if (_missingWarning == value)
                    return;

                _missingWarning = value;
                SettingsManager.MissingWarning = value;
                RaisePropertyChanged(()=>MissingWarning);
            }
        }

        public bool DeleteWarning
        {
            get { return _deleteWarning; }
            set
            {
                if (_deleteWarning == value)
                    return;

                _deleteWarning = value;
                _drawingController.DeleteWarning = value;
                RaisePropertyChanged(() => DeleteWarning);
            }
        }

        public bool LowMemoryWarning
        {
            get { return _lowMemoryWarning; }
            set
            {
                if (_lowMemoryWarning == value)
                    return;

                _lowMemoryWarning = value;
                _drawingController.LowMemoryWarning = value;
                RaisePropertyChanged(() => LowMemoryWarning);
            }
        }

        public bool WebConvertingWarning
        {
            get { return _webConvertingWarning; }
            set
            {
                if (_webConvertingWarning == value)
                    return;

                _webConvertingWarning = value;
                _drawingController.WebConvertingWarning = value;
                RaisePropertyChanged(() => WebConvertingWarning);
            }
        }

        public bool NavigationFreeTransform
        {
            get { return _navigationFreeTransform; }
            set
            {
                if (_navigationFreeTransform == value)
                    return;

                // Here the controller is updated before the field, the reverse of the other
                // setters, so if the controller write throws, the field keeps its old value.
                _drawingController.NavigationFreeTransform = value;
                _navigationFreeTransform = value;

                RaisePropertyChanged(() => NavigationFreeTransform);
            }
        }

        public bool NavigationAuto2D3D
        {
            get { return _navigationAuto2D3D; }
            set
            {
                if (_navigationAuto2D3D == value)
                    return;

                _navigationAuto2D3D = value;
                _drawingController.NavigationAuto2D3D = value;
                RaisePropertyChanged(() => NavigationAuto2D3D);
            }
        }

        public ObservableCollection<ListItemBaseModel> PhotoQualities
        {
            // Created on first access; the constructor's Add calls are that first access.
            get { return _photoQualities ?? (_photoQualities = new ObservableCollection<ListItemBaseModel>()); }
        }

        public ObservableCollection<ListItemBaseModel> VideoQualities
        {
            get { return _videoQualities ?? (_videoQualities = new ObservableCollection<ListItemBaseModel>()); }
        }
    }
}
