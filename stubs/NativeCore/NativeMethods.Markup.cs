// Stand-in for the native CAD core's markup side behind NativeMethods: tools and their status
// callback, selection and editing of the selected ("editable") object, undo and redo of the
// objects made, deleted and edited through them, markup scenes (one attached to each drawing
// scene) and their objects with everything the managed side stores on them. The markup XML is
// written and read by managed code (CMarkupScene through IFile.SaveMarkup/LoadMarkup); the core only
// holds the data between. Scene export writes a DXF text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Velrilin.Design.TurboViewer.Framework
{
    public static partial class NativeMethods
    {
        /// <summary>
        /// How near (in pixels) a touch must come to an object's points to hit it.
        /// </summary>
        private const float HitTolerance = 20;

        private static CoreMarkupScene ActiveScene
        {
            get
            {
                CoreMarkupScene scene;
                return Document.ActiveScenes.TryGetValue(Document.SceneIndex, out scene) ? scene : null;
            }
        }

        private static CoreMarkupObject Selected
        {
            get { return FindObject(_core.Selected); }
        }

        #region Tools, selection, editing, undo

        public static void ViewAPI_SetToolStatusChangedCallback(Action<int> callback)
        {
            _core.ToolStatusChanged = callback;
        }

        /// <summary>
        /// A tool from the drawing, markup, measuring, hypermark or map calibration groups inserts
        /// markup objects of its own type; the status becomes TsInsertBegin, or TsUndefined for any
        /// other tool (-1 is none). toolData is not used by these tools.
        /// </summary>
        public static void SetActiveTool(int id, IntPtr toolData)
        {
            if (id == _core.ActiveTool)
            {
                return;
            }
            _core.ActiveTool = id;
            _core.PendingInsert = null;
            SetStatus(IsCreationTool(id) ? ToolStatus.TsInsertBegin : ToolStatus.TsUndefined);
        }

        public static int GetActiveTool()
        {
            return _core.ActiveTool;
        }

        /// <summary>
        /// The tool that stays active after each object it inserts; any other tool ends with its
        /// object.
        /// </summary>
        public static void SetLoopTool(int id)
        {
            _core.LoopTool = id;
        }

        public static int GetLoopTool()
        {
            return _core.LoopTool;
        }

        public static int GetToolStatus()
        {
            return _core.ToolStatus;
        }

        public static bool IsInsertMode()
        {
            return IsCreationTool(_core.ActiveTool);
        }

        public static bool IsEditMode()
        {
            return Selected != null;
        }

        /// <summary>
        /// The number of points the object being inserted has received so far.
        /// </summary>
        public static int GetGetPromptID()
        {
            return _core.PendingInsert == null ? 0 : _core.PendingInsert.Points.Count;
        }

        /// <summary>
        /// Selects the topmost object of the active scene whose points' screen box, widened by the
        /// hit tolerance, holds the point (status TsEditBegin); a miss clears the selection. The hit
        /// tests use no flags.
        /// </summary>
        public static bool SelectEntity(float screenX, float screenY, int flags)
        {
            var hit = HitObject(screenX, screenY);
            _core.Selected = hit == null ? IntPtr.Zero : hit.Handle;
            if (hit != null)
            {
                SetStatus(ToolStatus.TsEditBegin);
            }
            return hit != null;
        }

        public static bool UnselectEntity(int flags)
        {
            bool wasSelected = Selected != null;
            _core.Selected = IntPtr.Zero;
            return wasSelected;
        }

        public static bool SelectLastEntity()
        {
            var scene = ActiveScene;
            var last = scene == null ? null : scene.Objects.LastOrDefault();
            _core.Selected = last == null ? IntPtr.Zero : last.Handle;
            return last != null;
        }

        /// <summary>
        /// The selected object's type as a CommandID, -1 when nothing is selected.
        /// </summary>
        public static int SelectedEntityType()
        {
            var selected = Selected;
            return selected == null ? (int)CommandID.None : (int)selected.Type;
        }

        public static int HitEntityType(float screenX, float screenY, int flags)
        {
            var hit = HitObject(screenX, screenY);
            return hit == null ? (int)CommandID.None : (int)hit.Type;
        }

        public static bool HitFocusRect(float screenX, float screenY)
        {
            var selected = Selected;
            return selected != null && Hits(selected, screenX, screenY);
        }

        public static bool SelectedEntityFinishEditing(bool reselect)
        {
            if (Selected == null)
            {
                return false;
            }
            if (!reselect)
            {
                _core.Selected = IntPtr.Zero;
            }
            SetStatus(ToolStatus.TsEditEnd);
            return true;
        }

        public static void SelectedEntityDelete()
        {
            var selected = Selected;
            if (selected == null || selected.Scene.ReadOnly)
            {
                return;
            }
            int index = selected.Scene.Objects.IndexOf(selected);
            Remove(selected);
            Record(() => Insert(selected, index), () => Remove(selected));
            _core.Selected = IntPtr.Zero;
            SetStatus(ToolStatus.TsEditDelete);
        }

        public static int GetEditablePointsCount()
        {
            var selected = Selected;
            return selected == null ? 0 : selected.Points.Count;
        }

        public static bool GetEditablePoint(int index, out float screenX, out float screenY, out int flags)
        {
            var selected = Selected;
            screenX = screenY = 0;
            flags = 0;
            if (selected == null || index < 0 || index >= selected.Points.Count)
            {
                return false;
            }
            var screen = ToScreen(selected.Points[index]);
            screenX = (float)screen[0];
            screenY = (float)screen[1];
            flags = selected.Points[index].Flags;
            return true;
        }

        /// <summary>
        /// Moves the selected object's point to the drawing point under the screen point, at the
        /// point's own depth.
        /// </summary>
        public static bool SetEditablePoint(int index, float screenX, float screenY, int flags)
        {
            var selected = Selected;
            BasePoint3D point;
            if (selected == null || index < 0 || index >= selected.Points.Count || !FromScreen(screenX, screenY, selected.Points[index].Z, out point))
            {
                return false;
            }
            point.Flags = flags;
            return EditSelected(o => o.Points[index] = point);
        }

        public static bool SetEditableText(string str)
        {
            return EditSelected(o =>
            {
                o.Text = str;
                o.Regenerate();
            });
        }

        public static string GetEditableText()
        {
            var selected = Selected;
            return selected == null ? null : selected.Text;
        }

        public static bool SetEditableDescription(string str)
        {
            return EditSelected(o => o.Description = str);
        }

        public static string GetEditableDescription()
        {
            var selected = Selected;
            return selected == null ? null : selected.Description;
        }

        /// <summary>
        /// The description that objects inserted from now on get.
        /// </summary>
        public static bool SetAutoDescription(string str)
        {
            _core.AutoDescription = str;
            return true;
        }

        /// <summary>
        /// With an object selected, its properties; otherwise the defaults of the active scene (or of
        /// the core when no scene is active) that new objects take.
        /// </summary>
        public static bool SetEditableProperties(ObjectPropertyStruct props)
        {
            var scene = ActiveScene;
            if (Selected != null)
            {
                return EditSelected(o => o.Properties = props);
            }
            if (scene != null)
            {
                scene.Defaults = props;
            }
            else
            {
                _core.DefaultProperties = props;
            }
            return true;
        }

        public static ObjectPropertyStruct GetEditableProperties()
        {
            var selected = Selected;
            var scene = ActiveScene;
            return selected != null ? selected.Properties : scene != null ? scene.Defaults : _core.DefaultProperties;
        }

        public static bool EditableAddAttachedResource(string resourceData)
        {
            return EditSelected(o => o.Resources.Add(resourceData));
        }

        public static string EditableGetAttachedResource(int index)
        {
            var selected = Selected;
            return selected == null ? null : selected.Resources.ElementAtOrDefault(index);
        }

        public static int GetEditableAttachedResourcesCount()
        {
            var selected = Selected;
            return selected == null ? 0 : selected.Resources.Count;
        }

        public static void Undo()
        {
            if (_core.UndoSteps.Count > 0)
            {
                var step = _core.UndoSteps.Pop();
                step[0]();
                _core.RedoSteps.Push(step);
            }
        }

        public static void Redo()
        {
            if (_core.RedoSteps.Count > 0)
            {
                var step = _core.RedoSteps.Pop();
                step[1]();
                _core.UndoSteps.Push(step);
            }
        }

        public static int GetMarkupTextScale()
        {
            return _core.MarkupTextScale;
        }

        public static void SetMarkupTextScale(int val)
        {
            _core.MarkupTextScale = val;
        }

        public static bool IsMarkupVisible()
        {
            return _core.MarkupVisible;
        }

        public static void SetMarkupVisible(bool visible)
        {
            _core.MarkupVisible = visible;
        }

        private static bool IsCreationTool(int id)
        {
            int group = id / 100;
            bool inGroup = group == 1 || group == 2 || group == 3 || group == 6 || id == (int)CommandID.CalibrationMapScaleAndRotate || id == (int)CommandID.CalibrationMap2Points;
            return inGroup && id % 100 != 0 && id != (int)CommandID.Pointer && id != (int)CommandID.Units && id != (int)CommandID.GeoChanger;
        }

        private static void SetStatus(ToolStatus status)
        {
            _core.ToolStatus = (int)status;
            var callback = _core.ToolStatusChanged;
            if (callback != null)
            {
                callback((int)status);
            }
        }

        private static void AddTouchPoint(TouchLocation touch)
        {
            BasePoint3D point;
            if (FromScreen(touch.CurrentXPosition, touch.CurrentYPosition, 0, out point))
            {
                _core.PendingInsert.Points.Add(point);
            }
        }

        /// <summary>
        /// The gesture's object joins its scene selected; text objects then wait for their text
        /// (TsNeedText), others are done (TsEditEnd). Only the loop tool stays active.
        /// </summary>
        private static void CommitInsert()
        {
            var item = _core.PendingInsert;
            _core.PendingInsert = null;
            if (item.Points.Count == 0)
            {
                return;
            }
            item.Id = item.Scene.NextId++;
            item.Handle = NewHandle();
            item.Guid = Guid.NewGuid().ToString();
            int index = item.Scene.Objects.Count;
            Insert(item, index);
            Record(() => Remove(item), () => Insert(item, index));
            _core.Selected = item.Handle;
            if (_core.ActiveTool != _core.LoopTool)
            {
                _core.ActiveTool = -1;
            }
            bool needsText = item.Type == CommandID.Text || item.Type == CommandID.Leader || item.Type == CommandID.Leader2;
            SetStatus(needsText ? ToolStatus.TsNeedText : ToolStatus.TsEditEnd);
        }

        /// <summary>
        /// Changes the selected object as one undoable step: the changed copy takes its place, and
        /// undo puts the old one back.
        /// </summary>
        private static bool EditSelected(Action<CoreMarkupObject> change)
        {
            var selected = Selected;
            if (selected == null || selected.Scene.ReadOnly)
            {
                return false;
            }
            var edited = selected.Clone();
            change(edited);
            Replace(selected, edited);
            Record(() => Replace(edited, selected), () => Replace(selected, edited));
            return true;
        }

        private static void Record(Action undo, Action redo)
        {
            _core.UndoSteps.Push(new[] { undo, redo });
            _core.RedoSteps.Clear();
        }

        private static void Insert(CoreMarkupObject item, int index)
        {
            item.Scene.Objects.Insert(Math.Min(index, item.Scene.Objects.Count), item);
            item.Scene.Changed = true;
        }

        private static void Remove(CoreMarkupObject item)
        {
            item.Scene.Objects.Remove(item);
            item.Scene.Changed = true;
        }

        private static void Replace(CoreMarkupObject current, CoreMarkupObject replacement)
        {
            var objects = current.Scene.Objects;
            int index = objects.IndexOf(current);
            if (index >= 0)
            {
                objects[index] = replacement;
            }
            current.Scene.Changed = true;
        }

        private static CoreMarkupObject HitObject(float screenX, float screenY)
        {
            var scene = ActiveScene;
            return scene == null ? null : scene.Objects.LastOrDefault(o => Hits(o, screenX, screenY));
        }

        private static bool Hits(CoreMarkupObject item, float screenX, float screenY)
        {
            if (item.Points.Count == 0)
            {
                return false;
            }
            var screen = item.Points.Select(ToScreen).ToList();
            return screenX >= screen.Min(p => p[0]) - HitTolerance && screenX <= screen.Max(p => p[0]) + HitTolerance
                && screenY >= screen.Min(p => p[1]) - HitTolerance && screenY <= screen.Max(p => p[1]) + HitTolerance;
        }

        #endregion

        #region Markup scenes

        public static void GetActiveMarkUpScene(out IntPtr context)
        {
            var scene = ActiveScene;
            context = scene == null ? IntPtr.Zero : scene.Handle;
        }

        public static bool IsActiveMarkUpSceneChanged()
        {
            var scene = ActiveScene;
            return scene != null && scene.Changed;
        }

        public static void SetActiveMarkUpSceneChanged(bool bChanged)
        {
            var scene = ActiveScene;
            if (scene != null)
            {
                scene.Changed = bChanged;
            }
        }

        public static IntPtr GetMarkUpScene(int index)
        {
            var scene = Document.MarkupScenes.ElementAtOrDefault(index);
            return scene == null ? IntPtr.Zero : scene.Handle;
        }

        public static string GetMarkUpSceneName(IntPtr context)
        {
            var scene = FindScene(context);
            return scene == null ? null : scene.Name;
        }

        /// <summary>
        /// A new, empty scene for the current drawing scene, named after it, in the drawing's units;
        /// it is attached when activated.
        /// </summary>
        public static void AddMarkUpSceneForCurrentScene(string strMarkupDataPath, out IntPtr scene)
        {
            var markup = new CoreMarkupScene
            {
                Handle = NewHandle(),
                DrawingScene = Document.SceneIndex,
                Name = Document.SceneName,
                DataPath = strMarkupDataPath,
                Defaults = _core.DefaultProperties,
                Units = Document.Units,
                Measurement = Document.Measurement
            };
            Document.MarkupScenes.Add(markup);
            scene = markup.Handle;
        }

        public static void ActivateMarkUpScene(IntPtr sceneContext)
        {
            var scene = FindScene(sceneContext);
            if (scene != null)
            {
                Document.ActiveScenes[scene.DrawingScene] = scene;
            }
        }

        public static bool DetachActiveMarkupScene()
        {
            return Document.ActiveScenes.Remove(Document.SceneIndex);
        }

        /// <summary>
        /// Empties the scene of its objects, calibration and read-only state.
        /// </summary>
        public static bool ResetMarkupScene(IntPtr markupscene)
        {
            var scene = FindScene(markupscene);
            if (scene == null)
            {
                return false;
            }
            scene.Objects.Clear();
            scene.CalibrationMatrix = scene.GpsCalibrationMatrix = null;
            scene.GpsFirstPosition = null;
            scene.MatrixInitialized = scene.GpsMatrixInitialized = scene.ReadOnly = false;
            scene.Changed = true;
            return true;
        }

        /// <summary>
        /// Writes the scene's objects as a DXF text drawing (the one drawing format the stand-in
        /// writes and reads) under the given name, on a layer named after the scene: text objects as
        /// TEXT, one-point objects as POINT, others as LINEs through their points.
        /// </summary>
        public static bool ExportMarkupSceneToDwg(IntPtr scene, string filename)
        {
            var markup = FindScene(scene);
            if (markup == null || string.IsNullOrEmpty(filename))
            {
                return false;
            }
            string layer = string.IsNullOrEmpty(markup.Name) ? "Markup" : markup.Name;
            var dxf = new StringBuilder();
            Action<int, object> pair = (code, value) => dxf.Append(code).Append('\n').Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append('\n');
            Action<int, BasePoint3D> point = (code, p) =>
            {
                pair(code, p.X);
                pair(code + 10, p.Y);
                pair(code + 20, p.Z);
            };
            pair(0, "SECTION");
            pair(2, "TABLES");
            pair(0, "TABLE");
            pair(2, "LAYER");
            pair(0, "LAYER");
            pair(2, layer);
            pair(0, "ENDTAB");
            pair(0, "ENDSEC");
            pair(0, "SECTION");
            pair(2, "ENTITIES");
            foreach (var item in markup.Objects.Where(o => o.Points.Count > 0))
            {
                if (!string.IsNullOrEmpty(item.Text))
                {
                    pair(0, "TEXT");
                    pair(8, layer);
                    point(10, item.Points[0]);
                    pair(40, 1.0);
                    pair(1, item.Text.Replace('\n', ' ').Replace('\r', ' '));
                }
                else if (item.Points.Count == 1)
                {
                    pair(0, "POINT");
                    pair(8, layer);
                    point(10, item.Points[0]);
                }
                else
                {
                    for (int i = 1; i < item.Points.Count; i++)
                    {
                        pair(0, "LINE");
                        pair(8, layer);
                        point(10, item.Points[i - 1]);
                        point(11, item.Points[i]);
                    }
                }
            }
            pair(0, "ENDSEC");
            pair(0, "EOF");
            try
            {
                File.WriteAllText(filename, dxf.ToString());
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The ids of the active scene's objects and the screen position of each one's first point.
        /// </summary>
        public static void GetMarkupSceneCoordinateMap(int[] ids, float[] pointsX, float[] pointsY, int size)
        {
            var scene = ActiveScene;
            var objects = scene == null ? new List<CoreMarkupObject>() : scene.Objects.Where(o => o.Points.Count > 0).ToList();
            for (int i = 0; i < Math.Min(size, objects.Count); i++)
            {
                var screen = ToScreen(objects[i].Points[0]);
                ids[i] = objects[i].Id;
                pointsX[i] = (float)screen[0];
                pointsY[i] = (float)screen[1];
            }
        }

        public static ObjectPropertyStruct GetMarkUpSceneDefaultEditableProperties(IntPtr sceneContext)
        {
            var scene = FindScene(sceneContext);
            return scene == null ? _core.DefaultProperties : scene.Defaults;
        }

        public static bool SetMarkUpSceneDefaultEditableProperties(IntPtr scene, ObjectPropertyStruct props)
        {
            return ChangeScene(scene, s => s.Defaults = props);
        }

        public static double GetMarkupSceneScaleDimIn2DPDF(IntPtr context)
        {
            var scene = FindScene(context);
            return scene == null ? 0 : scene.DimensionScale;
        }

        public static void setMarkupSceneScaleDimIn2DPDF(IntPtr context, double dDimScale)
        {
            ChangeScene(context, s => s.DimensionScale = dDimScale);
        }

        public static bool IsMarkupSceneReadOnly(IntPtr context)
        {
            var scene = FindScene(context);
            return scene != null && scene.ReadOnly;
        }

        public static void SetMarkupSceneReadOnly(IntPtr context, bool bVal)
        {
            ChangeScene(context, s => s.ReadOnly = bVal);
        }

        private static CoreMarkupScene FindScene(IntPtr handle)
        {
            return handle == IntPtr.Zero ? null : Document.MarkupScenes.FirstOrDefault(s => s.Handle == handle);
        }

        private static bool ChangeScene(IntPtr handle, Action<CoreMarkupScene> change)
        {
            var scene = FindScene(handle);
            if (scene == null)
            {
                return false;
            }
            change(scene);
            return true;
        }

        private static IntPtr NewHandle()
        {
            return new IntPtr(++_core.LastHandle);
        }

        #endregion

        #region Markup units, calibration, GPS geo-referencing

        /// <summary>
        /// Keeps the calibration and GPS matrices and the GPS first position (or clears them when
        /// matrixLength is zero), with the units and measurement system.
        /// </summary>
        public static bool SetMarkupSceneCalibrationMatrices(IntPtr scene, float[] matrix16, float[] gpsMatrix16, int matrixLength, double[] gpsFirstPosition, int gpsFirstPositionLength, int units, int measurementSystem)
        {
            return ChangeScene(scene, s =>
            {
                s.CalibrationMatrix = Take(matrix16, matrixLength);
                s.GpsCalibrationMatrix = Take(gpsMatrix16, matrixLength);
                s.GpsFirstPosition = Take(gpsFirstPosition, gpsFirstPositionLength);
                s.Units = units;
                s.Measurement = measurementSystem;
            });
        }

        public static bool GetMarkupSceneCalibrationMatrix(IntPtr sceneContext, float[] matrix, int count)
        {
            var scene = FindScene(sceneContext);
            return scene != null && CopyOut(scene.CalibrationMatrix, matrix, count);
        }

        public static bool GetMarkupSceneGPSCalibrationMatrix(IntPtr sceneContext, float[] matrix, int count)
        {
            var scene = FindScene(sceneContext);
            return scene != null && CopyOut(scene.GpsCalibrationMatrix, matrix, count);
        }

        public static bool GetMarkupSceneGPSFirstPosition(IntPtr scenecontext, double[] matrix, int count)
        {
            var scene = FindScene(scenecontext);
            return scene != null && CopyOut(scene.GpsFirstPosition, matrix, count);
        }

        public static bool GetMarkupSceneIsMatrixInitialized(IntPtr scenecontext)
        {
            var scene = FindScene(scenecontext);
            return scene != null && scene.MatrixInitialized;
        }

        public static void SetMarkupSceneIsMatrixInitialized(IntPtr scenecontext, bool isInitialized)
        {
            ChangeScene(scenecontext, s => s.MatrixInitialized = isInitialized);
        }

        public static bool GetMarkupSceneIsGPSMatrixInitialized(IntPtr sceneContext)
        {
            var scene = FindScene(sceneContext);
            return scene != null && scene.GpsMatrixInitialized;
        }

        public static void SetMarkupSceneIsGPSMatrixInitialized(IntPtr scenecontext, bool isInitialized)
        {
            ChangeScene(scenecontext, s => s.GpsMatrixInitialized = isInitialized);
        }

        public static int GetMarkupSceneUnits(IntPtr sceneContext)
        {
            var scene = FindScene(sceneContext);
            return scene == null ? 0 : scene.Units;
        }

        public static void SetMarkupSceneUnits(IntPtr scene, int units)
        {
            ChangeScene(scene, s => s.Units = units);
        }

        public static int GetMarkupSceneMeasurementSystem(IntPtr sceneContext)
        {
            var scene = FindScene(sceneContext);
            return scene == null ? 0 : scene.Measurement;
        }

        public static void SetMarkupSceneMeasurementSystem(IntPtr scene, int measurementSystem)
        {
            ChangeScene(scene, s => s.Measurement = measurementSystem);
        }

        /// <summary>
        /// The texture shown as the scene's map.
        /// </summary>
        public static bool SetTextureToMap(IntPtr context, int textureId)
        {
            return ChangeScene(context, s => s.MapTextureId = textureId);
        }

        private static T[] Take<T>(T[] source, int length)
        {
            return source == null || length <= 0 ? null : source.Take(length).ToArray();
        }

        private static bool CopyOut<T>(T[] source, T[] target, int count)
        {
            if (source == null || target == null)
            {
                return false;
            }
            Array.Copy(source, target, Math.Min(count, Math.Min(source.Length, target.Length)));
            return true;
        }

        #endregion

        #region Markup objects, attached resources, punch list

        /// <summary>
        /// A new object of the struct's type and properties with as many (zero) points as it counts,
        /// a fresh id and GUID; attached resources are added afterwards. Objects added here are data
        /// (as when markup is read back), not an undoable edit.
        /// </summary>
        public static void AddEditableObject(IntPtr scenecontext, MarkupObjectStruct markupObject, out IntPtr context)
        {
            var scene = FindScene(scenecontext);
            context = IntPtr.Zero;
            if (scene == null)
            {
                return;
            }
            var item = new CoreMarkupObject
            {
                Handle = NewHandle(),
                Scene = scene,
                Id = scene.NextId++,
                Type = markupObject.Type,
                Properties = markupObject.Properties,
                Guid = Guid.NewGuid().ToString()
            };
            item.Points.AddRange(Enumerable.Repeat(new BasePoint3D(), Math.Max(0, markupObject.BasePointsCount)));
            Insert(item, scene.Objects.Count);
            context = item.Handle;
        }

        public static int GetEditableObjectsCount(IntPtr scene)
        {
            var markup = FindScene(scene);
            return markup == null ? 0 : markup.Objects.Count;
        }

        /// <summary>
        /// The object after curobjcontext in the scene, the first for IntPtr.Zero, IntPtr.Zero after
        /// the last. Points are kept in drawing coordinates only, so realCoordinates changes nothing.
        /// </summary>
        public static void GetNextEditableObject(IntPtr scenecontext, IntPtr curobjcontext, out IntPtr objectContext, bool realCoordinates)
        {
            var scene = FindScene(scenecontext);
            objectContext = IntPtr.Zero;
            if (scene == null)
            {
                return;
            }
            int index = curobjcontext == IntPtr.Zero ? 0 : scene.Objects.FindIndex(o => o.Handle == curobjcontext) + 1;
            if (index > 0 || curobjcontext == IntPtr.Zero)
            {
                var next = scene.Objects.ElementAtOrDefault(index);
                objectContext = next == null ? IntPtr.Zero : next.Handle;
            }
        }

        public static void GetEditableObjectFromID(IntPtr scenecontext, int id, out IntPtr objectContext)
        {
            var scene = FindScene(scenecontext);
            var item = scene == null ? null : scene.Objects.FirstOrDefault(o => o.Id == id);
            objectContext = item == null ? IntPtr.Zero : item.Handle;
        }

        /// <summary>
        /// An unknown object gives a BasePointsCount of -1.
        /// </summary>
        public static MarkupObjectStruct GetEditableObjectStruct(IntPtr context)
        {
            var item = FindObject(context);
            if (item == null)
            {
                return new MarkupObjectStruct { BasePointsCount = -1, Type = CommandID.None, ID = -1 };
            }
            return new MarkupObjectStruct { Properties = item.Properties, Type = item.Type, BasePointsCount = item.Points.Count, AttachedResourcesCount = item.Resources.Count, ID = item.Id };
        }

        public static int GetEditableObjectId(IntPtr context)
        {
            var item = FindObject(context);
            return item == null ? -1 : item.Id;
        }

        public static bool GetEditableObjectBasePoint(IntPtr context, int index, out float x, out float y, out float z, out int flags)
        {
            var item = FindObject(context);
            bool found = item != null && index >= 0 && index < item.Points.Count;
            var point = found ? item.Points[index] : new BasePoint3D();
            x = point.X;
            y = point.Y;
            z = point.Z;
            flags = point.Flags;
            return found;
        }

        public static bool SetEditableObjectBasePoint(IntPtr obj, int index, float x, float y, float z, int flags)
        {
            var item = FindObject(obj);
            return item != null && index >= 0 && index < item.Points.Count && ChangeObject(obj, o => o.Points[index] = new BasePoint3D { X = x, Y = y, Z = z, Flags = flags });
        }

        public static string GetEditableObjectText(IntPtr context)
        {
            var item = FindObject(context);
            return item == null ? null : item.Text;
        }

        /// <summary>
        /// New text needs new label and marker textures.
        /// </summary>
        public static bool SetEditableObjectText(IntPtr context, string text, bool regenerate)
        {
            return ChangeObject(context, o =>
            {
                o.Text = text;
                o.Regenerate();
            });
        }

        public static string GetEditableObjectDescription(IntPtr context)
        {
            var item = FindObject(context);
            return item == null ? null : item.Description;
        }

        public static bool SetEditableObjectDescription(IntPtr context, string text)
        {
            return ChangeObject(context, o => o.Description = text);
        }

        public static string GetEditableObjectGuid(IntPtr context)
        {
            var item = FindObject(context);
            return item == null ? null : item.Guid;
        }

        public static bool SetEditableObjectGuid(IntPtr context, string text)
        {
            return ChangeObject(context, o => o.Guid = text);
        }

        /// <summary>
        /// Null or a zero count clears the matrix.
        /// </summary>
        public static bool SetEditableObjectMatrix(IntPtr context, float[] matrix16, int count)
        {
            return ChangeObject(context, o => o.Matrix = Take(matrix16, count));
        }

        public static bool GetEditableObjectMatrix(IntPtr context, float[] matrix, int count)
        {
            var item = FindObject(context);
            return item != null && CopyOut(item.Matrix, matrix, count);
        }

        public static bool SetEditableObjectAttachedViewMatrix(IntPtr context, float[] matrix16, int count)
        {
            return ChangeObject(context, o => o.AttachedViewMatrix = Take(matrix16, count));
        }

        public static bool GetEditableObjectAttachedViewMatrix(IntPtr context, float[] matrix, int count)
        {
            var item = FindObject(context);
            return item != null && CopyOut(item.AttachedViewMatrix, matrix, count);
        }

        /// <summary>
        /// Lays the object on the plane of the current view: the view matrix becomes its matrix.
        /// </summary>
        public static bool SetEditableObjectPlane(IntPtr context)
        {
            return ChangeObject(context, o => o.Matrix = (float[])Document.ViewMatrix.Clone());
        }

        public static void EditableObjectRegen(IntPtr context)
        {
            ChangeObject(context, o => o.Regenerate());
        }

        public static bool IsEditableObjectNeedLebelTexture(IntPtr context)
        {
            var item = FindObject(context);
            return item != null && item.NeedLabelTexture;
        }

        public static bool IsEditableObjectNeedMarkerTexture(IntPtr context)
        {
            var item = FindObject(context);
            return item != null && item.NeedMarkerTexture;
        }

        public static bool CreateEditableObjectLebelTexture(IntPtr obj, byte[] pixels, int length, int width, int height, int bitsPixel)
        {
            var item = FindObject(obj);
            if (item != null)
            {
                item.NeedLabelTexture = false;
            }
            return item != null;
        }

        public static bool CreateEditableObjectMarkerTexture(IntPtr obj, byte[] pixels, int length, int width, int height, int bitsPixel)
        {
            var item = FindObject(obj);
            if (item != null)
            {
                item.NeedMarkerTexture = false;
            }
            return item != null;
        }

        public static int GetEditableObjectAttachedResourcesCount(IntPtr context)
        {
            var item = FindObject(context);
            return item == null ? 0 : item.Resources.Count;
        }

        public static bool EditableObjectAddAttachedResource(IntPtr obj, string resourceData)
        {
            return ChangeObject(obj, o => o.Resources.Add(resourceData));
        }

        public static string EditableObjectGetAttachedResource(IntPtr context, int index)
        {
            var item = FindObject(context);
            return item == null ? null : item.Resources.ElementAtOrDefault(index);
        }

        public static bool EditableObjectUpdateAttachedResource(IntPtr obj, int index, string resourceData)
        {
            var item = FindObject(obj);
            return item != null && index >= 0 && index < item.Resources.Count && ChangeObject(obj, o => o.Resources[index] = resourceData);
        }

        public static bool EditableObjectRemoveAttachedResource(IntPtr context, int index)
        {
            var item = FindObject(context);
            return item != null && index >= 0 && index < item.Resources.Count && ChangeObject(context, o => o.Resources.RemoveAt(index));
        }

        public static bool EditableSetPunchList(IntPtr obj, string key, string shortKey, float red, float green, float blue, string state, string location, string serializedAssign, double unixTimestamp)
        {
            var punchlist = new CorePunchlist { Key = key, ShortKey = shortKey, Red = red, Green = green, Blue = blue, State = state, Location = location, Assign = serializedAssign, Timestamp = unixTimestamp };
            return ChangeObject(obj, o => o.Punchlist = punchlist);
        }

        public static bool IsEditableHavePunchlist(IntPtr context)
        {
            var item = FindObject(context);
            return item != null && item.Punchlist != null;
        }

        public static void EditableGetPunchList(IntPtr context, out string key, out string shortKey, out float red, out float green, out float blue, out string state, out string location, out string serialisedAssign, out double timestamp)
        {
            var item = FindObject(context);
            var punchlist = item == null || item.Punchlist == null ? new CorePunchlist() : item.Punchlist;
            key = punchlist.Key;
            shortKey = punchlist.ShortKey;
            red = punchlist.Red;
            green = punchlist.Green;
            blue = punchlist.Blue;
            state = punchlist.State;
            location = punchlist.Location;
            serialisedAssign = punchlist.Assign;
            timestamp = punchlist.Timestamp;
        }

        public static bool EditableRemovePunchList(IntPtr context)
        {
            return IsEditableHavePunchlist(context) && ChangeObject(context, o => o.Punchlist = null);
        }

        public static bool SelectEditableObjectById(IntPtr scene, int id)
        {
            IntPtr item;
            GetEditableObjectFromID(scene, id, out item);
            return SelectObject(item);
        }

        public static bool SelectEditableObjectByGUID(IntPtr scene, string guid)
        {
            var markup = FindScene(scene);
            var item = markup == null ? null : markup.Objects.FirstOrDefault(o => o.Guid == guid);
            return SelectObject(item == null ? IntPtr.Zero : item.Handle);
        }

        private static bool SelectObject(IntPtr item)
        {
            if (item == IntPtr.Zero)
            {
                return false;
            }
            _core.Selected = item;
            return true;
        }

        private static CoreMarkupObject FindObject(IntPtr handle)
        {
            return handle == IntPtr.Zero ? null : Document.MarkupScenes.SelectMany(s => s.Objects).FirstOrDefault(o => o.Handle == handle);
        }

        private static bool ChangeObject(IntPtr handle, Action<CoreMarkupObject> change)
        {
            var item = FindObject(handle);
            if (item == null)
            {
                return false;
            }
            change(item);
            item.Scene.Changed = true;
            return true;
        }

        #endregion
    }
}
