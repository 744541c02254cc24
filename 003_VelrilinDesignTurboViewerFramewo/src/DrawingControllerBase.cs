using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSLib.Net.Annotations;
using Velrilin.Design.TurboViewer.Navigation;
using Velrilin.Design.TurboViewer.Navigation.Indoor;
using Velrilin.Design.TurboViewer.Framework.Calling;
using Velrilin.Design.TurboViewer.Framework.FileSystem;
using Velrilin.Design.TurboViewer.Framework.Punchlist;

namespace Velrilin.Design.TurboViewer.Framework
{
  /// <summary>
  /// Представляет контроллер, управляющий рисованием OpenGL ES
  /// </summary>
  [System.Security.SecuritySafeCritical]
  public abstract class DrawingControllerBase: IDisposable, IGLNavigatorLockingFlagController
  {
    #region Конструкторы, деструкторы

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="DrawingControllerBase" />.
    /// </summary>
    /// <param name="mm">Интерфейс для управления устройствами и сбора данных аппаратным датчиком</param>
    protected DrawingControllerBase(IHardwareMotionManager mm)
    {
      // The native core is created before any other NativeMethods call in this class, and the temp
      // path is set only after it.
      string pathToDocumentsDirectory = GetPathToDocumentsDirectory();
      NativeMethods.Create(pathToDocumentsDirectory);
      string pathToTempDirectory = GetPathToTempDirectory();
      NativeMethods.SetTempDirPath(pathToTempDirectory);
      // The read-only wrappers are live views of the private lists, so later Clear and Add calls
      // on the lists show through them.
      Views = new ReadOnlyCollection<string>(_views);
      Layouts = new ReadOnlyCollection<string>(_layouts);
      Layers = new ReadOnlyCollection<LayerInfo>(_layers);
      UnitsFormats = new ReadOnlyCollection<string>(_unitsFullName);
      MarkupController = new MarkUpController(this);
      ContactsListController = new ContactsListController(()=>{});
      // Both punch-list controllers persist through SavePunchlistDB, which writes nothing until a
      // file is loaded.
      PunchlistKeysController = new PunchlistKeysController(SavePunchlistDB);
      PunchlistStatesController = new PunchlistStatesController(SavePunchlistDB);
      _hardwareMotionManager = mm;
      StepDetectorBase sd;
      // The hardware-backed step detector is used only when a motion manager is supplied and the
      // edition allows geo walking. Motion updates started here are stopped in Dispose(true).
      if (_hardwareMotionManager != null && AppEdition.IsGeoWalkAllowed)
      {
        sd = new StepDetectorWithMM(_hardwareMotionManager);
        _hardwareMotionManager.StartMotionUpdates();
      }
      else
      {
        sd = new StepDetectorPattern();
      }
      DeviceMotionManager = new MotionManager(this, sd);
      // Every navigator state change is forwarded to the core. Dispose removes this subscription.
      DeviceMotionManager.StateChanged += SetGLNavigatorState;

      // Fills _unitsFullName, so UnitsFormats is empty until this point.
      CreateUnits();

      _renderingThread = new Thread(RenderingThreadFunc);
    }

    /// <summary>
    /// Освобождает всё занятые проектом ресурсы
    /// </summary>
    ~DrawingControllerBase()
    {
      Dispose(false);
    }

    #endregion

    #region Поля/константы

    /// <summary>
    /// Контроллер ключей списка замечаний
    /// </summary>
    public readonly PunchlistKeysController PunchlistKeysController;

    /// <summary>
    /// Контроллер состояний списка замечаний
    /// </summary>
    public readonly PunchlistStatesController PunchlistStatesController;

    /// <summary>
    /// Поток отрисовки
    /// </summary>
    private Thread _renderingThread;
    private Task _loadingTask;
    private bool _isClosingFile;
    private bool _abortRendering;
    private readonly List<string> _layouts = new List<string>();
    private RenderMode _renderMode;

    private IHardwareMotionManager _hardwareMotionManager;

    private readonly TouchLocation[] _touchLocations = new TouchLocation[10];
    private readonly List<string> _views = new List<string>();
    private readonly List<LayerInfo> _layers = new List<LayerInfo>();
    private readonly object _loker = new object();
    private bool _isOpenGlViewInitialized;

    private bool _isFileLoaded;

    #endregion

    #region Абстрактные методы

    /// <summary>
    /// Gets the path to documents directory.
    /// </summary>
    /// <returns></returns>
    public abstract string GetPathToDocumentsDirectory();

    /// <summary>
    /// Gets the path to temp directory.
    /// </summary>
    /// <param name="bclearcontent">if set to <c>true</c> the directory content is cleared.</param>
    /// <returns></returns>
    public abstract string GetPathToTempDirectory(bool bclearcontent = true);

    /// <summary>
    /// Loads the material textures.
    /// </summary>
    public abstract void LoadMaterialTextures();

    /// <summary>
    /// Adds the entity texture to load list.
    /// </summary>
    /// <param name="objectId">The object id.</param>
    /// <param name="strTexturePath">The texture path.</param>
    public abstract void AddEntityTextureToLoadList(int objectId, string strTexturePath);

    /// <summary>
    /// Loads the entity textures.
    /// </summary>
    public abstract void LoadEntityTextures();

    /// <summary>
    /// Loads the texture and gets its id.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns></returns>
    public abstract int LoadTextureAndGetId(string filePath);

    /// <summary>
    /// Invokes the action in main thread.
    /// </summary>
    /// <param name="action">The action.</param>
    public abstract void InvokeInMainThread(Action action);

    /// <summary>
    /// Creates the entity label texture.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="createTextureFromHtml">if set to <c>true</c> [create texture from HTML].</param>
    public abstract void CreateEntityLabelTexture(IntPtr context, bool createTextureFromHtml = false);

    /// <summary>
    /// Creates the entity marker texture.
    /// </summary>
    /// <param name="context">The context.</param>
    public abstract void CreateEntityMarkerTexture(IntPtr context);

    #endregion

    #region Свойства

