/*
 * Keeps a markup scene's settings and entities, and moves them to and from the native scene
 * context through the drawing controller's MarkupController. GetDataFromCore empties the entity
 * list, reads the scene settings, then walks the native editable objects into entities.
 * ProcessVersionConvert upgrades entities and settings loaded from older format versions.
 * PostMarkupDataToCore writes the settings back, creates one native object per entity and hands
 * their regeneration to the main thread. Both directions recompute ReadOnly from the number of
 * Hypermark entities through AppEdition.IsGeoMarksReadOnly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CSLib.Net.Annotations;

namespace Velrilin.Design.TurboViewer.Framework
{
    public class CMarkupScene
    {
        #region Attributes

        /// <summary>
        /// Current format version. New scenes take it, IsSupportedVersion compares its major part,
        /// and ProcessVersionConvert returns early for exactly this string.
        /// </summary>
        private const string _version = "7.0";
        /// <summary>
        /// Read-only and exposed without a setter, so Clear and loading reuse this one instance and
        /// any handlers attached to it stay attached.
        /// </summary>
        private readonly ObservableCollection<CMarkupEntity> _entities = new ObservableCollection<CMarkupEntity>();
        #endregion
        #region Constructors

        public CMarkupScene()
        {
            Name = "Model";
            Version = _version;
            MeasurementSystem = MeasurementValue.English;
            Units = UnitsValue.Undefined;
            DimensionScale = 0.0;
        }
        #endregion
        #region Properties

        [NotNull]
        public ObservableCollection<CMarkupEntity> Entities
        {
            get { return _entities; }
        }

        [NotNull]
        public string Name { get; set; }

        [NotNull]
        public string Version { get; set; }

        [CanBeNull]
        public float[] CalibrationMatrix { get; set; }

        [CanBeNull]
        public float[] GPSCalibrationMatrix { get; set; }

        [CanBeNull]
        public double[] GPSFirstPosition { get; set; }

        public bool IsMatrixInitialized { get; set; }
        public bool IsGPSMatrixInitialized { get; set; }

        public MeasurementValue MeasurementSystem { get; set; }

        public UnitsValue Units { get; set; }

        public bool ReadOnly { get; set; }

        public double DimensionScale { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Only the major part counts: "7.3" and "6" pass, "8.0" fails, and null or empty passes. A
        /// major part that does not parse leaves 0, so it also passes.
        /// </summary>
        public static bool IsSupportedVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return true;
            }
            string[] versionParts = version.Split('.');
            string[] supportedVersionParts = _version.Split('.');
            int major;
            int.TryParse(versionParts[0], out major);
            int supportedMajor;
            int.TryParse(supportedVersionParts[0], out supportedMajor);
            return major <= supportedMajor;
        }

        public void Clear()
        {
            _entities.Clear();
        }

        public void GetDataFromCore([NotNull]DrawingControllerBase drawingcontroller, IntPtr activeSceneContext)
        {
            // Clearing first makes repeated loads replace the entities rather than append to them.
            Clear();

            drawingcontroller.EditableDefaultProperties = drawingcontroller.MarkupController.GetMarkUpSceneDefaultEditableProperties(activeSceneContext);
            Name = drawingcontroller.MarkupController.GetMarkUpSceneName(activeSceneContext);

            CalibrationMatrix = drawingcontroller.MarkupController.GetMarkupSceneCalibrationMatrix(activeSceneContext);
            GPSCalibrationMatrix = drawingcontroller.MarkupController.GetMarkupSceneGPSCalibrationMatrix(activeSceneContext);
            GPSFirstPosition = drawingcontroller.MarkupController.GetMarkupSceneGPSFirstPosition(activeSceneContext);
            IsMatrixInitialized = drawingcontroller.MarkupController.GetMarkupSceneIsMatrixInitialized( activeSceneContext );
            IsGPSMatrixInitialized = drawingcontroller.MarkupController.GetMarkupSceneIsGPSMatrixInitialized( activeSceneContext );

            MeasurementSystem = drawingcontroller.MarkupController.GetMarkupSceneMeasurementSystem(activeSceneContext);
            Units = drawingcontroller.MarkupController.GetMarkupSceneUnits(activeSceneContext);
            DimensionScale = drawingcontroller.MarkupController.GetMarkupSceneScaleDimIn2DPDF( activeSceneContext );
            // This value stands only when the method returns early for lack of editable objects;
            // after the loop it is recomputed.
            ReadOnly = drawingcontroller.MarkupController.IsMarkupSceneReadOnly( activeSceneContext );

            // The native count bounds the walk, and a zero handle from GetNextEditableObject ends
            // it sooner. The walk starts from IntPtr.Zero to get the first object.
            int editableObjectCount = NativeMethods.GetEditableObjectsCount(activeSceneContext);
            if (editableObjectCount < 1)
            {
                return;
            }

            IntPtr editableObject = drawingcontroller.MarkupController.GetNextEditableObject(activeSceneContext, IntPtr.Zero, false);

            if (editableObject.Equals(IntPtr.Zero))
            {
                return;
            }

            for (int i = 0; i < editableObjectCount; i++)
            {
                if (editableObject == IntPtr.Zero)
                {
                    break;
                }
                CMarkupEntity entity = drawingcontroller.MarkupController.GetMarkupEntity( editableObject );
                // Objects the controller cannot turn into an entity are skipped, so Entities may
                // hold fewer items than the native count.
                if (entity != null)
                {
                    _entities.Add(entity);
                }
                IntPtr next = drawingcontroller.MarkupController.GetNextEditableObject(activeSceneContext, editableObject, false);
                editableObject = next;
            }
            // The scene is read-only if the native scene says so, or if the edition rule rejects
            // the number of Hypermark entities.
            ReadOnly = drawingcontroller.MarkupController.IsMarkupSceneReadOnly( activeSceneContext ) || AppEdition.IsGeoMarksReadOnly( Entities.Count( e => e.Type == CommandID.Hypermark ) );
        }

        public void PostMarkupDataToCore( [NotNull]DrawingControllerBase drawingController, IntPtr activeSceneContext )
        {
            // Without a context, nothing is written and ReadOnly keeps its value.
            if (activeSceneContext == IntPtr.Zero)
            {
                return;
            }
            var entitiesList = new List<IntPtr>();
            drawingController.MarkupController.SetMarkUpSceneDefaultEditableProperties( activeSceneContext, drawingController.EditableDefaultProperties );

            // The calibration matrices are written only when all three arrays exist, and they
            // carry units and measurement system with them. Otherwise only measurement system and
            // units are written.
            if ( CalibrationMatrix != null && GPSCalibrationMatrix != null && GPSFirstPosition != null )
            {
                drawingController.MarkupController.SetMarkupSceneCalibrationMatrices( activeSceneContext, CalibrationMatrix, GPSCalibrationMatrix, GPSFirstPosition, Units, MeasurementSystem );
                drawingController.MarkupController.SetMarkupSceneIsMatrixInitialized( activeSceneContext, IsMatrixInitialized );
                // The GPS matrix is marked initialized only when the controller reuses GPS
                // matrices and the scene had it initialized; otherwise false is written.
                bool shouldSetGPSMatrixInitialized = ( drawingController.ReuseGpsMatrix && IsGPSMatrixInitialized );
                drawingController.MarkupController.SetMarkupSceneIsGPSMatrixInitialized( activeSceneContext, shouldSetGPSMatrixInitialized );
            }
            else
            {
                drawingController.MarkupController.SetMarkupSceneMeasurementSystem( activeSceneContext, MeasurementSystem );
                drawingController.MarkupController.SetMarkupSceneUnits( activeSceneContext, Units );
            }

            drawingController.MarkupController.setMarkupSceneScaleDimIn2DPDF(activeSceneContext, DimensionScale);

            int geoMarkCount = 0;
            foreach ( CMarkupEntity entity in _entities )
            {
                // The native object is created with its point and resource counts up front; the
                // points and resources themselves are set one by one below.
                var properties = new MarkupObjectStruct
                {
                    BasePointsCount = entity.BasePoints3D.Count,
                    AttachedResourcesCount = entity.AttachedResources.Count,
                    Properties = entity.Properties,
                    Type = entity.Type
                };

                // Every Hypermark is counted for the read-only rule, including one whose native
                // object later fails. An empty Text is filled in on the entity itself, so the
                // caller's entity changes too; for example, ID 12 gives "GeoMark 12".
                if ( entity.Type == CommandID.Hypermark )
                {
                    ++geoMarkCount;
                    if ( string.IsNullOrEmpty( entity.Text ) )
                    {
                        entity.Text = "GeoMark " + entity.ID;
                    }
                }

                IntPtr editableObject = drawingController.MarkupController.AddEditableObject( activeSceneContext, properties );
                int entityId = drawingController.MarkupController.GetEditableObjectId( editableObject );
                // A zero handle means creation failed. That entity then gets no points, resources
                // or text, and is left out of regeneration.
                if ( !editableObject.Equals(IntPtr.Zero) )
                {
                    int count = 0;
                    // Points go in list order with indexes 0 to Count-1, matching the
                    // BasePointsCount given at creation.
                    foreach ( BasePoint3D basePoint in entity.BasePoints3D )
                    {
                        drawingController.MarkupController.SetEditableObjectBasePoint( editableObject, count, basePoint );
                        count++;
                    }

                    drawingController.MarkupController.SetEditableObjectGuid( editableObject, entity.Guid );

                    if ( entity.Punchlist != null )
                    {
                        drawingController.MarkupController.EditableSetPunchList( editableObject, entity.Punchlist, false );
                    }

                    foreach ( CMarkupAttachedResource attachedResource in entity.AttachedResources )
                    {
                        drawingController.MarkupController.EditableObjectAddAttachedResource( editableObject, attachedResource );
                        // Texture resources are also queued for loading, keyed by the native
                        // object id, with their Path joined onto the loaded file's markup data
                        // folder. This needs a loaded file that has a data path.
                        if (attachedResource.Type == CMarkupAttachedResourceType.Texture && drawingController.LoadedFile != null && drawingController.LoadedFile.MarkupDataPath != null)
                        {
                            string path = System.IO.Path.Combine(drawingController.LoadedFile.MarkupDataPath, attachedResource.Path);
                            drawingController.AddEntityTextureToLoadList(entityId, path);
                        }
                    }

                    drawingController.MarkupController.SetEditableObjectMatrix( editableObject, entity.Matrix );
                    drawingController.MarkupController.SetEditableObjectAttachedViewMatrix( editableObject, entity.AttachedViewMatrix );

                    drawingController.MarkupController.SetEditableObjectText( editableObject, entity.Text, false );
                    drawingController.MarkupController.SetEditableObjectDescription( editableObject, entity.Description, false );
                    
                    entitiesList.Add( editableObject );
                }
            }
            
            // This replaces any earlier ReadOnly value, including the one read from the core, with
            // the edition rule alone.
            ReadOnly = AppEdition.IsGeoMarksReadOnly( geoMarkCount );
            drawingController.MarkupController.SetMarkupSceneReadOnly( activeSceneContext, ReadOnly );
            
            // Regeneration of every created object is handed to the main thread as one batch,
            // after all objects are set up.
            drawingController.InvokeInMainThread( () =>
            {
                foreach ( IntPtr editableObject in entitiesList )
                {
                    drawingController.MarkupController.EditableObjectRegen( editableObject );
                }
            } );
        }

        public void ProcessVersionConvert([NotNull]DrawingControllerBase drawingController, string version)
        {
            // The steps below are cumulative: each applies to every version whose major part is
            // below its bound. So "1.5" gets all three, "6.1" gets only the last and "7.1" gets
            // none. A major part that does not parse counts as 0 and gets all three.
            if (version == _version)
            {
                return;
            }
            string[] versionParts = version.Split('.');
            int major;
            int.TryParse(versionParts[0], out major);
            if (major < 2)
            {
                foreach (var entity in _entities)
                {
                    if (entity.Type == CommandID.Line)
                    {
                        ObjectPropertyStruct properties = entity.Properties;
                        properties.LeftArrowIndex = 0;
                        properties.RightArrowIndex = 0;
                        entity.Properties = properties;
                    }
                    entity.BasePoints3D.Clear();
                    foreach (var basePoint in entity.BasePoints)
                    {
                        var point = new BasePoint3D() { X = basePoint.X, Y = basePoint.Y, Z = basePoint.Z, Flags = 0 };
                        entity.BasePoints3D.Add(point);
                    }
                }
            }
            if ( major < 6 )
            {
                foreach ( var entity in _entities )
                {
                    // For every entity, text colour components and colour index are copied from
                    // the line colour.
                    ObjectPropertyStruct properies = entity.Properties;
                    properies.TextColorR = properies.LineColorR;
                    properies.TextColorG = properies.LineColorG;
                    properies.TextColorB = properies.LineColorB;
                    properies.TextColorIndex = properies.LineColorIndex;
                    entity.Properties = properies;
                }
            }

            if ( major < 7 )
            {
                // Scenes older than major version 7 get the same 0.0 scale a new scene starts
                // with.
                DimensionScale = 0.0;
            }
        }
        #endregion
    }
}
