/*
 * Persists app settings in Android's default shared preferences. LoadSettings reads drawing
 * defaults under "DefaultEditableProperties.*" keys, falling back field by field to _defaultProps,
 * and pushes them into the drawing controller resolved at construction. SaveSettings writes the
 * controller's current editable properties back under the same keys. Purchase flags are stored as
 * booleans keyed by product id, which FeatureSet reads and writes. Every accessor re-fetches the
 * preferences object before use, so the cached field only holds the latest instance.
 */
using System;
using Android.Content;
using Android.Preferences;
using static Velrilin.Design.TurboViewer.Core.ApplicationBase;
using Velrilin.Design.TurboViewer.Core.SettingsManager;
using Velrilin.Design.TurboViewer.Framework;
using Velrilin.Design.TurboViewer.Framework.IoC;
using Velrilin.Design.TurboViewer.InAppPurchase;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid.Platform;

namespace Velrilin.Design.TurboViewer.SettingsManager
{
    public class SettingsManager : ISettingsManager
    {
        private readonly Context _applicationContext;
        /// <summary>
        /// Reassigned at the start of each accessor and never read before that, so it carries no
        /// state between calls.
        /// </summary>
        private ISharedPreferences _mySetttings;

        /// <summary>
        /// Fallback values used by LoadSettings when a key has never been saved. TextColorIndex is
        /// not set in this initializer, so its fallback is whatever default the type leaves.
        /// </summary>
        private ObjectPropertyStruct _defaultProps = 
            new ObjectPropertyStruct
            {
                LineColorIndex = 1,
                LineColorR = 255,
                LineColorG = 0,
                LineColorB = 0,
                LeftArrowIndex = 1,
                RightArrowIndex = 1,
                LineStyleIndex = 0,
                FillColorIndex = 18,
                FillColorR = 79,
                FillColorG = 0,
                FillColorB = 0,
                FillPatternIndex = 0,
                FillAlpha = (float)1.0,
                UnitsNameIndex = 0,
                AUnits = 0,
                LUnits = 2,
                Precision = 2,
                UnitMode = 0,
                ZeroSuppressionFlags = 0,
                AppendUnits = 1,
                DirClock = true,
                scaleZoom = 1,
                ArchDd = 0.28559933,
                m_dbSelector = 0,
                m_StyleObjectIndex = 0,
                TextSizeIndex = 0,
                ClosedLoop = false,
                Is2D = false,
                HatchRAngl = 0,
                m_TextNeedClipping = true,
                m_TextZoomLock = false,
                m_TextRotationLock = false,
                m_StartPointIndex = 0,
                HashCode = 0,
                m_Thickness = 0,
                TextColorR = 255,
                TextColorG = 0,
                TextColorB = 0
            };

        /// <summary>
        /// DrawingController is resolved once here, so it must be registered with InstanceResolver
        /// before this object is built. ShowSetupContactManager starts true and is not persisted.
        /// </summary>
        public SettingsManager(Context applicationContext)
        {
            _applicationContext = applicationContext;
            ShowSetupContactManager = true;

            DrawingController = InstanceResolver.Resolve<IDrawingController>();
        }

        public bool MissingWarning { get; set; }

        public bool ShowSetupContactManager { get; set; }

        /// <summary>
        /// Reads "1.15" when no value has been saved; the setter writes through with a synchronous
        /// Commit.
        /// </summary>
        public string BannerVersion
        {
            get
            {
                _mySetttings = PreferenceManager.GetDefaultSharedPreferences(_applicationContext);
                return _mySetttings.GetString("BannerVersion", "1.15");
            }

            set
            {
                _mySetttings = PreferenceManager.GetDefaultSharedPreferences(_applicationContext);
                var editor = _mySetttings.Edit();
                editor.PutString("BannerVersion", value);
                editor.Commit();
            }
        }


        /// <summary>
        /// Resolves the top activity on every access rather than caching it.
        /// </summary>
        protected Android.App.Activity CurrentActivity { get { return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; } }

        protected IDrawingController DrawingController { get; set; }