    /// <summary>
    /// Gets or sets a value indicating whether the IsOpenGLViewInitialized.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the IsOpenGLViewInitialized; otherwise, <c>false</c>.
    /// </value>
    public bool IsOpenGlViewInitialized
    {
      get
      {
        bool isTaken = false;
        bool result;
        try
        {
          // The flag is written from the GL side and polled by LoadFileInternal on a task thread,
          // so it is accessed under _loker. isTaken makes sure Exit runs only if Enter actually
          // acquired the lock.
          Monitor.Enter(_loker, ref isTaken);
          result = _isOpenGlViewInitialized;
        }
        finally
        {
          if (isTaken)
          {
            Monitor.Exit(_loker);
          }
        }
        return result;
      }
      set
      {
        bool isTaken = false;
        try
        {
          Monitor.Enter(_loker, ref isTaken);
          _isOpenGlViewInitialized = value;
        }
        finally
        {
          if (isTaken)
          {
            Monitor.Exit(_loker);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the contacts list controller.
    /// </summary>
    /// <value>
    /// The contacts list controller.
    /// </value>
    public ContactsListController ContactsListController { get; private set; }

    /// <summary>
    /// Наполнение fill/wireframe для TrueType фонтов
    /// </summary>
    public bool FillTrueTypeFonts
    {
      get { return NativeMethods.IsFillTrueTypeFont(); }
      set { NativeMethods.SetFillTrueTypeFont(value); }
    }

    /// <summary>
    /// Использовать ли всегда альтернативный шрифт
    /// </summary>
    public bool ForceUseAlternateFont
    {
      get { return NativeMethods.IsForceUseAlternateFont(); }
      set { NativeMethods.SetForceUseAlternateFont(value); }
    }

    /// <summary>
    /// Имя файла альтернативного шрифта
    /// </summary>
    public string AlternateFontFileName
    {
      get { return NativeMethods.GetAlternateFontFileName(); }
      set { NativeMethods.SetAlternateFontFileName(value); }
    }

    /// <summary>
    /// Определяет коэффициент смешивания объемных моделей
    /// </summary>
    public float AlphaBodyFactor
    {
      get { return NativeMethods.GetAlphaBodyFactor(); }
      set { SetRenderingProperty(NativeMethods.SetAlphaBodyFactor, value); }
    }

    /// <summary>
    /// Определяет коэффициент смешивания каркасных моделей
    /// </summary>
    public float AlphaFrameFactor
    {
      get { return NativeMethods.GetAlphaFrameFactor(); }
      set { SetRenderingProperty(NativeMethods.SetAlphaFrameFactor, value); }
    }

    /// <summary>
    /// Альфа-компонента цвета фона
    /// </summary>
    public int BackgroundAlpha
    {
      get
      {
        int result;
        NativeMethods.GetBGalpha(out result);
        return result;
      }
      set { NativeMethods.SetBackgroundAlpha(value); }
    }

    /// <summary>
    /// Флаги текущего режима отображения
    /// </summary>
    public GLDrawFlags GlDrawFlags
    {
      get { return (GLDrawFlags)NativeMethods.GetDrawFlags(); }
      set { NativeMethods.SetDrawFlags((ushort)value); }
    }

    /// <summary>
    /// Текущий режим отображения
    /// </summary>
    public GLRenderMode GlRenderMode
    {
      get { return (GLRenderMode)NativeMethods.GetRenderMode(); }
    }

    /// <summary>
    /// Получить текущий тип модели (2D или 3D)
    /// </summary>
    public bool IsCurrentSpace3D
    {
      get { return NativeMethods.IsCurrentSpace3D(); }
    }

    /// <summary>
    /// Признак того, что с камерой можно работать
    /// </summary>
    public bool IsFileLoaded
    {
      get
      {
        bool isTaken = false;
        bool result;
        try
        {
          // Read under _loker because it is written from the loading task and read by render calls
          // on other threads.
          Monitor.Enter(_loker, ref isTaken);
          result = _isFileLoaded;
        }
        finally
        {
          if (isTaken)
          {
            Monitor.Exit(_loker);
          }
        }
        return result;
      }
      private set
      {
        bool isTaken = false;
        try
        {
          Monitor.Enter(_loker, ref isTaken);
          _isFileLoaded = value;
        }
        finally
        {
          if (isTaken)
          {
            Monitor.Exit(_loker);
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is file reloaded.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is file reloaded; otherwise, <c>false</c>.
    /// </value>
    public bool IsFileReloaded { get; private set; }

    /// <summary>
    /// Включена градация серого
    /// </summary>
    public bool IsGrayscaleEnabled
    {
      get { return NativeMethods.GetIsGrayscaleEnabled(); }
      set { SetRenderingProperty(NativeMethods.SetIsGrayscaleEnabled, value); }
    }

    /// <summary>
    /// Перспектива відключена/ввімкнена.
    /// </summary>
    public bool IsPerspectiveRenderingEnabled
    {
      get { return NativeMethods.IsPerspectiveEnabled(); }
      set { SetRenderingProperty(NativeMethods.TogglePerspective, value); }
    }

    /// <summary>
    /// Включен режим повышенного качества отображения
    /// </summary>
    public bool IsQualityRenderEnabled
    {
      get { return NativeMethods.GetIsQualityRenderEnabled(); }
      set { SetRenderingProperty(NativeMethods.SetIsQualityRenderEnabled, value); }
    }

    /// <summary>
    /// Включено сглаживание
    /// </summary>
    public bool IsSmoothingEnabled
    {
      get { return NativeMethods.GetIsSmoothingEnabled(); }
      set { SetRenderingProperty(NativeMethods.SetIsSmoothingEnabled, value); }
    }

    /// <summary>
    /// Использовать ли материалы объектов (если они есть)
    /// </summary>
    public bool UseMaterials
    {
      get { return NativeMethods.GetUseMaterials(); }
      set { SetRenderingProperty(NativeMethods.SetUseMaterials, value); }
    }

    /// <summary>
    /// Если для gps картинок создается одна навигационная матрица
    /// </summary>
    public bool ReuseGpsMatrix
    {
      get;
      set;
    }

    /// <summary>
    /// Gets the units formats.
    /// </summary>
    /// <value>
    /// The units formats.
    /// </value>
    [NotNull]
    public ReadOnlyCollection<string> UnitsFormats { get; private set; }
    /// <summary>
    /// Display order of unit codes: imperial units ascending, then metric ascending, then
    /// astronomical. "By Drawing" (0) comes first. The space list below is the same order without
    /// code 0.
    /// </summary>
    readonly List<int> _unitsDimensionSorting = new List<int>
                                                  {
                                                    0,  //DimAll
                                                    8,  //microinches
                                                    9,  //thous
                                                    1,  //inch
                                                    2,  //feet
                                                    10, //yards
                                                    3,  //miles
                                                    11, //angstrom
                                                    12, //nanometer
                                                    13, //micron
                                                    4,  //millimeter
                                                    5,  //centimeter
                                                    14, //decimeter
                                                    6,  //meter
                                                    15, //dekameter
                                                    16, //hectometer
                                                    7,  //kilometer
                                                    17, //gigameter
                                                    18, //astronomical
                                                    19, //lightyear
                                                    20  //parsec
                                                  };
    readonly List<int> _unitsSpaceSorting = new List<int>
                                              {
                                                8,  //microinches
                                                9,  //thous
                                                1,  //inch
                                                2,  //feet
                                                10, //yards
                                                3,  //miles
                                                11, //angstrom
                                                12, //nanometer
                                                13, //micron
                                                4,  //millimeter
                                                5,  //centimeter
                                                14, //decimeter
                                                6,  //meter
                                                15, //dekameter
                                                16, //hectometer
                                                7,  //kilometer
                                                17, //gigameter
                                                18, //astronomical
                                                19, //lightyear
                                                20  //parsec
                                              };

    /// <summary>
    /// Indexed by unit code 0 to 20, in parallel with _arrayUnitsAlias. Both arrays must keep the
    /// same order and length.
    /// </summary>
    readonly string[] _arrayUnitsName =
    {
       "By Drawing", 
       "Inches", 
       "Feet", 
       "Miles", 
       "Millimeters", 
       "Centimeters", 
       "Meters", 
       "Kilometers", 
       "Microinches", 
       "Thous", 
       "Yards", 
       "Angstroms", 
       "Nanometers", 
       "Microns", 
       "Decimeters", 
       "Dekameters", 
       "Hectometers", 
       "Gigameters", 
       "Astronomical", 
       "LightYears", 
       "Parsecs"
    };
    /// <summary>
    /// Index i must match _arrayUnitsName[i]. For example, code 4 gives "(mm) Millimeters" in
    /// GetUnitFullName.
    /// </summary>
    readonly string[] _arrayUnitsAlias = {"-", "in", "ft", "mi", "mm", "cm", "m", "km", "uin", "th", "yd", "A", "nm", "um", "dm", "dam", "hm", "Gm", "au", "ly", "pc"};
    readonly List<string> _unitsFullName = new List<string>();
    readonly List<string> _angularFullName = new List<string>
    {
       "Degrees", 
       "DegMinSec", 
       "Grads", 
       "Radians", 
       "Surveyors"
    };
    /// <summary>
    /// Only codes 1 to 5 of _unitTypeFormat are offered. "Undefined" (0) and "WindowsDesktop" (6)
    /// are never listed.
    /// </summary>
    readonly List<int> _unitTypeFormatSorting = new List<int>
                                                  {
                                                    1, //Scientific
                                                    2, //Decimal
                                                    3, //Engineering
                                                    4, //Alchitectural
                                                    5  //Fractional
                                                  };
    readonly List<string> _unitTypeFormat = new List<string>
                                              {
                                                "Undefined",
                                                "Scientific",
                                                "Decimal", 
                                                "Engineering", 
                                                "Architectural", 
                                                "Fractional",
                                                "WindowsDesktop"
                                              };
    private bool _autosaveMarkup = true;

    /// <summary>
    /// Gets the layouts.
    /// </summary>
    /// <value>
    /// The layouts.
    /// </value>
    [NotNull]
    public ReadOnlyCollection<string> Layouts { get; private set; }

    /// <summary>
    /// Gets the layers.
    /// </summary>
    /// <value>
    /// The layers.
    /// </value>
    [NotNull]
    public ReadOnlyCollection<LayerInfo> Layers { get; private set; }

    /// <summary>
    /// Длина фокусного расстояния камеры (в миллиметрах)
    /// </summary>
    public double LensLength
    {
      get { return NativeMethods.GetLensLength(); }
      set { SetRenderingProperty(NativeMethods.SetLensLength, value); }
    }

    /// <summary>
    /// Уровень освещенности
    /// </summary>
    public float Lightness
    {
      get { return NativeMethods.GetLightness(); }
      set { SetRenderingProperty(NativeMethods.SetLightness, value); }
    }

    /// <summary>
    /// Gets or sets the file.
    /// </summary>
    /// <value>
    /// The file.
    /// </value>
    [CanBeNull]
    public IFile LoadedFile { get; set; }

    /// <summary>
    /// Gets or sets the embedded file.
    /// </summary>
    /// <value>
    /// The embedded file.
    /// </value>
    [CanBeNull]
    public IFile EmbeddedFile { get; set; }

    /// <summary>
    /// Минимальный угол для сглаживания объемных моделей
    /// </summary>
    public int MinimumSmoothAngle
    {
      get { return NativeMethods.GetMinimumSmoothAngle(); }
      set { SetRenderingProperty(NativeMethods.SetMinimumSmoothAngle, value); }
    }

    /// <summary>
    /// Режим рисования объемных моделей
    /// </summary>
    public RenderMode RenderMode
    {
      get { return _renderMode; }
      set
      {
        int currentRenderMode;
        int requestedRenderMode;

        int currentDrawFlags;
        int requestedDrawFlags;
        // Setting the same mode again is not a plain no-op. The native mode and draw flags for
        // that value are rebuilt and compared with what the core reports now. The mode is
        // re-applied only if the core has drifted from it.
        if (_renderMode == value)
        {
          currentRenderMode = NativeMethods.GetRenderMode();
          currentDrawFlags = NativeMethods.GetDrawFlags();
          requestedRenderMode = currentRenderMode;
          requestedDrawFlags = currentDrawFlags;
          // The five modes map onto three native render modes. HiddenLine and XRay both use 1 and
          // differ only in the Selected draw flag. Shaded and ShadedWithEdges both use 2 and
          // differ only in SectionGrid. Wireframe uses 0 and leaves the flags as they are.
          switch (value)
          {
            case RenderMode.Wireframe:
              requestedRenderMode = (int)GLRenderMode.Wireframe;
              break;
            case RenderMode.HiddenLine:
              requestedRenderMode = (int)GLRenderMode.HiddenLine;
              requestedDrawFlags = (ushort)(GlDrawFlags & ~GLDrawFlags.Selected);
              break;
            case RenderMode.XRay:
              requestedRenderMode = (int)GLRenderMode.HiddenLine;

              requestedDrawFlags = (ushort)(GlDrawFlags | GLDrawFlags.Selected);
              break;
            case RenderMode.Shaded:
              requestedRenderMode = (int)GLRenderMode.Shaded;

              requestedDrawFlags = (ushort)(GlDrawFlags & ~GLDrawFlags.SectionGrid);
              break;
            case RenderMode.ShadedWithEdges:
              requestedRenderMode = (int)GLRenderMode.Shaded;

              requestedDrawFlags = (ushort)(GlDrawFlags | GLDrawFlags.SectionGrid);
              break;
          }
          if (requestedRenderMode == currentRenderMode && requestedDrawFlags == currentDrawFlags)
          {
            return;
          }  
        }

        // Render modes are only applied to a loaded file whose current space is 3D. Otherwise the
        // request is ignored and _renderMode keeps its old value.
        if (!IsFileLoaded || !NativeMethods.IsCurrentSpace3D())
        {
          return;
        }

        // Non-wireframe modes need vectorized bodies. If they are missing, the request goes to a
        // background thread, which vectorizes and then sets RenderMode again with the same value.
        // A request made while that thread is still alive is dropped.
        if (value != RenderMode.Wireframe && !IsBodyVectorized())
        {
          if (_renderingThread.IsAlive)
          {
            return;
          }
          // A Thread object can be started only once, so each request builds a new one. The thread
          // created in the constructor is never started itself; it only lets the IsAlive check
          // above run before the first request.
          _renderingThread = new Thread(RenderingThreadFunc);
          _renderingThread.Start(value);
          return;
        }

        // _renderMode is updated only here, after the bodies are known to be vectorized. A request
        // that is still waiting on the rendering thread does not change the value the getter
        // returns.
        _renderMode = value;
        switch (value)
        {
          case RenderMode.Wireframe:
            NativeMethods.SetRenderMode((int)GLRenderMode.Wireframe);
            break;
          case RenderMode.HiddenLine:
            NativeMethods.SetRenderMode((int)GLRenderMode.HiddenLine);

            NativeMethods.SetDrawFlags((ushort)(GlDrawFlags & ~GLDrawFlags.Selected));
            break;
          case RenderMode.XRay:
            NativeMethods.SetRenderMode((int)GLRenderMode.HiddenLine);

            NativeMethods.SetDrawFlags((ushort)(GlDrawFlags | GLDrawFlags.Selected));
            break;
          case RenderMode.Shaded:
            NativeMethods.SetRenderMode((int)GLRenderMode.Shaded);

            NativeMethods.SetDrawFlags((ushort)(GlDrawFlags & ~GLDrawFlags.SectionGrid));
            break;
          case RenderMode.ShadedWithEdges:
            NativeMethods.SetRenderMode((int)GLRenderMode.Shaded);

            NativeMethods.SetDrawFlags((ushort)(GlDrawFlags | GLDrawFlags.SectionGrid));
            break;
        }
        Redraw();
      }
    }

    /// <summary>
    /// Включение/отключение стандартного освещения установленного в файле
    /// </summary>
    public bool UseStandardLights
    {
      get { return NativeMethods.GetUseStandardLights(); }
      set { SetRenderingProperty(NativeMethods.SetUseStandardLights, value); }
    }

    /// <summary>
    /// Views
    /// </summary>
    /// <value>
    /// The views.
    /// </value>
    [NotNull]
    public ReadOnlyCollection<string> Views { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance is loading file.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is loading file; otherwise, <c>false</c>.
    /// </value>
    public bool IsLoadingFile { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance is vectorizing body.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is vectorizing body; otherwise, <c>false</c>.
    /// </value>
    public bool IsVectorizingBody { get; private set; }

    /// <summary>
    /// Навигация в автоматическом режиме по умолчанию между 2D и 3D видом в зависимости от угла
    /// наклона устройства и положения курсора. Если выключено, то 3D режим включается только при
    /// выборе соответствующего 3D файла.
    /// </summary>
    public bool NavigationAuto2D3D
    {
      get { return NativeMethods.GetIsSwitchAuto2D3D(); }
      set { NativeMethods.SetIsSwitchAuto2D3D(value); }
    }

    /// <summary>
    /// Навигация в 3D режиме компении '3dsMax' - поворот 3D модель от точки взгляда при движениях пальцем по экрану.
    /// Точка взгляда перемещается при движении устройства. Если выключено, то навигация 'OpenSceneGraph' - поворот
    /// камеры при движений устройства и перемещения экранного курсора из центра экрана.
    /// </summary>
    public bool NavigationFreeTransform
    {
      get { return NativeMethods.GetIsFreeTransformON(); }
      set { NativeMethods.SetIsFreeTransformON(value); }
    }

    /// <summary>
    /// Перемещения и вращения 3D моделей с учетом инерции.
    /// </summary>
    public bool InertialTransform
    {
      get { return NativeMethods.GetIsInertialTransformON(); }
      set { NativeMethods.SetIsInertialTransformON(value); }
    }

    /// <summary>
    /// Get whether is first drawing of scene
    /// </summary>
    public bool IsFirstDrawingOfScene
    {
      get { return NativeMethods.GetIsFirstDrawingOfScene(); }
    }

    /// <summary>
    /// Пропускать ли отрисовку кадра.
    /// </summary>
    public bool IsSkipDraw
    {
      get
      {
        return NativeMethods.IsSkipDraw();
      }
      set
      {
        NativeMethods.SetIsSkipDraw(value);
      }
    }

    /// <summary>
    /// Включение/отключение отображения предупреждений при конвертации файлов формата DWG и DXF
    /// </summary>
    public bool WebConvertingWarning
    {
      get
      {
        return NativeMethods.GetIsWebConvertingWarningON();
      }
      set
      {
        NativeMethods.SetIsWebConvertingWarningON(value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [delete warning].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [delete warning]; otherwise, <c>false</c>.
    /// </value>
    public bool DeleteWarning { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [low memory warning].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [low memory warning]; otherwise, <c>false</c>.
    /// </value>
    public bool LowMemoryWarning
    {
      get
      {
        return NativeMethods.GetIsMemoryWarningON();
      }
      set
      {
        NativeMethods.SetIsMemoryWarningON(value);
      }
    }

    /// <summary>
    /// Gets the current name of the layout.
    /// </summary>
    /// <value>
    /// The current name of the layout.
    /// </value>
    [CanBeNull]
    public string CurrentLayoutName
    {
      get { return NativeMethods.GetCurrentLayoutName(-1); }
    }

    /// <summary>
    /// Gets the index of the current layout.
    /// </summary>
    /// <value>
    /// The index of the current layout.
    /// </value>
    public int CurrentLayoutIndex
    {
      get { return NativeMethods.GetCurrentLayoutIndex(); }
    }

    /// <summary>
    /// Вращение модели одним касанием.
    /// </summary>
    public bool IsRotateBySingleTouch
    {
      get
      {
        return NativeMethods.IsRotateBySingleTouch();
      }
      set
      {
        NativeMethods.SetIsRotateBySingleTouch(value);
      }
    }

    /// <summary>
    /// Gets or sets the name of the drawing current scene.
    /// </summary>
    /// <value>
    /// The name of the drawing current scene.
    /// </value>
    [CanBeNull]
    public string DrawingCurrentSceneName
    {
      get { return NativeMethods.GetDrawingCurrentSceneName(); }
      set { NativeMethods.SetDrawingCurrentSceneName(value); }
    }

    /// <summary>
    /// Класс управляющий сенсорами устройства. Все добывание информации с сенсоров лежит на его плечах.
    /// А так же навигация при использовании сенсоров лежит на его плечах.
    /// </summary>
    [NotNull]
    public MotionManager DeviceMotionManager { get; private set; }


    /// <summary>
    /// For WalkInside-native
    /// для получения данных по умолчанию для Markup (редактируемых объектов нередактируемого функционала),
    /// также используется для сохранения вьюпорта при сохранении разметки
    /// </summary>
    public ObjectPropertyStruct EditableDefaultProperties { get; set; }

    /// <summary>
    /// For WalkInside-native
    /// параметры для фильтрации списка разметки (ключевые слова, разделенные пробелом)
    /// </summary>
    public string FilterString { get; set; }

    /// <summary>
    /// For WalkInside-native
    /// в каком порядке будут сортироваться разделы - возрастание или убывание
    /// </summary>
    public bool IsAscending { get; set; }

    /// <summary>
    /// For WalkInside-native
    /// параметры для фильтрации списка разметки 
    /// </summary>
    public string SortByString { get; set; }

    /// <summary>
    /// Вторичный параметр сортировки списка разметки
    /// </summary>
    public string SortThenByString { get; set; }

    /// <summary>
    /// Свойства редактируемого объекта
    /// </summary>
    public ObjectPropertyStruct EditableProperties
    {
      get
      {
        return NativeMethods.GetEditableProperties();
      }
      set
      {
        NativeMethods.SetEditableProperties(value);
        Redraw();
      }
    }

    /// <summary>
    /// Контроллер разметки
    /// </summary>
    public MarkUpController MarkupController { get; private set; }

    /// <summary>
    /// Признак того, что идет векторизация тел в фоновом потоке
    /// </summary>
    public bool IsRendering { get; set; }

    #endregion

    #region События

    /// <summary>
    /// Occurs when [redraw gl view].
    /// </summary>
    public event EventHandler RedrawGlView;

    /// <summary>
    /// Occurs when file body vectorization complete.
    /// </summary>
    public event EventHandler FileBodyVectorizationComplete;

    /// <summary>
    /// Occurs when [file body vectorization started].
    /// </summary>
    public event EventHandler FileBodyVectorizationStarted;

    /// <summary>
    /// Occurs when file body vectorization failed.
    /// </summary>
    public event EventHandler FileBodyVectorizationFailed;

    /// <summary>
    /// Occurs when file body vectorization aborted.
    /// </summary>
    public event EventHandler FileBodyVectorizationAborted;

    /// <summary>
    /// Occurs when file loading complete.
    /// </summary>
    public event EventHandler FileLoadingComplete;

    /// <summary>
    /// Occurs when file loading loading failed.
    /// </summary>
    public event EventHandler FileLoadingFailed;

    /// <summary>
    /// Occurs when file loading loading aborted.
    /// </summary>
    public event EventHandler FileLoadingAborted;

    /// <summary>
    /// Occurs when file loading loading started.
    /// </summary>
    public event EventHandler FileLoadingStarted;

    /// <summary>
    /// Occurs when the view needs to be redrawn.
    /// </summary>
    public event EventHandler NeedRedraw;

    /// <summary>
    /// Occurs when [changes undone].
    /// </summary>
    public event EventHandler ChangesUndone;

    /// <summary>
    /// Occurs when [changes redone].
    /// </summary>
    public event EventHandler ChangesRedone;

    /// <summary>
    /// Occurs when markup version not supported.
    /// </summary>
    public event EventHandler MarkupVersionNotSupported;
    #endregion

    #region Паблик методы

    #region Section

    /// <summary>
    /// Shows the section.
    /// </summary>
    /// <param name="show">The show.</param>
    /// <returns></returns>
    public bool ShowSection(int show)
    {
      bool result = NativeMethods.ShowSection(show);
      Redraw();
      return result;
    }

    /// <summary>
    /// Sets the ortho section.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    public bool SetOrthoSection(int type)
    {
      bool result = NativeMethods.SetOrthoSection(type);
      Redraw();
      return result;
    }

    /// <summary>
    /// Invert plane of section(cutting plane)
    /// </summary>
    public void InvertSectionPlane()
    {
      NativeMethods.InvertSectionPlane();
      Redraw();
    }

    /// <summary>
    /// Sets the section flags.
    /// </summary>
    /// <param name="mask">The mask.</param>
    /// <param name="set">The set.</param>
    public void SetSectionFlags(int mask, int set)
    {
      NativeMethods.SetSectionFlags(mask, set);
      Redraw();
    }

    /// <summary>
    /// Gets the section flags.
    /// </summary>
    /// <returns></returns>
    public int GetSectionFlags()
    {
      return NativeMethods.GetSectionFlags();
    }

    #endregion

    /// <summary>
    /// Saves the scene.
    /// </summary>
    public void SaveScene()
    {
      IntPtr markupscene = MarkupController.GetActiveMarkUpScene();
      // force is true, so an explicit save writes even when autosave is off.
      SaveMarkupScene(markupscene, true);
    }

    /// <summary>
    /// Exports the markup scene (or the active one) to DWG.
    /// </summary>
    /// <param name="markupscene">The markup scene.</param>
    /// <param name="filename">The file name.</param>
    /// <returns></returns>
    public bool ExportMarkupScenetoDwg(IntPtr markupscene, string filename)
    {
      IntPtr tmp = markupscene;
      // A zero handle means the active scene. false is returned without exporting when there is no
      // active scene either.
      if (tmp.Equals(IntPtr.Zero))
      {
        tmp = MarkupController.GetActiveMarkUpScene();
      }
      if (tmp.Equals(IntPtr.Zero))
      {
        return false;
      }
      bool result = MarkupController.ExportMarkupScenetoDWG(tmp, filename);
      return result;
    }

    /// <summary>
    /// Detaches the active markup scene.
    /// </summary>
    /// <returns></returns>
    public bool DetachActiveMarkupScene()
    {
      return NativeMethods.DetachActiveMarkupScene();
    }


    /// <summary>
    /// Resets the markup scene.
    /// </summary>
    /// <param name="markupscene">The markupscene.</param>
    /// <returns></returns>
    public bool ResetMarkupScene(IntPtr markupscene)
    {
      return NativeMethods.ResetMarkupScene(markupscene);
    }

    /// <summary>
    /// Clears the layouts.
    /// </summary>
    public void ClearLayouts()
    {
      _layouts.Clear();
    }

    /// <summary>
    /// Clear screen on Open file begin.
    /// </summary>
    public void ClearScreen()
    {
      NativeMethods.ClearScreen();
    }

    /// <summary>
    /// Stops loading or vectorization in progress.
    /// </summary>
    /// <returns><c>true</c> if nothing was in progress; otherwise, <c>false</c>.</returns>
    public bool CloseFile()
    {
      // Stopping is asynchronous. A second call while a stop is pending returns false at once.
      // _isClosingFile is cleared again by the finally blocks of the loading and rendering
      // routines.
      if (_isClosingFile)
      {
        return false;
      }
      // Returns true only when nothing is loading or vectorizing. In every other case a stop is
      // requested and false is returned, so the caller must not assume the work has ended.
      if (IsLoadingFile || IsVectorizingBody)
      {
        _isClosingFile = true;
        // Cleared before the stop is requested, so Render, StartRendering and FinishRendering skip
        // the native calls while the work winds down.
        IsFileLoaded = false;
        // The branch follows the native stage. Before the file is loaded, only loading is stopped.
        // Once loaded but not yet vectorized, vectorization and loading are both stopped. During
        // body vectorization, _abortRendering is set so that VectorizeBody and RenderingThreadFunc
        // treat the result as aborted.
        if (!NativeMethods.IsFileLoaded())
        {
          NativeMethods.StopFileLoading();
        }
        else if (!NativeMethods.IsFileVectorized())
        {
          NativeMethods.StopVectorization();
          NativeMethods.StopFileLoading();
        }
        else if (NativeMethods.IsBodyVectorizationInProgress())
        {
          _abortRendering = true;
          NativeMethods.StopBodyVectorization();
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Saves markup and unloads the current file.
    /// </summary>
    public void UnloadFile()
    {
      // Markup is saved first, while the native file is still open, because SaveMarkupScene reads
      // the scene data from the core.
      if (AppEdition.IsMarkupAllowed)
      {
        IntPtr markupscene = MarkupController.GetActiveMarkUpScene();
        SaveMarkupScene(markupscene);
      }
      CloseFile();
      // Background work must finish before NativeMethods.CloseFile below, so the native file is
      // not closed under a running thread.
      Task loadingTask = _loadingTask;
      if (loadingTask != null && !loadingTask.IsCompleted)
      {
        try
        {
          loadingTask.Wait();
        }
        catch (AggregateException)
        {
        }
      }
      if (_renderingThread != null && _renderingThread.IsAlive)
      {
        _renderingThread.Join();
      }
      NativeMethods.CloseFile();
      // LoadedFile is still needed here for its markup folder, so it is cleared only after the
      // resource cleanup.
      if(LoadedFile!=null)
      {
        string markupDataPath = LoadedFile.MarkupDataPath;  
        DeleteUnusedResources(markupDataPath);
      }
      LoadedFile = null;
      EmbeddedFile = null;
    }

    #region Погружение

    /// <summary>
    /// Освобождает все ресурсы, использованные этим <see cref="DrawingControllerBase" />.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Заканчивает рисование
    /// </summary>
    public void FinishRendering()
    {
      if (!IsFileLoaded)
      {
        return;
      }

      NativeMethods.FrameRenderingFinished();
    }

    /// <summary>
    /// Получает прогресс загрузки файла
    /// </summary>
    /// <returns></returns>
    public float GetLoadingProgress()
    {
      return NativeMethods.GetLoadingProgress();
    }

    /// <summary>
    /// Gets the progress.
    /// </summary>
    /// <param name="progress">The progress.</param>
    /// <param name="state">The state.</param>
    /// <returns></returns>
    public bool GetProgress(out float progress, out ProgressState state)
    {
      return NativeMethods.GetProgress(out progress, out state);
    }

    /// <summary>
    /// Gets the transformation in screen coordinate.
    /// </summary>
    /// <param name="deltaX">The delta X.</param>
    /// <param name="deltaY">The delta Y.</param>
    /// <param name="angle">The angle.</param>
    /// <param name="scale">The scale.</param>
    public void GetTransformationInScreenCoordinate(out double deltaX, out double deltaY, out double angle, out double scale)
    {
      NativeMethods.GetTransformationInScreenCoordinate(out deltaX, out deltaY, out angle, out scale);
    }

    /// <summary>
    ///     Sub-routine that has the job of loading a model file and converting it to a format 
    ///     suitable for display.
    /// </summary>
    /// <param name="file"></param>
    /// <param name="embeddedFile"></param>
    /// <param name="beforeLoadingAction"></param>
    /// <returns></returns>
    public Task LoadFile(IFile file, IFile embeddedFile, Action beforeLoadingAction)
    {
      Task task = Task.Factory.StartNew(
        () => LoadFileInternal(file, embeddedFile, beforeLoadingAction));
      _loadingTask = task;
      return task;
    }

    /// <summary>
    /// Sets the active tool.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="toolData">The tool data.</param>
    public void SetActiveTool(int id, IntPtr toolData = new IntPtr())
    {
      NativeMethods.SetActiveTool(id, toolData);
    }

    /// <summary>
    /// Gets the active tool.
    /// </summary>
    /// <returns></returns>
    public int GetActiveTool()
    {
      return NativeMethods.GetActiveTool();
    }

    /// <summary>
    /// Sets the loop tool.
    /// </summary>
    /// <param name="id">The id.</param>
    public void SetLoopTool(int id)
    {
      NativeMethods.SetLoopTool(id);
    }

    /// <summary>
    /// Gets the markup text scale.
    /// </summary>
    /// <returns></returns>
    public int GetMarkupTextScale()
    {
      return NativeMethods.GetMarkupTextScale();
    }

    /// <summary>
    /// Sets the markup text scale.
    /// </summary>
    /// <param name="val">The val.</param>
    public void SetMarkupTextScale(int val)
    {
      NativeMethods.SetMarkupTextScale(val);
    }

    /// <summary>
    /// Calculates the UI scale.
    /// </summary>
    /// <param name="DPI">The DPI.</param>
    /// <param name="autoScale">The auto scale.</param>
    /// <returns></returns>
    public int CalculateUIScale(int DPI, int autoScale)
    {
      return NativeMethods.CalculateUIScale(DPI, autoScale);
    }

    /// <summary>
    /// Gets the UI scale.
    /// </summary>
    /// <returns></returns>
    public int GetUIScale()
    {
      return NativeMethods.GetUIScale();
    }

    /// <summary>
    /// Sets the UI scale.
    /// </summary>
    /// <param name="val">The val.</param>
    public void SetUIScale(int val)
    {
      NativeMethods.SetUIScale(val);
    }

    /// <summary>
    /// Updates the self rotate entity.
    /// </summary>
    public void UpdateSelfRotateEntity()
    {
      NativeMethods.UpdateSelfRotateEntity();
    }

    /// <summary>
    /// Updates the matrix self rotate entity.
    /// </summary>
    public void UpdateMatrixSelfRotateEntity()
    {
      NativeMethods.UpdateMatrixSelfRotateEntity();
    }

    /// <summary>
    /// Gets the loop tool.
    /// </summary>
    /// <returns></returns>
    public int GetLoopTool()
    {
      return NativeMethods.GetLoopTool();
    }

    /// <summary>
    /// Gets the tool status.
    /// </summary>
    /// <returns></returns>
    public int GetToolStatus()
    {
      return NativeMethods.GetToolStatus();
    }

    /// <summary>
    /// Determines whether [is insert mode].
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [is insert mode]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsInsertMode()
    {
      return NativeMethods.IsInsertMode();
    }

    /// <summary>
    /// Determines whether [is edit mode].
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [is edit mode]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsEditMode()
    {
      return NativeMethods.IsEditMode();
    }

    /// <summary>
    /// Gets the get prompt id.
    /// </summary>
    /// <returns></returns>
    public int GetGetPromptId()
    {
      return NativeMethods.GetGetPromptID();
    }

    /// <summary>
    /// Gets the editable points count.
    /// </summary>
    /// <returns></returns>
    public int GetEditablePointsCount()
    {
      return NativeMethods.GetEditablePointsCount();
    }

    /// <summary>
    /// Gets the editable point.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="screenX">The screen X.</param>
    /// <param name="screenY">The screen Y.</param>
    /// <param name="flags">The flags.</param>
    /// <returns></returns>
    public bool GetEditablePoint(int index, out float screenX, out float screenY, out int flags)
    {
      return NativeMethods.GetEditablePoint(index, out screenX, out screenY, out flags);
    }

    /// <summary>
    /// Sets the editable point.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="screenX">The screen X.</param>
    /// <param name="screenY">The screen Y.</param>
    /// <param name="flags">The flags.</param>
    /// <returns></returns>
    public bool SetEditablePoint(int index, float screenX, float screenY, int flags)
    {
      return NativeMethods.SetEditablePoint(index, screenX, screenY, flags);
    }

    /// <summary>
    /// Selecteds the entity type.
    /// </summary>
    /// <returns></returns>
    public int SelectedEntityType()
    {
      return NativeMethods.SelectedEntityType();
    }

    /// <summary>
    /// Hits the type of the entity.
    /// </summary>
    /// <param name="screenX">The screen X.</param>
    /// <param name="screenY">The screen Y.</param>
    /// <param name="flags">The flags.</param>
    /// <returns></returns>
    public int HitEntityType(float screenX, float screenY, int flags)
    {
      return NativeMethods.HitEntityType(screenX, screenY, flags);
    }

    /// <summary>
    /// Hits the focus rect.
    /// </summary>
    /// <param name="screenX">The screen X.</param>
    /// <param name="screenY">The screen Y.</param>
    /// <returns></returns>
    public bool HitFocusRect(float screenX, float screenY)
    {
      return NativeMethods.HitFocusRect(screenX, screenY);
    }

    /// <summary>
    /// Selects the entity.
    /// </summary>
    /// <param name="screenX">The screen X.</param>
    /// <param name="screenY">The screen Y.</param>
    /// <param name="flags">The flags.</param>
    /// <returns></returns>
    public bool SelectEntity(float screenX, float screenY, int flags)
    {
      return NativeMethods.SelectEntity(screenX, screenY, flags);
    }

    /// <summary>
    /// Unselects the entity.
    /// </summary>
    /// <param name="flags">The flags.</param>
    /// <returns></returns>
    public bool UnselectEntity(int flags)
    {
      bool result = NativeMethods.UnselectEntity(flags);
      Redraw();
      return result;
    }

    /// <summary>
    /// Selects the last entity.
    /// </summary>
    /// <returns></returns>
    public bool SelectLastEntity()
    {
      return NativeMethods.SelectLastEntity();
    }

    /// <summary>
    /// Selecteds the entity finish editing.
    /// </summary>
    /// <param name="reselect">if set to <c>true</c> [reselect].</param>
    /// <returns></returns>
    public bool SelectedEntityFinishEditing(bool reselect)
    {
      return NativeMethods.SelectedEntityFinishEditing(reselect);
    }

    /// <summary>
    /// Selecteds the entity delete.
    /// </summary>
    public void SelectedEntityDelete()
    {
      NativeMethods.SelectedEntityDelete();

    }

    /// <summary>
    /// Sets the editable text.
    /// </summary>
    /// <param name="str">The STR.</param>
    /// <returns></returns>
    public bool SetEditableText(string str)
    {
      bool result = NativeMethods.SetEditableText(str);
      return result;
    }

    /// <summary>
    /// Gets the editable text.
    /// </summary>
    /// <returns></returns>
    [CanBeNull]
    public string GetEditableText()
    {
      return NativeMethods.GetEditableText();
    }

    /// <summary>
    /// Gets the ios memory info.
    /// </summary>
    /// <returns></returns>
    public string GetiOsMemoryInfo()
    {
      return NativeMethods.GetiOsMemoryInfo();
    }

    /// <summary>
    /// Sets the editable description.
    /// </summary>
    /// <param name="str">The STR.</param>
    /// <returns></returns>
    public bool SetEditableDescription(string str)
    {
      bool result = NativeMethods.SetEditableDescription(str);
      return result;
    }

    /// <summary>
    /// Sets the automatic description.
    /// </summary>
    /// <param name="str">The STR.</param>
    /// <returns></returns>
    public bool SetAutoDescription(string str)
    {
      bool result = NativeMethods.SetAutoDescription(str);
      return result;
    }

    /// <summary>
    /// Gets the editable description.
    /// </summary>
    /// <returns></returns>
    [CanBeNull]
    public string GetEditableDescription()
    {
      return NativeMethods.GetEditableDescription();
    }

    /// <summary>
    /// Sets the editable properties.
    /// </summary>
    /// <param name="props">The props.</param>
    /// <returns></returns>
    public bool SetEditableProperties(ObjectPropertyStruct props)
    {
      bool result = NativeMethods.SetEditableProperties(props);
      Redraw();
      return result;
    }

    /// <summary>
    /// Gets the editable properties.
    /// </summary>
    /// <returns></returns>
    public ObjectPropertyStruct GetEditableProperties()
    {
      return NativeMethods.GetEditableProperties();
    }

    /// <summary>
    /// Registers the tool status changed callback in the native core.
    /// </summary>
    public void SetToolStatusChangedCallback()
    {
      NativeMethods.ViewAPI_SetToolStatusChangedCallback(ToolStatusChangedCallback);
    }

    /// <summary>
    /// Called by the native core when the tool status changes.
    /// </summary>
    /// <param name="status">The tool status.</param>
    public void ToolStatusChangedCallback(int status)
    {
      ToolStatus tStatus = (ToolStatus)status;
      switch (tStatus)
      {
        case ToolStatus.TsUndefined:
          break;
        case ToolStatus.TsInsertBegin:
          break;
        case ToolStatus.TsEditBegin:
          break;
        case ToolStatus.TsEditEnd:
          break;
        case ToolStatus.TsEditDelete:
          break;
        case ToolStatus.TsEditCancel:
          break;
        case ToolStatus.TsPointInsert:
          break;
        case ToolStatus.TsPointChanged:
          break;
        case ToolStatus.TsPointDelete:
          break;
      }
    }

    /// <summary>
    /// Undoes the last change.
    /// </summary>
    public void Undo()
    {
      NativeMethods.Undo();
      // The event is raised after every call, whether or not the core had anything to undo. Redo
      // below does the same.
      if (ChangesUndone != null)
      {
        ChangesUndone(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Redoes the last undone change.
    /// </summary>
    public void Redo()
    {
      NativeMethods.Redo();
      if (ChangesRedone != null)
      {
        ChangesRedone(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called when [touch input changed].
    /// </summary>
    /// <param name="touchLocations">The touch locations.</param>
    /// <returns></returns>
    public bool OnTouchInputChanged(IEnumerable<TouchLocation> touchLocations)
    {
      bool viewChanged = false;
      ProcessTouches(touchLocations, (locations, count) => viewChanged = NativeMethods.OnTouchInputChanged(locations, count));
      return viewChanged;
    }

    /// <summary>
    /// Sets the animation.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="duration">The duration.</param>
    /// <param name="frames">The frames.</param>
    public void SetAnimation(int type, float duration, int frames)
    {
      NativeMethods.SetAnimation(type, duration, frames);
    }

    /// <summary>
    /// Needs the start animation.
    /// </summary>
    /// <param name="duration">The duration.</param>
    /// <returns></returns>
    public bool NeedStartAnimation(out float duration)
    {
      return NativeMethods.NeedStartAnimation(out duration);
    }

    /// <summary>
    /// Animations the step.
    /// </summary>
    /// <returns></returns>
    public bool AnimationStep()
    {
      bool result = NativeMethods.AnimationStep();
      Redraw();
      return result;
    }

    /// <summary>
    /// Switches the state of the camera.
    /// </summary>
    public void SwitchCameraState()
    {
      NativeMethods.SwitchCameraState();
    }

    /// <summary>
    /// Called when touch input ended.
    /// </summary>
    /// <param name="touchLocations">The touch locations.</param>
    public void OnTouchInputEnded(IEnumerable<TouchLocation> touchLocations)
    {
      ProcessTouches(touchLocations, NativeMethods.OnTouchInputEnded);
    }

    /// <summary>
    /// Called when touch input started.
    /// </summary>
    /// <param name="touchLocations">The touch locations.</param>
    public void OnTouchInputStarted(IEnumerable<TouchLocation> touchLocations)
    {
      ProcessTouches(touchLocations, NativeMethods.OnTouchInputStarted);
    }

    /// <summary>
    /// Called after touch input processing.
    /// </summary>
    /// <returns></returns>
    public bool OnPostTouchInput()
    {
      return NativeMethods.OnPostTouchInput();
    }

    /// <summary>
    /// Рисует
    /// </summary>
    public void Render()
    {
      // No-op until a file is loaded, so frames drawn by the GL view before or during loading
      // never reach the core. StartRendering and FinishRendering use the same guard.
      if (!IsFileLoaded)
      {
        return;
      }

      NativeMethods.DrawSpace();
    }

    /// <summary>
    /// Восстанавливает положение камеры в начальное
    /// </summary>
    public void ResetView()
    {
      NativeMethods.ResetView();
    }

    /// <summary>
    /// Выбор листа (layout).
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="notify">if set to <c>true</c> [notify].</param>
    /// <returns></returns>
    public int SelectLayout(int index, bool notify = true)
    {
      int result = 0;
      // Only index >= Layouts.Count is rejected here; other values go to the core unchanged.
      if (index >= Layouts.Count)
      {
        return result;
      }
      // The old layout's markup is written only if it changed, before the core switches layout and
      // the active scene moves.
      if (AppEdition.IsMarkupAllowed)
      {
        IntPtr markupSceneContext = MarkupController.GetActiveMarkUpScene();
        if (MarkupController.IsActiveMarkUpSceneChanged())
        {
          SaveMarkupScene(markupSceneContext);
        }
      }
      NativeMethods.SelectLayout(index);
      if (AppEdition.IsMarkupAllowed)
      {
        IntPtr activeMarkupSceneContext = MarkupController.GetActiveMarkUpScene();
        // Returns 0 when no markup load was attempted, 1 when the new layout had no active scene
        // and loading one failed, and 2 when one was loaded.
        if (activeMarkupSceneContext == IntPtr.Zero)
        {
          result = 1;
          if (LoadMarkupScene())
          {
            result = 2;
          }
        }
      }
      if (notify)
      {
        Redraw();
      }
      return result;
    }

    /// <summary>
    /// Выбор вида.
    /// </summary>
    /// <param name="index">The index.</param>
    public void SelectView(int index)
    {
      if (index >= Views.Count)
      {
        return;
      }
      // The old view's markup is always passed to SaveMarkupScene, which applies its own save
      // rules.
      IntPtr markupSceneContextForOldView = IntPtr.Zero;
      if (AppEdition.IsMarkupAllowed)
      {
        markupSceneContextForOldView = MarkupController.GetActiveMarkUpScene();
        SaveMarkupScene(markupSceneContextForOldView);
      }
      NativeMethods.SelectView(index);
      if (AppEdition.IsMarkupAllowed)
      {
        IntPtr activeMarkupSceneContext = MarkupController.GetActiveMarkUpScene();
        // Markup is loaded only when switching views changed the active scene and left no active
        // scene. A view that shares the old scene keeps it as it is.
        if (markupSceneContextForOldView != activeMarkupSceneContext && 
            activeMarkupSceneContext == IntPtr.Zero)
        {
          LoadMarkupScene();
        }
      }
      Redraw();
    }

    /// <summary>
    /// Устанавливает цвет фона
    /// </summary>
    /// <param name="color">The цвет фона.</param>
    public void SetBackgroundColor(DrawingBackgroundColor color)
    {
      if (!IsFileLoaded)
      {
        return;
      }
      if (!NativeMethods.IsFileVectorized())
      {
        return;
      }
      switch (color)
      {
        // Components are passed in the 0 to 255 range. Nothing is changed until a file is loaded
        // and vectorized.
        case DrawingBackgroundColor.White:
          NativeMethods.SetBackgroundColor(254, 255, 255);
          break;
        case DrawingBackgroundColor.Beige:
          NativeMethods.SetBackgroundColor(232, 218, 170);
          break;
        case DrawingBackgroundColor.Gray:
          NativeMethods.SetBackgroundColor(127, 128, 128);
          break;
        case DrawingBackgroundColor.DarkBlue:
          NativeMethods.SetBackgroundColor(33, 40, 48);
          break;
        case DrawingBackgroundColor.Blue:
          NativeMethods.SetBackgroundColor(20, 20, 118);
          break;
        case DrawingBackgroundColor.Black:
          NativeMethods.SetBackgroundColor(0, 0, 1);
          break;
      }
      Redraw();
    }

    /// <summary>
    /// Устанавливает цвет фона чертежа.
    /// </summary>
    /// <param name="r">The red.</param>
    /// <param name="g">The green.</param>
    /// <param name="b">The blue.</param>
    public void SetBackgroundColor(int r, int g, int b)
    {
      // The colour is always passed to the core, even with no file loaded. Only the redraw waits
      // for a loaded, vectorized file.
      NativeMethods.SetBackgroundColor(r, g, b);
      if (!IsFileLoaded)
      {
        return;
      }
      if (!NativeMethods.IsFileVectorized())
      {
        return;
      }
      Redraw();
    }

    /// <summary>
    /// Задает определенный вид нахождения камеры по отношению к виртуальной модели.
    /// </summary>
    /// <param name="standardView">The standard view.</param>
    public void SetStandardView(StandardView standardView)
    {
      if (!IsFileLoaded)
      {
        return;
      }
      NativeMethods.SelectStandardView((int)standardView);
      Redraw();
    }

    /// <summary>
    /// Sets the size of the view.
    /// </summary>
    /// <param name="viewWidth">Width of the view.</param>
    /// <param name="viewHeight">Height of the view.</param>
    public void SetViewSize(int viewWidth, int viewHeight)
    {
      NativeMethods.SetViewSize(viewWidth, viewHeight);
    }

    /// <summary>
    /// Начинает рисование кадра. Вызов этого метода предшествует собственно отрисовке
    /// кадра на экране.
    /// </summary>
    public void StartRendering()
    {
      if (!IsFileLoaded)
      {
        return;
      }

      NativeMethods.FrameRenderingStarted();
    }

    /// <summary>
    ///  Устанавливает видимость всех слоев.
    /// </summary>
    /// <param name="visible">if set to <c>true</c> [visible].</param>
    public void MakeAllLAyersVisible(bool visible)
    {
      // The loop bound comes from the core. It relies on _layers having been filled by GetLayers
      // with the same count.
      int count = NativeMethods.GetLayersCount();
      for (int i = 0; i < count; i++)
      {
        // The handler is detached while Visible is set, so it does not call SelectLayer and Redraw
        // once per layer. One native bulk call and one redraw follow instead.
        _layers[i].LayerVisibilityChanged -= OnLayerVisibilityChanged;
        _layers[i].Visible = visible;
        _layers[i].LayerVisibilityChanged += OnLayerVisibilityChanged;
      }
      NativeMethods.LayersAllVisible(visible);
      Redraw();
    }

    /// <summary>
    /// Inverts visibility of all layers.
    /// </summary>
    public void InvertLayersVisibility()
    {
      int count = NativeMethods.GetLayersCount();
      for (int i = 0; i < count; i++)
      {
        // Same detach-and-reattach as MakeAllLAyersVisible. The managed flags are flipped one by
        // one, and the core is inverted in one call, so both stay in step.
        _layers[i].LayerVisibilityChanged -= OnLayerVisibilityChanged;
        _layers[i].Visible = !_layers[i].Visible;
        _layers[i].LayerVisibilityChanged += OnLayerVisibilityChanged;
      }
      NativeMethods.InvertLayersVisibility();
      Redraw();
    }

    /// <summary>
    /// Invisible layers show as transparency
    /// </summary>
    /// <returns></returns>
    public bool IsInvisibleLayersTransparent()
    {
      return NativeMethods.IsInvisibleLayersTransparent();
    }

    /// <summary>
    /// Invisible layers show as transparency
    /// </summary>
    /// <param name="transparent">if set to <c>true</c> [transparent].</param>
    public void SetInvisibleLayersTransparent(bool transparent)
    {
      NativeMethods.SetInvisibleLayersTransparent(transparent);
      Redraw();
    }

    /// <summary>
    /// Gets the BIM props count.
    /// </summary>
    /// <returns></returns>
    public int GetBIMPropsCount()
    {
      return NativeMethods.GetBIMPropsCount();
    }

    /// <summary>
    /// Gets the BIM property.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public string GetBIMProperty(int index)
    {
      return NativeMethods.GetBIMProperty(index);
    }

    /// <summary>
    /// Determines whether [is markup visible].
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [is markup visible]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsMarkupVisible()
    {
      return NativeMethods.IsMarkupVisible();
    }

    /// <summary>
    /// Sets the markup visible.
    /// </summary>
    /// <param name="visible">if set to <c>true</c> [visible].</param>
    public void SetMarkupVisible(bool visible)
    {
      NativeMethods.SetMarkupVisible(visible);
      Redraw();
    }

    /// <summary>
    /// Увеличивает по размерам чертеж или модель под размер экрана прибора
    /// </summary>
    public void ZoomExtents()
    {
      NativeMethods.ZoomExtents();
    }

    /// <summary>
    /// Sets the view matrix.
    /// </summary>
    /// <param name="matrix">The matrix.</param>
    /// <returns></returns>
    public bool SetViewMatrix(float[] matrix)
    {
      // The length is taken from the array, so a null matrix throws before the native call.
      return NativeMethods.SetViewMatrix(matrix, matrix.Length);
    }

    /// <summary>
    /// Gets the view matrix.
    /// </summary>
    /// <returns></returns>
    [CanBeNull]
    public float[] GetViewMatrix()
    {
      // The view matrix is 16 floats, a 4x4 matrix. null means the core could not supply it.
      var matrix = new float[16];
      if (!NativeMethods.GetViewMatrix(matrix, matrix.Length))
      {
        return null;
      }

      return matrix;
    }

    /// <summary>
    /// Gets the low memory warning level.
    /// </summary>
    /// <returns></returns>
    public int GetLowMemoryWarningLevel()
    {
      int result = NativeMethods.GetLowMemoryWarningLevel();
      return result;
    }

    /// <summary>
    /// Gets the size of the scene.
    /// </summary>
    /// <param name="sizeX">The size X.</param>
    /// <param name="sizeY">The size Y.</param>
    /// <param name="sizeZ">The size Z.</param>
    public void GetSceneSize(out double sizeX, out double sizeY, out double sizeZ)
    {
      NativeMethods.GetSceneSize(out sizeX, out sizeY, out sizeZ);
    }

    /// <summary>
    /// Gets the scene extents scale.
    /// </summary>
    /// <param name="scaleX">The scale X.</param>
    /// <param name="scaleY">The scale Y.</param>
    public void GetSceneExtentsScale(out double scaleX, out double scaleY)
    {
      NativeMethods.GetSceneExtentsScale(out scaleX, out scaleY);
    }

    /// <summary>
    /// Gets the size of the backing buffer.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public void GetBackingSize(out float width, out float height)
    {
      NativeMethods.GetBackingSize(out width, out height);
    }

    /// <summary>
    /// Gets the background color.
    /// </summary>
    /// <param name="r">The red.</param>
    /// <param name="g">The green.</param>
    /// <param name="b">The blue.</param>
    public void GetBackgroundColor(out int r, out int g, out int b)
    {
      NativeMethods.GetBGColor(out r, out g, out b);
    }

    /// <summary>
    /// Gets the background alpha.
    /// </summary>
    /// <returns></returns>
    public int GetBackgroundAlpha()
    {
      int result;
      NativeMethods.GetBGalpha(out result);
      return result;
    }

    /// <summary>
    /// Устанавливает параметры камеры
    /// </summary>
    /// <param name="xRotationAdd">Изменение угла обзора камеры относительно горизонтальной плоскости</param>
    /// <param name="yRotationAdd">Изменение угла обзора камеры относительно вертикальной плоскости</param>
    /// <param name="scaleFactorMult">Изменение масштабного коэффициента</param>
    /// <param name="xTranslationAdd">Изменение смещения камеры относительно горизонтальной плоскости</param>
    /// <param name="yTranslationAdd">Изменение смещения камеры относительно вертикальной плоскости</param>
    public void ChangeView(float xRotationAdd, float yRotationAdd, float scaleFactorMult, float xTranslationAdd, float yTranslationAdd)
    {
      NativeMethods.ChangeView(xRotationAdd, yRotationAdd, scaleFactorMult, xTranslationAdd, yTranslationAdd);
    }

    /// <summary>
    /// Creates the editable object marker texture.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="bitsPixel">The bits pixel.</param>
    /// <returns></returns>
    public bool CreateEditableObjectMarkerTexture(IntPtr context, byte[] pixels, int width, int height, int bitsPixel)
    {
      // The byte count is taken from pixels.Length, so a null array throws before the native call.
      return NativeMethods.CreateEditableObjectMarkerTexture(context, pixels, pixels.Length, width, height, bitsPixel);
    }

    /// <summary>
    /// Creates the editable object label texture.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="bitsPixel">The bits pixel.</param>
    /// <returns></returns>
    public bool CreateEditableObjectLebelTexture(IntPtr context, byte[] pixels, int width, int height, int bitsPixel)
    {
      return NativeMethods.CreateEditableObjectLebelTexture(context, pixels, pixels.Length, width, height, bitsPixel);
    }

    public void SavePng(string fileName, byte[] image, int width, int height, float scale, float rectX, float rectY, float rectW, float rectH)
    {
      NativeMethods.SavePNG(fileName, image, image.Length, width, height, scale, rectX, rectY, rectW, rectH);
    }

    /// <summary>
    /// Updates the entity label texture.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="force">if set to <c>true</c> [force].</param>
    /// <param name="createTextureFromHtml">if set to <c>true</c> [create texture from HTML].</param>
    public void UpdateEntityLabelTexture(IntPtr context, bool force, bool createTextureFromHtml = false)
    {
      if (IsEditableObjectNeedLabelTexture(context) || force)
      {
        // HTML labels are built on a pool thread and followed by RedrawGlView. The marker texture
        // below is still created synchronously on the calling thread.
        if (createTextureFromHtml)
        {
          Task.Factory.StartNew(() =>
                                {
                                  CreateEntityLabelTexture(context, true);
                                  if (RedrawGlView != null)
                                  {
                                    RedrawGlView(this, EventArgs.Empty);
                                  }
                                });
        }
        else
        {
          CreateEntityLabelTexture(context);
        }
      }
      if(IsEditableObjectNeedMarkerTexture(context) || force)
      {
        CreateEntityMarkerTexture(context);
      }
    }

    /// <summary>
    /// Updates the entity label textures.
    /// </summary>
    /// <param name="createTextureFromHtml">if set to <c>true</c> [create texture from HTML].</param>
    public void UpdateEntityLabelTextures(bool createTextureFromHtml = false)
    {
      IntPtr prevContext = MarkupController.GetActiveMarkUpScene();
      var editableObjects = MarkupController.GetEditableObjectsFromScene(prevContext, false);
      // Only hypermark objects that need a label texture are processed. With none, the method
      // returns before any texture work.
      var hypermarks = editableObjects.Where(item => MarkupController.GetEditableObjectStruct(item).Type == CommandID.Hypermark && IsEditableObjectNeedLabelTexture(item)).ToArray();
      if(!hypermarks.Any())
      {
        return;
      }
      // On the HTML path only label textures are built, on a pool thread. RedrawGlView is raised
      // once when they are done.
      if (createTextureFromHtml)
      {
        Task.Factory.StartNew(() =>
                              {
                                  // Holds _loker for the whole batch. IsOpenGlViewInitialized,
                                  // IsFileLoaded and GetAllMarkupResources use the same lock, so
                                  // they block until all label textures are built.
                                  lock (_loker)
                                  {
                                      foreach (var context in hypermarks)
                                      {
                                          CreateEntityLabelTexture(context, true);
                                      }
                                      if (RedrawGlView != null)
                                      {
                                          RedrawGlView(this, EventArgs.Empty);
                                      }
                                  }
                              });
      }

      else
      {
        foreach (var context in hypermarks)
        {
          CreateEntityLabelTexture(context);
          if(IsEditableObjectNeedMarkerTexture(context))
          {
            CreateEntityMarkerTexture(context);
          }
        }
      }
    }

    /// <summary>
    /// Determines whether [is editable object need label texture] [the specified context].
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns>
    ///   <c>true</c> if [is editable object need label texture] [the specified context]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsEditableObjectNeedLabelTexture(IntPtr context)
    {
      return NativeMethods.IsEditableObjectNeedLebelTexture(context);
    }

    /// <summary>
    /// Determines whether [is editable object need marker texture] [the specified context].
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns>
    ///   <c>true</c> if [is editable object need marker texture] [the specified context]; otherwise, <c>false</c>.
    /// </returns>
    public bool IsEditableObjectNeedMarkerTexture(IntPtr context)
    {
      return NativeMethods.IsEditableObjectNeedMarkerTexture(context);
    }

    /// <summary>
    /// Sets the type of the GL navigator.
    /// </summary>
    /// <param name="type">The type.</param>
    public void SetGLNavigatorType(int type)
    {
      // Both native navigators get the same type.
      NativeMethods.setGLNavigatorType(type);
      NativeMethods.setGLNavigatorType2(type);
    }

    /// <summary>
    /// Sets the GL navigator coordinates.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="z">The z.</param>
    /// <param name="type">The type.</param>
    public void SetGLNavigatorCoordinates(double x, double y, double z, int type)
    {
      NativeMethods.setGLNavigatorCoordinates(x, y, z, type);
    }

    /// <summary>
    /// Sets the GL navigator coordinates2.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <param name="z">The z.</param>
    /// <param name="type">The type.</param>
    public void SetGLNavigatorCoordinates2(double x, double y, double z, int type)
    {
      NativeMethods.setGLNavigatorCoordinates2(x, y, z, type);
    }

    /// <summary>
    /// Устанавливает угол обзора камеры
    /// </summary>
    /// <param name="angle">Новое значение угла</param>
    public void SetGLNavigatorAngle(double angle)
    {
      NativeMethods.setGLNavigatorAngle(angle);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is GL navigator animated.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is GL navigator animated; otherwise, <c>false</c>.
    /// </value>
    public bool IsGLNavigatorAnimated()
    {
      return NativeMethods.IsGLNavigatorAnimated();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is GL navigator animated2.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is GL navigator animated2; otherwise, <c>false</c>.
    /// </value>
    public bool IsGLNavigatorAnimated2()
    {
      return NativeMethods.IsGLNavigatorAnimated2();
    }

    /// <summary>
    /// GLs the navigator make animation step.
    /// </summary>
    public void GLNavigatorMakeAnimationStep()
    {
      NativeMethods.GLNavigatorMakeAnimationStep();
    }

    /// <summary>
    /// GLs the navigator make animation step2.
    /// </summary>
    public void GLNavigatorMakeAnimationStep2()
    {
      NativeMethods.GLNavigatorMakeAnimationStep2();
    }

    /// <summary>
    /// Устанавливает путь для лог файла, imsidesign.log
    /// По умолчанию записи сохраняются в TEMP
    /// </summary>
    /// <param name="path">The path.</param>
    public void SetLogPath(string path)
    {
      NativeMethods.SetLogPath(path);
    }
    /// <summary>
    /// Gets the active markup scene data.
    /// </summary>
    /// <returns>
    /// The markup scene, or <c>null</c> if saving is not allowed or there is no active scene.
    /// </returns>
    [CanBeNull]
    public CMarkupScene GetMarkupScene()
    {
      // null when the edition cannot save, when no file is loaded, or when no markup scene is
      // active.
      if (!AppEdition.IsSaveAllowed || LoadedFile == null)
      {
        return null;
      }
      IntPtr scenecontext = MarkupController.GetActiveMarkUpScene();
      if (scenecontext == IntPtr.Zero)
      {
        return null;
      }
      var markupScene = new CMarkupScene();
      markupScene.GetDataFromCore(this, scenecontext);
      return markupScene;
    }


    /// <summary>
    /// Gets the entity screen points.
    /// </summary>
    /// <param name="ids">The ids.</param>
    /// <param name="pointsX">The points X.</param>
    /// <param name="pointsY">The points Y.</param>
    /// <param name="size">The size.</param>
    public void GetMarkupSceneCoordinateMap(int[] ids, float[] pointsX, float[] pointsY, int size)
    {
      NativeMethods.GetMarkupSceneCoordinateMap(ids, pointsX, pointsY, size);
    }

    /// <summary>
    /// Sets the windows view transform.
    /// </summary>
    /// <param name="scaleX">The scale X.</param>
    /// <param name="scaleY">The scale Y.</param>
    /// <param name="scaleZ">The scale Z.</param>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    public void SetWindowsViewTransform(double scaleX, double scaleY, double scaleZ, double x, double y)
    {
      NativeMethods.SetWindowsViewTransform(scaleX, scaleY, scaleZ, x, y);
    }

    /// <summary>
    /// Раньше при сохранении разметки удаляли дублирующиеся ресурсы. Теперь нельзя, так как есть
    /// несколько видов (PDF)
    /// Этот метод нужен для того, чтобы при перезагрузке файла очищать ресурсы, которые
    /// больше низачем не используются
    /// </summary>
    /// <param name="markupDataPath">The markup data path.</param>
    [NotNull]
    public Tuple<int, List<CMarkupAttachedResource>> GetAllMarkupResources(string markupDataPath)
    {
      lock (_loker)
      {
        var resources = new List<CMarkupAttachedResource>();
        // Scans every *.xml file in the directory part of markupDataPath. Files that fail to parse
        // or deserialize to null are skipped silently.
        string directory = Path.GetDirectoryName(markupDataPath);
        if (directory == null || !Directory.Exists(directory))
        {
          return new Tuple<int, List<CMarkupAttachedResource>>(0, resources);
        }
        var files = Directory.GetFiles(directory, "*.xml");
        foreach (var file in files)
        {
          try
          {
            var markup = (CMarkupScene)CommonHelper.LoadXml(file, typeof(CMarkupScene));
            if (markup == null)
            {
              continue;
            }
            foreach (var entity in markup.Entities)
            {
              resources.AddRange(entity.AttachedResources);
            }
          }
          catch (Exception) {}
        }
        // Item1 is the number of XML files plus the number of resources found. For example, 3
        // files referencing 4 resources give 7. Item2 holds the resources themselves and may
        // contain duplicates.
        return new Tuple<int, List<CMarkupAttachedResource>>(files.Count() + resources.Count(), resources);
      }
    }
    /// <summary>
    /// Deletes the unused resources.
    /// </summary>
    /// <param name="markupDataPath">The markup data path.</param>
    public void DeleteUnusedResources(string markupDataPath)
    {
      if (string.IsNullOrEmpty(markupDataPath) || !Directory.Exists(markupDataPath))
      {
        return;
      }
      Tuple<int, List<CMarkupAttachedResource>> resourcesFromXmls = GetAllMarkupResources(markupDataPath);
      // Resource paths are resolved against markupDataPath and compared as exact, case-sensitive
      // strings with the files found on disk.
      var resources = resourcesFromXmls.Item2.Select(item => Path.Combine(markupDataPath, item.Path)).ToList();

      //deleting unreferenced media files in markup folder
      var filePaths = Directory.GetFiles(markupDataPath, "*.*", SearchOption.AllDirectories);
      // Every file under the folder, including subfolders, that no markup XML references is a
      // candidate. Only .jpg, .wav and .mov files are deleted, with the extension matched
      // case-insensitively, and all other files are kept.
      foreach (var filePath in filePaths.Where(i => !resources.Contains(i)))
      {
        string extension = Path.GetExtension(filePath);
        if(extension == null)
        {
          continue;
        }
        var exptionsArray = new List<string> { ".jpg", ".wav", ".mov" };
        if (exptionsArray.Contains(extension.ToLowerInvariant()))
        {
          File.Delete(filePath);
        }
      }

    }

    /// <summary>
    /// Помещает текущий документ в стек документов
    /// </summary>
    /// <returns></returns>
    public bool PushDocument()
    {
      // The current edit is finished without reselecting before the push, so it is committed to
      // the document being stacked.
      SelectedEntityFinishEditing(false);
      return NativeMethods.PushDocument();
    }

    /// <summary>
    /// Возврат к предыдущему документу из стека
    /// </summary>
    /// <returns></returns>
    public bool PopDocument()
    {
      return NativeMethods.PopDocument();
    }

    /// <summary>
    /// Точный возврат к структуре с заданным именем файла
    /// </summary>
    /// <param name="fileName">Имя файла</param>
    /// <returns></returns>
    public bool PopDocumentExact(string fileName)
    {
      return NativeMethods.PopDocumentExact(fileName);
    }

    /// <summary>
    /// Размер стека файлов
    /// </summary>
    /// <returns></returns>
    public int DocumentsStackSize()
    {
      return NativeMethods.DocumentsStackSize();
    }
    /// <summary>
    /// Создает пустую модель с заданными экстентами
    /// </summary>
    /// <param name="minExtents">The minimum extents.</param>
    /// <param name="maxExtents">The maximum extents.</param>
    /// <param name="defaultProps">The default props.</param>
    /// <returns></returns>
    public bool CreateEmptyModel(double[] minExtents, double[] maxExtents, ObjectPropertyStruct defaultProps)
    {
      // Marks a file as loaded without setting LoadedFile. Markup and punch-list saving, which
      // need LoadedFile, therefore stay inactive for the empty model.
      if (NativeMethods.CreateEmptyModel(minExtents, maxExtents))
      {
        IntPtr initialMarkupContext = MarkupController.GetActiveMarkUpScene();
        // The new model's markup scene gets the caller's defaults before navigation switches to
        // first person.
        MarkupController.SetMarkUpSceneDefaultEditableProperties(initialMarkupContext, defaultProps);
        DeviceMotionManager.State = NavigatorStates.FirstPerson;
        IsFileLoaded = true;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Sets the initial orientation.
    /// </summary>
    /// <param name="angle">The angle.</param>
    public void SetInitialOrientation(int angle)
    {
      NativeMethods.SetInitialOrientation(angle);
    }

    /// <summary>
    /// Sets the layouts count.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <returns></returns>
    public int SetLayoutsCount(int count)
    {
      return NativeMethods.SetLayoutsCount(count);
    }

    /// <summary>
    /// Заполняет список имен листов.
    /// </summary>
    /// <param name="isPdf">if set to <c>true</c> [is PDF].</param>
    public void GetLayoutNames(bool isPdf = false)
    {
      int count = NativeMethods.GetLayoutsCount();
      if (isPdf)
      {
        // PDF layout names are requested with indices 1 to count, other files with 0 to count-1.
        for (int i = 1; i <= count; i++)
        {
          string layout = NativeMethods.GetLayoutName(i);
          // Names are appended, so the list must be cleared first or duplicates pile up.
          // LoadFileInternal clears it before loading.
          _layouts.Add(layout);
        }
      }
      else
      {
        for (int i = 0; i < count; i++)
        {
          string layout = NativeMethods.GetLayoutName(i);
          _layouts.Add(layout);
        }
      }
    }

    /// <summary>
    /// Gets the missings count.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    public int GetMissingsCount(int type)
    {
      return NativeMethods.GetMissingsCount(type);
    }

    /// <summary>
    /// Gets the name of the missing.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public string GetMissingName(int type, int index)
    {
      string result = NativeMethods.GetMissingName(type, index);
      return result;
    }

    /// <summary>
    /// Gets the name of the unit.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public string GetUnitName(int value)
    {
      // A value outside 0 to 20 throws IndexOutOfRangeException.
      return _arrayUnitsName[value];
    }

    /// <summary>
    /// Gets the name of the unit full.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public string GetUnitFullName(int value)
    {
      // For example, GetUnitFullName(0) gives "(-) By Drawing", and GetUnitFullName(6) gives "(m)
      // Meters".
      return string.Format(CultureInfo.InvariantCulture, "({0}) {1}", _arrayUnitsAlias[value], _arrayUnitsName[value]);
    }

    /// <summary>
    /// Gets the name of the units full.
    /// </summary>
    /// <returns></returns>
    [NotNull]
    public List<string> GetUnitFullNames()
    {
      // Returns the live list, not a copy, so a caller's changes also alter UnitsFormats. The
      // other unit and angle getters below behave the same way.
      return _unitsFullName;
    }

    /// <summary>
    /// Gets the name of the angular full.
    /// </summary>
    /// <returns></returns>
    [NotNull]
    public List<string> GetAngularFullNames()
    {
      return _angularFullName;
    }

    /// <summary>
    /// Gets the unit type formats.
    /// </summary>
    /// <returns></returns>
    [NotNull]
    public List<string> GetUnitTypeFormats()
    {
      return _unitTypeFormat;
    }

    /// <summary>
    /// Gets the unit space sorting.
    /// </summary>
    /// <returns></returns>
    [NotNull]
    public List<int> GetUnitSpaceSorting()
    {
      return _unitsSpaceSorting;
    }

    /// <summary>
    /// Gets the unit type format sorting.
    /// </summary>
    /// <returns></returns>
    [NotNull]
    public List<int> GetUnitTypeFormatSorting()
    {
      return _unitTypeFormatSorting;
    }

    /// <summary>
    /// Gets the unit dimension sortings.
    /// </summary>
    /// <returns></returns>
    [NotNull]
    public List<int> GetUnitDimensionSortings()
    {
      return _unitsDimensionSorting;
    }

    /// <summary>
    /// Gets the name of the unit.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    public string GetUnitAlias(int value)
    {
      return _arrayUnitsAlias[value];
    }

    /// <summary>
    /// Gets the name of the angular full.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    [NotNull]
    public string GetAngularFullName(int value)
    {
      // Valid values are 0 to 4; any other value throws ArgumentOutOfRangeException.
      return _angularFullName[value];
    }

    /// <summary>
    /// Gets the type of the unit type format.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns></returns>
    [NotNull]
    public string GetUnitTypeFormat(int value)
    {
      return _unitTypeFormat[value];
    }
    #region GLNavigatorLocking

    /// <summary>
    /// Блокирует функции GL-навигатора по маске
    /// </summary>
    /// <param name="mask">Флаги блокировки навигатора</param>
    public void LockGLNavigator(LockingMask mask)
    {
      NativeMethods.lockGLNavigator((uint)mask);
    }

    /// <summary>
    /// Снимает блокировку функций GL-навигатора по маске
    /// </summary>
    /// <param name="mask">Флаги блокировки навигатора</param>
    public void UnlockGLNavigator(LockingMask mask)
    {
      NativeMethods.unlockGLNavigator((uint)mask);
    }

    /// <summary>
    /// Gets the GL navigation locking flags.
    /// </summary>
    /// <returns></returns>
    public uint GetGLNavigatorLockingFlags()
    {
      return NativeMethods.getGLNavigatorLockingFlags();
    }

    #endregion

    /// <summary>
    /// Creates a texture from the image and returns its id.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="size">The size.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="bitsPixel">The bits per pixel.</param>
    /// <returns></returns>
    public int CreateTextureAndGetId(byte[] image, int size, int width, int height, int bitsPixel)
    {
      return NativeMethods.CreateTextureAndGetId(image, size, width, height, bitsPixel);
    }

    /// <summary>
    /// Destroys the texture.
    /// </summary>
    /// <param name="textureId">The texture id.</param>
    /// <returns></returns>
    public bool DestroyTexture(int textureId)
    {
      return NativeMethods.DestroyTexture(textureId);
    }

    /// <summary>
    /// Deletes the existing map.
    /// </summary>
    /// <returns></returns>
    public bool DeleteExistingMap()
    {
      var markupScene = GetMarkupScene();
      bool returnValue = false;
      if (markupScene == null)
      {
        return false;
      }
      // Every calibration-map entity is deleted by selecting it and then deleting the selection.
      // Returns true if at least one was removed, and redraws in either case.
      var entities = markupScene.Entities.Where(item => item.Type == CommandID.CalibrationMapScaleAndRotate);
      foreach (var entity in entities)
      {
        MarkupController.SelectEditableObject(entity.ID);
        SelectedEntityDelete();
        returnValue = true;
      }
      Redraw();
      return returnValue;
    }

    /// <summary>
    /// Only raises NeedRedraw. With no subscriber nothing is redrawn.
    /// </summary>
    public void Redraw()
    {
      if (NeedRedraw != null)
      {
        NeedRedraw(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Determines whether vectorizing is in progress.
    /// </summary>
    /// <returns></returns>
    public bool IsVectorizingInProgress()
    {
      return NativeMethods.IsVectorizingInProgress();
    }

    /// <summary>
    /// Загружает из файла разметку для текущей сцены. Если активной сцены разметки нет,
    /// она создается и активируется.
    /// </summary>
    /// <param name="bForce">if set to <c>true</c> [b force].</param>
    /// <returns></returns>
    public bool LoadMarkupScene(bool bForce = false)
    {
      // Without a loaded file or markup path nothing is loaded, and no scene is created.
      if (LoadedFile == null || LoadedFile.MarkupDataPath == null)
      {
        return false;
      }
      IntPtr scenecontext = MarkupController.GetActiveMarkUpScene();
      bool doUpdate = false;
      // When no scene is active, one is created for the current scene and activated, so the method
      // always updates in that case. bForce only matters when a scene already exists.
      if (scenecontext == IntPtr.Zero)
      {
        scenecontext = MarkupController.AddMarkUpSceneForCurrentScene(LoadedFile.MarkupDataPath);
        MarkupController.ActivateMarkupScene(scenecontext);
        doUpdate = true;
      }
      if (bForce && scenecontext != IntPtr.Zero)
      {
        doUpdate = true;
      }
      if (!doUpdate)
      {
        return false;
      }
      bool readFailed;
      var data = GetMarkupSceneFromFile(scenecontext, true, out readFailed);

      if (data != null)
      {
        data.PostMarkupDataToCore(this, scenecontext);
        // The scene is marked unchanged right after posting, so data just read from file is not
        // seen as unsaved by SelectLayout.
        MarkupController.SetActiveMarkUpSceneChanged(false);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Determines whether the specified file is loaded.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <returns></returns>
    public bool IsLoaded(string fileName)
    {
      // A file counts as loaded only if the core holds it under that name, has vectorized it, and
      // loading was not aborted.
      return NativeMethods.IsFileLoaded(fileName) && NativeMethods.IsFileVectorized() && !NativeMethods.IsFileLoadingAborted();
    }
    #endregion

    #endregion

    #region Привате методы

    /// <summary>
    /// Background routine that vectorizes the model bodies and then applies the requested
    /// render mode.
    /// </summary>
    /// <param name="param">The requested render mode.</param>
    // ReSharper disable once SuggestBaseTypeForParameter
    private void RenderingThreadFunc(object param)
    {
      IsRendering = true;
      IsVectorizingBody = true;
      // The try/finally resets the flags on every path, including abort and failure. A stale
      // _isClosingFile or _abortRendering would otherwise make the next load or vectorization look
      // aborted.
      try
      {
        if(FileBodyVectorizationStarted!=null)
        {
          FileBodyVectorizationStarted(this, EventArgs.Empty);
        }
        if (!VectorizeBody())
        {
          // The partial body scene is discarded on any failure. Only a stop caused by closing the
          // file also resets the GL data and detaches the view.
          NativeMethods.ResetBodyScene();
          // A stop that was requested, whether by the core, by CloseFile or by _abortRendering, is
          // reported as aborted. Any other failure is reported as failed.
          if (NativeMethods.IsBodyVectorizationAborted() || _isClosingFile || _abortRendering)
          {
            if (_isClosingFile)
            {
              NativeMethods.ResetGLData();
              NativeMethods.DetachView();
            }
            if (FileBodyVectorizationAborted != null)
            {
              FileBodyVectorizationAborted(this, EventArgs.Empty);
            }
          }
          else if (FileBodyVectorizationFailed != null)
          {
            FileBodyVectorizationFailed(this, EventArgs.Empty);
          }
          return;
        }
        if (FileBodyVectorizationComplete != null)
        {
          FileBodyVectorizationComplete(this, EventArgs.Empty);
        }
      }
      finally
      {
        IsVectorizingBody = false;
        _isClosingFile = false;
        _abortRendering = false;
      }
      // This line runs only after vectorization succeeded, because every failure path returns
      // inside the try. It re-enters the RenderMode setter, which now sees the bodies vectorized
      // and applies the requested mode instead of starting another thread.
      RenderMode = (RenderMode)param;
      IsRendering = false;
    }

    private void SetGLNavigatorEnabled2(bool enable)
    {
      NativeMethods.setGLNavigatorEnabled2(false);
    }

    private void SetGLNavigatorState(NavigatorStates state)
    {
      NativeMethods.setGLNavigatorState((int)state);
    }
    /// <summary>
    /// Vectorizes the model bodies.
    /// </summary>
    /// <returns></returns>
    private bool VectorizeBody()
    {
      // Success needs the native call to return true and no stop to be requested during it, so a
      // body vectorization cut short by CloseFile counts as a failure.
      return NativeMethods.VectorizeBody() && !NativeMethods.IsBodyVectorizationAborted() && !_isClosingFile && !_abortRendering;
    }
    /// <summary>
    /// Determines whether the model bodies are vectorized.
    /// </summary>
    /// <returns></returns>
    private bool IsBodyVectorized()
    {
      // Bodies count as vectorized only if the core has finished them and did not abort.
      return NativeMethods.IsBodyVectorized() && !NativeMethods.IsBodyVectorizationAborted();
    }

    /// <summary>
    /// Vectorizes the loaded file.
    /// </summary>
    /// <returns></returns>
    private bool Vectorize()
    {
      GetPathToTempDirectory();
      // GetPathToTempDirectory is called with the default bclearcontent of true, and its returned
      // path is not used. A file counts as vectorized only if loading was not aborted and no close
      // was requested.
      return NativeMethods.Vectorize() && !NativeMethods.IsFileLoadingAborted() && !_isClosingFile;
    }

    /// <summary>
    /// Loads the specified file name.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="cachePath">Path to convert cache.</param>
    /// <returns></returns>
    private bool Load(string fileName, string cachePath)
    {
      // A load counts as successful only if the native call returns true and neither a native
      // abort nor a CloseFile request happened meanwhile.
      return NativeMethods.LoadFile(fileName, cachePath) && !NativeMethods.IsFileLoadingAborted() && !_isClosingFile;
    }

    /// <summary>
    /// Saves the scenes cache.
    /// </summary>
    /// <returns></returns>
    public bool SaveScenesCache()
    {
      return NativeMethods.SaveScenesCache();
    }

    /// <summary>
    /// Is the need to save scenes cache.
    /// </summary>
    /// <returns></returns>
    public bool isNeedToSaveScenesCache()
    {
      return NativeMethods.isNeedToSaveScenesCache();
    }

    public int isScenesCacheExists(string fileName)
    {
      return NativeMethods.isScenesCacheExists(fileName);
    }

    public void UseScenesCache(bool bUse)
    {
      NativeMethods.UseScenesCache(bUse);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    private void Dispose(bool disposing)
    {
      // Subscribers are dropped and motion updates stopped only on explicit disposal. The file is
      // unloaded and the native core destroyed on both paths.
      if (disposing)
      {
        FileLoadingComplete = null;
        FileLoadingFailed = null;
        FileLoadingStarted = null;
        FileLoadingAborted = null;
        FileBodyVectorizationComplete = null;
        FileBodyVectorizationAborted = null;
        FileBodyVectorizationStarted = null;
        NeedRedraw = null;
        ChangesRedone = null;
        ChangesUndone = null;
        if (_hardwareMotionManager != null)
        {
          _hardwareMotionManager.StopMotionUpdates();
        }
        _hardwareMotionManager = null;
      }
      // Unloads before Destroy, because UnloadFile still calls into the native core.
      UnloadFile();
      NativeMethods.Destroy();
      IsFileLoaded = false;
      DeviceMotionManager.StateChanged -= SetGLNavigatorState;
    }

    /// <summary>
    /// Gets the view names.
    /// </summary>
    private void GetViewNames()
    {
      int count = NativeMethods.GetViewsCount();
      for (int i = 0; i < count; i++)
      {
        string viewName = NativeMethods.GetViewName(i);
        _views.Add(viewName);
      }
    }

    /// <summary>
    /// Прогрузка слоев на объекте
    /// </summary>
    private void GetLayers()
    {
      int count = NativeMethods.GetLayersCount();
      for (int i = 0; i < count; i++)
      {
        string layerName = NativeMethods.GetLayerName(i);
        bool isVisible = NativeMethods.IsLayerVisible(i);
        int r;
        int g;
        int b;
        NativeMethods.GetLayerColorEx(i, out r, out g, out b);
        var color = new TvColor(r, g, b);
        var layerInfo = new LayerInfo(i, layerName, isVisible, color);
        layerInfo.LayerVisibilityChanged += OnLayerVisibilityChanged;
        _layers.Add(layerInfo);
      }
    }

    /// <summary>
    /// Loads the file internal.
    /// </summary>
    /// <param name="file">The file.</param>
    /// <param name="embeddedFile">The embedded file.</param>
    /// <param name="beforeLoadingAction">The before loading action.</param>
    private void LoadFileInternal(IFile file, IFile embeddedFile, Action beforeLoadingAction)
    {
     // Polls every 70 ms on the task thread until the GL view reports itself initialized. There is
     // no timeout, so the task waits for as long as the flag stays false.
     while(!IsOpenGlViewInitialized)
      {
        Thread.Sleep(70);
      }
      try
      {
        // Runs on this background thread, inside the try. An exception thrown by the action is
        // reported as FileLoadingFailed.
        if(beforeLoadingAction!=null)
        {
          beforeLoadingAction.Invoke();
        }
        IsFileLoaded = false;
        IsLoadingFile = true;
        // An embedded file takes precedence over the container file as the path handed to the
        // native loader.
        string path = embeddedFile == null ? file.Path : embeddedFile.Path;
        IsFileReloaded = IsLoaded(path);
        // If the core already holds this path fully vectorized and not aborted, the native data is
        // reused. Collections, layers and markup are kept, and only the render mode may be reset
        // to Wireframe when the bodies are not vectorized.
        if (!IsLoaded(path))
        {
          DeviceMotionManager.State = NavigatorStates.FirstPerson;
          _views.Clear();
          _layouts.Clear();
          
          _renderMode = RenderMode.Wireframe;
          // Handlers are unhooked before the list is cleared, so discarded LayerInfo objects can
          // no longer reach SelectLayer in the core.
          foreach (var layer in _layers)
          {
            layer.LayerVisibilityChanged -= OnLayerVisibilityChanged;
          }
          _layers.Clear();
          // The previous file's markup is saved before NativeMethods.CloseFile, while the core
          // still holds its scene.
          if (LoadedFile != null && File.Exists(LoadedFile.Path) && AppEdition.IsMarkupAllowed)
          {
            var markupSceneContext = MarkupController.GetActiveMarkUpScene();
            SaveMarkupScene(markupSceneContext);
          }
          NativeMethods.CloseFile();
          if(LoadedFile!=null)
          {
            string markupDataPath = LoadedFile.MarkupDataPath;  
            DeleteUnusedResources(markupDataPath);
          }
          LoadedFile = null;
          if (FileLoadingStarted != null)
          {
            FileLoadingStarted(this, EventArgs.Empty);
          }
          if (!Load(path, file.CacheConvertFilePath))
          {
            OnFileLoadingFailed();
            return;
          }
          // IsFileReloaded is reused here. After a fresh load it is true when the core already
          // reports the file vectorized, which skips Vectorize and also skips choosing a standard
          // view in the finally block.
          IsFileReloaded = NativeMethods.IsFileVectorized();
          if (!IsFileReloaded && !Vectorize())
          {
            OnFileLoadingFailed();
            return;
          }
          // Layers, views and layouts are read only after vectorization has succeeded. The
          // non-PDF, zero-based layout indexing is used here.
          GetLayers();
          GetViewNames();
          GetLayoutNames();
        }
        else if (_renderMode != RenderMode.Wireframe)
        {
          if (!IsBodyVectorized())
          {
            _renderMode = RenderMode.Wireframe;
            NativeMethods.SetRenderMode((int)_renderMode);
          }
        }
        // IsFileLoaded is set before LoadedFile is assigned. The failure paths return before this
        // point, so the finally block raises FileLoadingComplete only for a successful load.
        IsFileLoaded = true;
        LoadedFile = file;
        EmbeddedFile = embeddedFile;
      }
      catch
      {
        if(FileLoadingFailed!=null)
        {
          FileLoadingFailed(this, EventArgs.Empty);
        }
        // Returning from the catch still runs the finally block. IsFileLoaded is false on this
        // path, so no completion event follows the failure event.
        return;
      }
      finally
      {
        IsLoadingFile = false;
        // Cleared even on success, so a CloseFile request that arrived too late to stop the load
        // does not leak into the next load.
        _isClosingFile = false;
        if (IsFileLoaded && FileLoadingComplete != null)
        {
          // The initial camera is Perspective for a 3D space and Top for a 2D one. It is set only
          // for a file that was not reused or pre-vectorized, and only inside the branch that has
          // a FileLoadingComplete handler.
          if (!IsFileReloaded)
          {
            if (NativeMethods.IsCurrentSpace3D())
            {
              NativeMethods.SelectStandardView((int)StandardView.Perspective);
            }
            else
            {
              NativeMethods.SelectStandardView((int)StandardView.Top);
            }
          }
          FileLoadingComplete(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Raises the aborted or failed event after body vectorization failure.
    /// </summary>
    private void OnBodyVectorizationFailed()
    {
      if (NativeMethods.IsFileLoadingAborted() || NativeMethods.IsBodyVectorizationAborted())
      {
        if (FileLoadingAborted != null)
        {
          FileLoadingAborted(this, EventArgs.Empty);
          return;
        }
      }
      else if (FileLoadingFailed != null)
      {
        FileLoadingFailed(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Raises the aborted or failed event after file loading failure.
    /// </summary>
    private void OnFileLoadingFailed()
    {
      // A stop that was requested closes the partly loaded native file and reports
      // FileLoadingAborted. A genuine failure leaves the native state as it is and reports
      // FileLoadingFailed.
      if (NativeMethods.IsFileLoadingAborted() || _isClosingFile)
      {
        NativeMethods.CloseFile();
        if (FileLoadingAborted != null)
        {
          FileLoadingAborted(this, EventArgs.Empty);
          return;
        }
      }
      else if (FileLoadingFailed != null)
      {
        FileLoadingFailed(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Processes the touches.
    /// </summary>
    /// <param name="touchLocations">The touch locations.</param>
    /// <param name="updateTouchesAction">The update touches action.</param>
    private void ProcessTouches(IEnumerable<TouchLocation> touchLocations, Action<TouchLocation[], int> updateTouchesAction)
    {
      // Copies at most as many touches as _touchLocations has slots and drops the rest. The array
      // is reused between calls and never cleared, so only the passed count is meaningful.
      int i = 0;
      foreach (var item in touchLocations)
      {
        _touchLocations[i] = item;
        if (i == _touchLocations.Length - 1)
        {
          break;
        }
        i++;
      }
      // An empty sequence never reaches the native side. In OnTouchInputChanged this leaves
      // viewChanged false.
      if (i == 0)
      {
        return;
      }
      updateTouchesAction(_touchLocations, i);
    }

    /// <summary>
    /// Invokes the graphics method.
    /// </summary>
    /// <typeparam name="TPropertyValue">The type of the property value.</typeparam>
    /// <param name="nativeMethod">The native method.</param>
    /// <param name="value">The value.</param>
    private void SetRenderingProperty<TPropertyValue>(Action<TPropertyValue> nativeMethod, TPropertyValue value)
    {
      // The native value is always applied. A redraw is requested only when a file is loaded.
      nativeMethod(value);
      if (IsFileLoaded)
      {
        Redraw();
      }
    }

    /// <summary>
    /// Called when [layer visibility changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnLayerVisibilityChanged(object sender, EventArgs eventArgs)
    {
      var layerInfo = sender as LayerInfo;
      // Senders other than LayerInfo are ignored.
      if (layerInfo == null)
      {
        return;
      }

      NativeMethods.SelectLayer(layerInfo.Index, layerInfo.Visible);
      Redraw();
    }


    private void SavePunchlistDB()
    {
      // Punch-list changes are persisted only when the edition allows saving and a file is loaded.
      // Both punch-list controllers call this after every change.
      if (!AppEdition.IsSaveAllowed || LoadedFile == null)
      {
        return;
      }

      var punchlistDB = new PunchlistDB(PunchlistKeysController.Keys, PunchlistStatesController.States);
      LoadedFile.SavePunchlistDB(punchlistDB); 
    }

    public void LoadPunchlistData()
    {
      if (LoadedFile == null)
      {
        return;
      }

      var punchlistDB = (PunchlistDB)LoadedFile.LoadPunchlistDB(typeof(PunchlistDB));
      // Stored keys and states replace the current ones. Without stored data, the defaults below
      // are used, and they are not written until a controller calls SavePunchlistDB.
      if(punchlistDB != null)
        {
        PunchlistKeysController.Keys = punchlistDB.Keys;
        PunchlistStatesController.States = punchlistDB.States;
      }
      else
      {
        var defaultKeys = new[]
        {
          new PunchlistKey("Caulking", "CK"), 
          new PunchlistKey("Ceiling", "CL"), 
          new PunchlistKey("Concrete", "CO"), 
          new PunchlistKey("Conveying Systems", "CS"), 
          new PunchlistKey("Door", "DR"), 
          new PunchlistKey("Electrical", "EL"), 
          new PunchlistKey("Equipment", "EQ"), 
          new PunchlistKey("Flooring", "FL"), 
          new PunchlistKey("Finishes", "FN"), 
          new PunchlistKey("Framing", "FR"), 
          new PunchlistKey("Furnishings", "FU"), 
          new PunchlistKey("Glass", "GL"), 
          new PunchlistKey("Lighting", "LT"),
          new PunchlistKey("Mechanical", "MC"), 
          new PunchlistKey("Masonry", "MS"), 
          new PunchlistKey("Metals", "MT"),  
          new PunchlistKey("Millwork", "MW"), 
          new PunchlistKey("Plumbing", "PL"), 
          new PunchlistKey("Painting", "PT"),
          new PunchlistKey("Roofing", "RF"), 
          new PunchlistKey("Special Construction", "SC"),
          new PunchlistKey("Specialties", "SP"), 
          new PunchlistKey("Site", "ST"), 
          new PunchlistKey("Thermal and Moisture Protection", "TM"),
          new PunchlistKey("Wood and Plastics", "WD"), 
          new PunchlistKey("Wall", "WL"),
          new PunchlistKey("Windows", "WN"),
        };
        PunchlistKeysController.Keys = new List<PunchlistKey>(defaultKeys);

        // State colours are RGB components in the 0 to 1 range.
        var defaultStates = new[]
        {
          new PunchlistState(new Color(1f, 0f, 0f), "Open"), 
          new PunchlistState(new Color(0f, 0.5f, 1f), "In Review"), 
          new PunchlistState(new Color(1f, 0.5f, 0f), "Postponed"), 
          new PunchlistState(new Color(0f, 1f, 0f), "Done"), 
        };
        PunchlistStatesController.States = new List<PunchlistState>(defaultStates);
      }

    }

    /// <summary>
    /// Saves the markup scene.
    /// </summary>
    /// <param name="scenecontext">The scenecontext.</param>
    /// <param name="force">if set to <c>true</c> [force].</param>
    private void SaveMarkupScene(IntPtr scenecontext, bool force = false)
    {
      // Nothing is written when saving is disabled for the edition, when the scene handle is zero,
      // or when no file is loaded. Without force, nothing is written either unless autosave is on.
      if(!AppEdition.IsSaveAllowed || scenecontext == IntPtr.Zero || LoadedFile == null || (!force && !_autosaveMarkup))
      {
        return;
      }
      // When an embedded file is shown, markup is stored under the embedded file's name instead of
      // the scene name, so all scenes of that embedded file share one entry.
      string markupscenename = EmbeddedFile == null ? MarkupController.GetMarkUpSceneName(scenecontext) : EmbeddedFile.Name;
      var markupscene = new CMarkupScene();
      markupscene.GetDataFromCore(this, scenecontext);
      // A read-only scene is never written back.
      if(markupscene.ReadOnly)
      {
        return;
      }
      
      // In a read-only-markup edition only hypermarks from the current scene are saved. All other
      // entities are kept as stored on disk, and stored hypermarks are replaced by the current
      // ones.
      if (AppEdition.IsMarkupReadOnly)
      {
        var newHypermarks = markupscene.Entities.Where(e => e.Type == CommandID.Hypermark).ToList();
        bool readFailed;
        var existmarkupscene = GetMarkupSceneFromFile(scenecontext, false, out readFailed);
        if (existmarkupscene == null && readFailed)
        {
          return;
        }
        if(existmarkupscene!=null)
        {
          var hypermarksFromExist = existmarkupscene.Entities.Where(e => e.Type == CommandID.Hypermark).ToList();
          foreach (var hypermark in hypermarksFromExist)
          {
            existmarkupscene.Entities.Remove(hypermark);
          }
        }
        else
        {
          existmarkupscene = new CMarkupScene();
        }
        // New hypermark IDs continue after the highest ID left on disk. For example, stored IDs 0,
        // 1 and 5, where 5 is a hypermark, leave a maximum of 1 after removal, so two new
        // hypermarks get 2 and 3. An empty scene starts at 0.
        int maxEntityId = existmarkupscene.Entities.Count > 0 ? existmarkupscene.Entities.Max(e => e.ID) : -1;
        foreach (var hypermark in newHypermarks)
        {
          hypermark.ID = ++maxEntityId;
          existmarkupscene.Entities.Add(hypermark);
        }
        markupscene = existmarkupscene;
      }
      LoadedFile.SaveMarkup(markupscene, markupscenename);
    }

    /// <summary>
    /// Gets the markup scene from file.
    /// </summary>
    /// <param name="scenecontext">The scenecontext.</param>
    /// <param name="raiseEvent">if set to <c>true</c> [raise event].</param>
    /// <param name="readFailed">Set when reading threw, as against no stored markup.</param>
    /// <returns></returns>
    private CMarkupScene GetMarkupSceneFromFile(IntPtr scenecontext, bool raiseEvent, out bool readFailed)
    {
      CMarkupScene markupscene = null;
      readFailed = false;
      try
      {
        // The same embedded-file naming rule as SaveMarkupScene, so load and save address the same
        // stored entry.
        string markupscenename = EmbeddedFile == null ? MarkupController.GetMarkUpSceneName(scenecontext) : EmbeddedFile.Name;
        if(LoadedFile!=null)
        {
          string version = LoadedFile.LoadMarkupVersion(markupscenename);
          // A scene in an unsupported version is never loaded. The caller gets null, and the event
          // is raised only when raiseEvent is true.
          if(CMarkupScene.IsSupportedVersion(version))
          {
            markupscene = (CMarkupScene)LoadedFile.LoadMarkup(typeof(CMarkupScene), markupscenename);
            if (markupscene != null)
            {
              markupscene.ProcessVersionConvert(this, version);
            }
          }
          else if(raiseEvent)
          {
            MarkupVersionNotSupported(this, EventArgs.Empty);
          }
        }
      }
      catch
      {
        readFailed = true;
      }

      // Any exception while reading is swallowed, and null is returned, the same as when no markup
      // exists.
      return markupscene;
    }

    /// <summary>
    /// Заполняет список полных имен единиц измерения
    /// </summary>
    private void CreateUnits()
    {
      for (int i = 0; i < _arrayUnitsAlias.Length; i++)
      {
        var unitFullName = GetUnitFullName(i);
        _unitsFullName.Add(unitFullName);
      }
    }


    #endregion
  }
}