        /// <summary>
        /// Each missing key falls back to the matching _defaultProps field. Colour components are
        /// stored as int and cast to byte in an unchecked context, so a stored 300 would read back
        /// as 44.
        /// </summary>
        public void LoadSettings()
        {
            _mySetttings = PreferenceManager.GetDefaultSharedPreferences(_applicationContext);

            var editableprop = new ObjectPropertyStruct();
            editableprop.LineColorIndex = _mySetttings.GetInt("DefaultEditableProperties.LineColorIndex", _defaultProps.LineColorIndex);
            editableprop.LineColorR = (byte) _mySetttings.GetInt("DefaultEditableProperties.LineColorR", _defaultProps.LineColorR);
            editableprop.LineColorG = (byte) _mySetttings.GetInt("DefaultEditableProperties.LineColorG", _defaultProps.LineColorG);
            editableprop.LineColorB = (byte) _mySetttings.GetInt("DefaultEditableProperties.LineColorB", _defaultProps.LineColorB);

            editableprop.LeftArrowIndex = _mySetttings.GetInt("DefaultEditableProperties.LeftArrowIndex", _defaultProps.LeftArrowIndex);
            editableprop.RightArrowIndex = _mySetttings.GetInt("DefaultEditableProperties.RightArrowIndex", _defaultProps.RightArrowIndex);
            editableprop.LineStyleIndex = _mySetttings.GetInt("DefaultEditableProperties.LineStyleIndex", _defaultProps.LineStyleIndex);
            editableprop.FillColorIndex = _mySetttings.GetInt("DefaultEditableProperties.FillColorIndex", _defaultProps.FillColorIndex);

            editableprop.FillColorR = (byte) _mySetttings.GetInt("DefaultEditableProperties.FillColorR", _defaultProps.FillColorR);
            editableprop.FillColorG = (byte) _mySetttings.GetInt("DefaultEditableProperties.FillColorG", _defaultProps.FillColorG);
            editableprop.FillColorB = (byte) _mySetttings.GetInt("DefaultEditableProperties.FillColorB", _defaultProps.FillColorB);

            editableprop.FillPatternIndex = _mySetttings.GetInt("DefaultEditableProperties.FillPatternIndex", _defaultProps.FillPatternIndex);
            editableprop.FillAlpha = _mySetttings.GetFloat("DefaultEditableProperties.FillAlpha", _defaultProps.FillAlpha);
            editableprop.UnitsNameIndex = _mySetttings.GetInt("DefaultEditableProperties.UnitsNameIndex", _defaultProps.UnitsNameIndex);
            editableprop.AUnits = _mySetttings.GetInt("DefaultEditableProperties.AUnits", _defaultProps.AUnits);
            editableprop.LUnits = _mySetttings.GetInt("DefaultEditableProperties.LUnits", _defaultProps.LUnits);
            editableprop.Precision = _mySetttings.GetInt("DefaultEditableProperties.Precision", _defaultProps.Precision);
            editableprop.UnitMode = _mySetttings.GetInt("DefaultEditableProperties.UnitMode", _defaultProps.UnitMode);
            editableprop.AppendUnits = _mySetttings.GetInt("DefaultEditableProperties.AppendUnits", _defaultProps.AppendUnits);

            editableprop.TextColorR = (byte) _mySetttings.GetInt("DefaultEditableProperties.TextColorR", _defaultProps.TextColorR);
            editableprop.TextColorG = (byte) _mySetttings.GetInt("DefaultEditableProperties.TextColorG", _defaultProps.TextColorG);
            editableprop.TextColorB = (byte) _mySetttings.GetInt("DefaultEditableProperties.TextColorB", _defaultProps.TextColorB);
            editableprop.TextColorIndex = (byte) _mySetttings.GetInt("DefaultEditableProperties.TextColorIndex", _defaultProps.TextColorIndex);

            DrawingController.EditableDefaultProperties = editableprop;

            // Materials default to on, but an edition without material support forces them off
            // whatever was stored. Only the controller sees the forced value; the stored
            // preference changes on the next SaveSettings.
            var usematerial = _mySetttings.GetBoolean("UseMaterials", true);
            if (!AppEdition.IsMaterialAllowed)
            {
                usematerial = false;
            }

            DrawingController.UseMaterials = usematerial;

            // Defaults to true when never saved.
            MissingWarning = _mySetttings.GetBoolean("MissingWarning", true);
            
        }

        /// <summary>
        /// Writes from the controller's EditableProperties. All puts share one editor, and the
        /// single Commit applies them together.
        /// </summary>
        public void SaveSettings()
        {
            _mySetttings = PreferenceManager.GetDefaultSharedPreferences(_applicationContext);
            var editor = _mySetttings.Edit();
            var editableprop = DrawingController.EditableProperties;

            editor.PutInt("DefaultEditableProperties.LineColorIndex", editableprop.LineColorIndex);
            // Byte colour components widen to int here; LoadSettings casts them back to byte.
            editor.PutInt("DefaultEditableProperties.LineColorR", editableprop.LineColorR);
            editor.PutInt("DefaultEditableProperties.LineColorG", editableprop.LineColorG);
            editor.PutInt("DefaultEditableProperties.LineColorB", editableprop.LineColorB);

            editor.PutInt("DefaultEditableProperties.LeftArrowIndex", editableprop.LeftArrowIndex);
            editor.PutInt("DefaultEditableProperties.RightArrowIndex", editableprop.RightArrowIndex);
            editor.PutInt("DefaultEditableProperties.LineStyleIndex", editableprop.LineStyleIndex);
            editor.PutInt("DefaultEditableProperties.FillColorIndex", editableprop.FillColorIndex);

            editor.PutInt("DefaultEditableProperties.FillColorR", editableprop.FillColorR);
            editor.PutInt("DefaultEditableProperties.FillColorG", editableprop.FillColorG);
            editor.PutInt("DefaultEditableProperties.FillColorB", editableprop.FillColorB);

            editor.PutInt("DefaultEditableProperties.FillPatternIndex", editableprop.FillPatternIndex);
            editor.PutFloat("DefaultEditableProperties.FillAlpha", editableprop.FillAlpha);
            editor.PutInt("DefaultEditableProperties.UnitsNameIndex", editableprop.UnitsNameIndex);
            editor.PutInt("DefaultEditableProperties.AUnits", editableprop.AUnits);
            editor.PutInt("DefaultEditableProperties.LUnits", editableprop.LUnits);
            editor.PutInt("DefaultEditableProperties.Precision", editableprop.Precision);
            editor.PutInt("DefaultEditableProperties.UnitMode", editableprop.UnitMode);
            editor.PutInt("DefaultEditableProperties.AppendUnits", editableprop.AppendUnits);

            editor.PutInt("DefaultEditableProperties.TextColorIndex", editableprop.TextColorIndex);
            editor.PutInt("DefaultEditableProperties.TextColorR", editableprop.TextColorR);
            editor.PutInt("DefaultEditableProperties.TextColorG", editableprop.TextColorG);
            editor.PutInt("DefaultEditableProperties.TextColorB", editableprop.TextColorB);

            editor.PutBoolean("UseMaterials", DrawingController.UseMaterials);

            editor.PutBoolean("MissingWarning", MissingWarning);

            editor.Commit();

        }

        /// <summary>
        /// An id that was never stored reads as false. Ids share one key space with the settings
        /// keys above.
        /// </summary>
        public bool HasPurchased(string productid)
        {
            _mySetttings = PreferenceManager.GetDefaultSharedPreferences(_applicationContext);
            return _mySetttings.GetBoolean(productid, false);
        }

        /// <summary>
        /// Stores true under the id and always returns true.
        /// </summary>
        public bool Purchase(string productid)
        {
            _mySetttings = PreferenceManager.GetDefaultSharedPreferences(_applicationContext);
            var editor = _mySetttings.Edit();

            editor.PutBoolean(productid, true);
            editor.Commit();
            return true;
        }
    }
}
