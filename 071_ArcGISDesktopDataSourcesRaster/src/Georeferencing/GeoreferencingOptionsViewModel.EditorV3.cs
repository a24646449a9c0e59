/*
 * Backs the georeferencing options pane. Its commands forward to the georeferencing editor, and
 * each command that changes links then calls AdjustActions. AdjustActions pushes the adjust flags
 * and transform type to the editor, solves and applies the transformation and refreshes the links
 * table; UpdateResidualSymbols then runs. A current symbol type picks which symbol reference
 * CurrentCIMSymbol reads or writes, and which visibility flag gets reapplied. CSV import and
 * export open a temporary edit session when none is active. Typed coordinates follow mouse
 * positions until frozen, and CreateLinkFromCoordinates restarts editing and creates the link on a
 * QueuedTask under a cancelable progressor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using Color = System.Windows.Media.Color;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  internal partial class GeoreferencingOptionsViewModel : ViewModelBase
  {
    /// <summary>
    /// The underlying values 0, 1 and 2 are what TransformType exposes as an int and what
    /// EnableTransform compares against zero, so reordering these members changes both.
    /// </summary>
    private enum AffineTransformType
    {
      Similarity,
      Affine,
      Projective
    }

    public string Title => "Georeferencing";

    #region Control Points

    // View and View state
    public enum GOSViewState
    {
      EditingEnabled,
      EditingDisabled,
      ProcessingActive
    }


    // Watchers for various UI elements of interest (that are not bound)

    public ICommand EditCommand { get; private set; }
    public ICommand CreateLinkCommand { get; private set; }
    public ICommand DeleteCommand { get; private set; }
    public ICommand FlipCommand { get; private set; }

    public ICommand ResidualXYCommand { get; private set; }
    public ICommand ResidualCommand { get; private set; }

    /// <summary>
    /// Read by ViewState and by CanImport, which is true only while this holds ProcessingActive.
    /// </summary>
    private GOSViewState _viewState;

    private CLinkState _linkState = CLinkState.CreateLink;

    /// <summary>
    /// cmdVal holds the last visibility value applied by SetVisibility; while cmdSwitch is true,
    /// UpdateVisibility returns without reapplying cmdVal.
    /// </summary>
    private bool cmdSwitch = false;
    private bool cmdVal = false;

    private bool _viewCPs = true;

    private bool _viewResiduals = false;
    private bool _viewResidualsXY = false;

    // Data bound properties

    // Link table symbol settings.
    private CIMSymbolReference _watcher = null;

    private esriGeorefSymbolType _symbolType = esriGeorefSymbolType.esriGSY_Watcher;
    private esriGeorefSymbolType _symbolTypeResidual= esriGeorefSymbolType.esriGSY_ResidualLine;
    private esriGeorefSymbolType _symbolTypeResidualXY = esriGeorefSymbolType.esriGSY_ResidualLineXY;
    /// <summary>
    /// Selects which symbol slot CurrentCIMSymbol reads and writes and which visibility flag
    /// UpdateVisibility and SetVisibility change; the constructor starts it at the watcher type.
    /// </summary>
    private esriGeorefSymbolType _currentSymbolType;

    private bool _isEditOn = false;

    // Whether to display source or target image.
    private bool _sourceLayer = false;

    #endregion

    #region Adjust
    // Flags
    private bool _allowRotation = true;
    private bool _allowScale = true;
    private bool _allowPostRotation = false;
    private bool _allowWarpSource = false;
    private bool _allowWarpTarget = false;

    // Performance metrics
    public bool _review = false;  // Default = false
    public bool _analyzeAdjustment = false;  // Default = false

    /// <summary>
    /// Starts as Similarity, so a new session solves a similarity transform until TransformType is
    /// set.
    /// </summary>
    private AffineTransformType _transformType = AffineTransformType.Similarity;

    #endregion
    #region OutputInfo
    /// UI for XYInput
    public ICommand ShowInputXYCommand { get; private set; }
    public ICommand CancelInputXYCommand { get; private set; }
    public ICommand GetNextInputXYCommand { get; private set; }
    public ICommand ImportXYCommand { get; private set; }
    public ICommand ExportXYCommand { get; private set; }
    #endregion

    private GOSViewState ViewState => _viewState;

    /// <summary>
    /// Every command and adjust step forwards to this editor instance, which the constructor
    /// supplies.
    /// </summary>
    private readonly GeoreferencingEditorV3 _georeferencingEditor = null;
    private CIMSymbolReference _ciMSymbolReferenceResidual;
    private CIMSymbolReference _ciMSymbolReferenceResidualXY;
    private const string symbolName = "Test Symbol";

    public enum esriGeorefSymbolType
    {
      esriGSY_Watcher,
      esriGSY_SimpleMarker,
      esriGSY_PictureMarker,
      esriGSY_ResidualLine,
      esriGSY_ResidualLineXY
    }

    /// <summary>
    /// _watcher is still null when the constructor runs, so the null-coalescing always builds a
    /// gray (128, 128, 128) X marker of size 10 for the watcher slot. The constructor then makes
    /// the watcher the current symbol type, stores the editor and builds the commands.
    /// </summary>
    public GeoreferencingOptionsViewModel(GeoreferencingEditorV3 georeferencingEditor)
    {
      // Symbol for table pane, displays locations of link and residual end points
      _watcher = _watcher ?? new CIMSymbolReference()
      {
        Symbol = SymbolFactory.Instance.ConstructPointSymbol(CIMColor.CreateRGBColor(128, 128, 128), 10, SimpleMarkerStyle.X).MakeSymbolReference().Symbol
      };

      _symbolTypeResidualXY = esriGeorefSymbolType.esriGSY_ResidualLineXY;

      _currentSymbolType = _symbolType;

      _georeferencingEditor = georeferencingEditor;

      CreateCommands();
    }


    private void CreateCommands()
    {
      // Move command to this view, don't forward
      EditCommand = new RelayCommand(async () =>
      {

        // Toggles the session. When editing is off, it starts with the current transform mapped to
        // the editor's enum (Similarity, Affine, otherwise Projective); when editing is on, it
        // stops and saves changes.
        if (!IsEditOn)
          await _georeferencingEditor.Start(_transformType == AffineTransformType.Similarity ? esriGeorefTransformationTypes.esriGTT_Similarity : _transformType == AffineTransformType.Affine ? esriGeorefTransformationTypes.esriGTT_Affine : esriGeorefTransformationTypes.esriGTT_Projective);
        else
          await _georeferencingEditor.Stop(saveChanges: true);

        // Runs after either branch, so the solve and the residual lines reflect the new session
        // state.
        await AdjustActions();
        UpdateResidualSymbols();
      }
      );

      CreateLinkCommand = new RelayCommand(async () =>
      {
        //Button clicks are not undo-able any longer!!
        await _georeferencingEditor.CreateLink();
        // Every link-changing command follows the same order: re-solve and apply the
        // transformation, refresh the links table, then update residual line visibility.
        await AdjustActions();
        await _georeferencingEditor.RefreshLinksTable();
        UpdateResidualSymbols();
      }
      );

      DeleteCommand = new RelayCommand(async () =>
      {
        await _georeferencingEditor.DeleteLinks();
        await AdjustActions();
        await _georeferencingEditor.RefreshLinksTable();
        UpdateResidualSymbols();
      });

      FlipCommand = new RelayCommand(async () =>
      {
        await _georeferencingEditor.ClickedFlipCrosshair();
        await AdjustActions();
        await _georeferencingEditor.RefreshLinksTable();
        UpdateResidualSymbols();
      }
      );


      ResidualXYCommand = new RelayCommand(() =>
      {
        // Each click flips the flag; only turning it on refreshes the layer selection before the
        // symbols are updated.
        ViewResidualsXY = !ViewResidualsXY;

        if (ViewResidualsXY)
        {
          _georeferencingEditor.RefreshLayerSelection();
        }

        UpdateResidualSymbols();
      }
      );

      ResidualCommand = new RelayCommand(() =>
      {
        ViewResiduals = !ViewResiduals;

        if (ViewResiduals)
        {
          _georeferencingEditor.RefreshLayerSelection();
        }

        UpdateResidualSymbols();
      }
      );

      ShowInputXYCommand = new RelayCommand(() => ClickedInputXYCoordinate());

      CancelInputXYCommand = new RelayCommand(() => ClickedCancelXYCoordinate());

      // The second delegate is the can-execute test, so this command is enabled only while
      // coordinates are frozen.
      GetNextInputXYCommand = new RelayCommand(() => CreateLinkFromCoordinates()
      , () => freezeCoordinates);

      ImportXYCommand = new RelayCommand(async () =>
      {
        var dlg = new Microsoft.Win32.OpenFileDialog
        {
          Title = "Load Link Points from CSV File...",
          FileName = "", // Default file name
          DefaultExt = ".csv", // Default file extension
          Filter = "csv Files (*.csv)|*.csv" // Filter files by extension
        };

        // Process open file dialog box results
        if (dlg.ShowDialog() == true)
        {
          // The import is awaited, and any failure is reported to the user.
          try
          {
            await LoadPointsFromCSV(dlg.FileName);
          }
          catch (Exception ex)
          {
            // The message box is titled with Title, so import errors appear under
            // "Georeferencing".
            System.Windows.MessageBox.Show(ex.Message, Title);
          }
        }
      });

      ExportXYCommand = new RelayCommand(() =>
      {
        var dlg = new Microsoft.Win32.SaveFileDialog
        {
          FileName = "", // Default file name
          DefaultExt = ".csv", // Default file extension
          Filter = "Link Point Files (*.csv)|*.csv" // Filter files by extension
        };

        // Process save file dialog box results
        if (dlg.ShowDialog() == true)
        {
          // The task is discarded, so the command returns before the export has finished.
          _ = ExportLinkPoints(dlg.FileName); //returns async Task;
        }
      });
    }

    #region View State

    public bool CanImport => _viewState == GOSViewState.ProcessingActive;

    #endregion

    #region Link Table Symbols

    // Functions for controlling link table symbols.

    // Color number/letter inseed of descriptive text.
    public int Color1
    {
      get => color1;
      set => SetProperty(ref color1, value);
    }

    public int Color2
    {
      get => color2;

      set => SetProperty(ref color2, value);
    }

    public int Color3
    {
      get => color3;

      set
      {
        SetProperty(ref color3, value);
      }
    }


    public Color SourceColor
    {
      get => sourceColor;
      set => SetProperty(ref sourceColor, value);
    }

    public Color TargetColor
    {
      get => targetColor;
      set => SetProperty(ref targetColor, value);
    }
    /// <summary>
    /// Storing the new type and then calling UpdateVisibility gives the newly selected type's
    /// visibility flag the last value in cmdVal, unless cmdSwitch is set.
    /// </summary>
    public esriGeorefSymbolType CurrentSymbolType
    {
      get => _currentSymbolType;

      set
      {
        SetProperty(ref _currentSymbolType, value);
        UpdateVisibility();
      }
    }

    public CIMSymbolReference CurrentCIMSymbol
    {
      get => GetCurrentCIMSymbol();

      set => SetCurrentCIMSymbol(value);
    }


    /// <summary>
    /// The SimpleMarker and PictureMarker types have no slot and yield null.
    /// </summary>
    private CIMSymbolReference GetCurrentCIMSymbol()
    {
      switch (_currentSymbolType)
      {
        case esriGeorefSymbolType.esriGSY_Watcher:
          return _watcher;
        case esriGeorefSymbolType.esriGSY_ResidualLine:
          return _ciMSymbolReferenceResidual;
        case esriGeorefSymbolType.esriGSY_ResidualLineXY:
          return _ciMSymbolReferenceResidualXY;
      }
      return null;
    }

    /// <summary>
    /// Only the two residual slots trigger UpdateResidualSymbols. A new watcher symbol is stored
    /// silently, and the marker types store nothing.
    /// </summary>
    private void SetCurrentCIMSymbol(CIMSymbolReference cimSymbol)
    {
      switch (_currentSymbolType)
      {
        case esriGeorefSymbolType.esriGSY_Watcher:
          _watcher = cimSymbol;
          return;
        case esriGeorefSymbolType.esriGSY_ResidualLine:
          _ciMSymbolReferenceResidual = (cimSymbol);
          UpdateResidualSymbols();
          return;
        case esriGeorefSymbolType.esriGSY_ResidualLineXY:
          _ciMSymbolReferenceResidualXY = cimSymbol;
          UpdateResidualSymbols();
          return;
      }
      return;
    }

    /// <summary>
    /// Scales by 1000 and rounds to the nearest integer with the default to-even rule: 0.0123 gives
    /// 12.3 and then 12, and a product of exactly 2.5 gives 2.
    /// </summary>
    public double Multiply1000(double input)
    {
      return Math.Round(input * 1000);
    }

    #endregion

    #region Adjust Properties

    public bool AllowGCPRotation
    {
      get => _allowRotation;
      set => SetProperty(ref _allowRotation, value);
    }

    public bool AllowGCPScale
    {
      get => _allowScale;
      set => SetProperty(ref _allowScale, value);
    }

    public bool AllowPostRotation
    {
      get => _allowPostRotation;
      set => SetProperty(ref _allowPostRotation, value);
    }

    public bool AllowWarpSource
    {
      get => _allowWarpSource;
      set
      {
        SetProperty(ref _allowWarpSource, value);
        // Unlike the rotation and scale flags, which reach the editor only in AdjustActions, warp
        // settings are pushed to the editor as soon as they are set.
        _georeferencingEditor.WarpSource = value;
      }
    }

    public bool AllowWarpTarget
    {
      get => _allowWarpTarget;
      set
      {
        SetProperty(ref _allowWarpTarget, value);
        _georeferencingEditor.WarpTarget = value;
      }
    }

    /// <summary>
    /// False for Similarity and true for Affine and Projective.
    /// </summary>
    public bool EnableTransform => (int)_transformType > 0;

    /// <summary>
    /// The int is cast without a range check. Any value other than 0 or 1 falls through the
    /// ternaries in EditCommand and AdjustActions to Projective.
    /// </summary>
    public int TransformType
    {
      get => (int)_transformType;
      set
      {
        SetProperty(ref _transformType, (AffineTransformType)value);
        // Changing the type also resets the rotation, scale and warp-source flags to match it.
        RefreshScaleAndRotationEnable();
      }
    }

    # endregion

    #region Action Methods



    #endregion

    #region Output Info
    /// New status display (textboxes)

    public bool HaveRotation
    {
      get => haveRotation;
      set => SetProperty(ref haveRotation, value);
    }

    public bool HavePostRotation
    {
      get => havePostRotation;
      set => SetProperty(ref havePostRotation, value);
    }

    public double ShiftX
    {
      get => shiftX;
      set => SetProperty(ref shiftX, value);
    }

    public double ShiftY
    {
      get => shiftY;

      set => SetProperty(ref shiftY, value);
    }

    /// <summary>
    /// Convert.ToString formats these numbers with the current culture, so decimal separators
    /// follow the user's locale.
    /// </summary>
    public string Rotation => Convert.ToString(rotation);
    public string PostRotation => Convert.ToString(postRotation);

    public string ResidualMean => Convert.ToString(residualMean);
    public string ResidualMax => Convert.ToString(residualMax);

    public bool ViewAverage
    {
      get => viewAverage;
      set
      {
        // The result of SetProperty is not checked, so OnViewAverageChanged runs on every
        // assignment of true, even an unchanged one, and never on false.
        SetProperty(ref viewAverage, value);

        if (viewAverage == true)
        {
          OnViewAverageChanged();
        }
      }
    }

    public bool ViewMax
    {
      get => viewMax;
      set
      {
        // As with ViewAverage, OnViewMaxChanged runs whenever true is assigned.
        SetProperty(ref viewMax, value);

        if (viewMax == true)
        {
          OnViewMaxChanged();
        }
      }
    }

    public string RMSE => Convert.ToString(rmse);

    public string SolutionScaleX => Convert.ToString(solutionScaleX);
    public string SolutionScaleY => Convert.ToString(solutionScaleY);

    public string ShiftAll => Convert.ToString(shiftAll);
    public string SolutionAllScale => Convert.ToString(solutionAllScale);

    public bool CanApply
    {
      get => canApply;
      set => SetProperty(ref canApply, value);
    }

    public double PixelX
    {
      get => pixelX;
      set => SetProperty(ref pixelX, value);
    }

    public double PixelY
    {
      get => pixelY;
      set => SetProperty(ref pixelY, value);
    }

    #endregion

    #region Utilties Properties

    public string MinRes
    {
      get => minRes;
      set => SetProperty(ref minRes, value);
    }

    public string FactorScale
    {
      get => factorScale;
      set => SetProperty(ref factorScale, value);
    }

    public string FactorPost
    {
      get => factorPost;
      set => SetProperty(ref factorPost, value);
    }

    public bool AllowAdjust
    {
      get => allowAdjust;
      set => SetProperty(ref allowAdjust, value);
    }

    #endregion

    #region Input XY View

    /// <summary>
    /// While true, WriteXYCoordinatesToUI leaves the four text boxes untouched and
    /// GetNextInputXYCommand can execute.
    /// </summary>
    public bool FreezeCoordinates
    {
      get => freezeCoordinates;
      set => SetProperty(ref freezeCoordinates, value);
    }

    public string XSourceValue
    {
      get => xSourceValue;

      set => SetProperty(ref xSourceValue, value);
    }

    public string YSourceValue
    {
      get => ySourceValue;

      set => SetProperty(ref ySourceValue, value);
    }

    public string XTargetValue
    {
      get => xTargetValue;

      set => SetProperty(ref xTargetValue, value);
    }
    public string YTargetValue
    {
      get => yTargetValue;

      set => SetProperty(ref yTargetValue, value);
    }

    #endregion
    #region Control Points

    #region Symbols

    private void OnSourceTargetLayerSwitch()
    {
      // With the source layer shown, the first and third colors are swapped and the second stays,
      // so 1, 2, 3 becomes 3, 2, 1; otherwise the same values are reassigned.
      if (_sourceLayer)
      {
        // Saved first because assigning Color1 overwrites the color1 field before Color3 is set.
        var oldColor1 = color1;
        Color1 = color3;
        Color2 = color2;
        Color3 = oldColor1;
      }
      else
      {
        Color1 = color1;
        Color2 = color2;
        Color3 = color3;
      }
    }

    private CIMColor CIMColorFromColor(Color color)
    {
      // The alpha channel is dropped; only red, green and blue reach the CIM color.
      return ColorFactory.Instance.CreateRGBColor(color.R, color.G, color.B);
    }

    public void UpdateResidualSymbols()
    {
      // The on flag stays true for the duration of this update and is cleared at the end.
      on = true;

      // If neither residual view is on, the residual line is simply hidden.
      if (ViewResiduals == true || ViewResidualsXY == true)
      {
        if (_viewResiduals == true || _viewResidualsXY == true)
        {
          ResidualLineVisible = true;
          GetSymbol();

          // Switching to the residual line type runs UpdateVisibility through the property setter.
          CurrentSymbolType = _symbolTypeResidual;
        }
        else
        {
          // Refreshes whichever statistic is selected, with average taking precedence over max.
          if (viewAverage == true)
            OnViewAverageChanged();
          else OnViewMaxChanged();
        }
      }
      else ResidualLineVisible = false;

      on = false;
    }


    //
    // Table
    //

    private void UpdateVisibility()
    {

      if (cmdSwitch == true)
        return;

      switch (_currentSymbolType)
      {
        // Update GUI...
        case esriGeorefSymbolType.esriGSY_Watcher:
          WatcherLineVisible = cmdVal;
          break;
        case esriGeorefSymbolType.esriGSY_ResidualLine:
          ResidualLineVisible = cmdVal;
          break;
        case esriGeorefSymbolType.esriGSY_ResidualLineXY:
          ResidualXYLineVisible = cmdVal;
          break;
      }
    }

    /// <summary>
    /// Trace from cmdVal false and cmdSwitch false: SetVisibility(false) matches cmdVal, so it only
    /// sets cmdSwitch and applies nothing. SetVisibility(true) clears cmdSwitch, stores true and
    /// shows the current type's line. Repeating SetVisibility(true) sets cmdSwitch again, which
    /// blocks UpdateVisibility until a true value arrives.
    /// </summary>
    private void SetVisibility(bool value)
    {
      if (value)
        cmdSwitch = false;

      if (cmdVal == value && cmdSwitch == false)
      {
        cmdSwitch = true;
        return;
      }

      cmdVal = value;

      switch (_currentSymbolType)
      {
        case esriGeorefSymbolType.esriGSY_Watcher:
          WatcherLineVisible = value;
          break;
        case esriGeorefSymbolType.esriGSY_ResidualLine:
          ResidualLineVisible = value;
          break;


        case esriGeorefSymbolType.esriGSY_ResidualLineXY:
          ResidualXYLineVisible = value;
          break;
      }
    }

    private CIMSymbol GetSymbol()
    {
      CIMSymbol symbol;

      // Reads the Symbol of the selected slot, so a slot holding null for the selected type throws
      // here.
      switch (_currentSymbolType)
      {
        case esriGeorefSymbolType.esriGSY_Watcher:
          symbol = _watcher.Symbol;
          break;
        case esriGeorefSymbolType.esriGSY_ResidualLine:
          symbol = _ciMSymbolReferenceResidual.Symbol;
          break;
        case esriGeorefSymbolType.esriGSY_ResidualLineXY:
          symbol = _ciMSymbolReferenceResidualXY.Symbol;
          break;
      }
      return null;
    }
    #endregion

    #region Scale and Rotation

    /// <summary>
    /// Similarity enables GCP rotation and scale, and the other types disable both. Only Projective
    /// turns source warping on, which also reaches the editor through the AllowWarpSource setter;
    /// for example, type 2 gives rotation false, scale false and warp source true.
    /// </summary>
    private void RefreshScaleAndRotationEnable()
    {
      AllowGCPRotation = (_transformType == AffineTransformType.Similarity);

      AllowGCPScale = (_transformType == AffineTransformType.Similarity);
      AllowWarpSource = (_transformType == AffineTransformType.Projective);

    }

    #endregion

    #region Adjust
    private readonly GeoreferencingUtil georeferencingUtil = new GeoreferencingUtil();

    // Add actions for telemetry and/or minimum residuals.
    public async Task AdjustActions()
    {
      // The flags are pushed before solving, so the solve runs with the pane's current settings.
      _georeferencingEditor.AllowGCPRotation = _allowRotation;
      _georeferencingEditor.AllowGCPScale = _allowScale;

      _georeferencingEditor.AllowPostRotation = _allowPostRotation;

      await _georeferencingEditor.SolveCoefficientsForTransformType(_transformType == AffineTransformType.Similarity
        ? esriGeorefTransformationTypes.esriGTT_Similarity
        : _transformType == AffineTransformType.Affine
          ? esriGeorefTransformationTypes.esriGTT_Affine
          : esriGeorefTransformationTypes.esriGTT_Projective
      );
      await _georeferencingEditor.ApplyTransformation();

      // Assigned only after the transformation has been applied, so it takes effect for later
      // editor actions rather than this solve.
      _georeferencingEditor.AnalyzeAdjustment = _analyzeAdjustment;

      await _georeferencingEditor.RefreshLinksTable();
    }


    // Action methods.

    public double RotationDelta => Convert.ToDouble(rotation);

    #endregion

    #region InputXYView

    #region Manage XY Coordinates

    private bool freezeCoordinates = false;

    //
    // User input view (XYView) and associated methods
    //
    public double SolutionScale
    {
      get => solutionScale;
      set => SetProperty(ref solutionScale, value);
    }

    public double PredictAverage
    {
      get => predictAverage;
      set => SetProperty(ref predictAverage, value);
    }

    public double PredictMax
    {
      get => predictMax;
      set => SetProperty(ref predictMax, value);
    }

    public double ViewingScale
    {
      get => viewingScale;
      set => SetProperty(ref viewingScale, value);
    }

    #endregion

    private void ClickedInputXYCoordinate()
    {
      // Show CPs (links) when using the Input View
      ViewCPs = true;

      // If no window instance is held, for instance after XYCoordinateViewClosed has cleared it,
      // the click does nothing beyond turning the link display on.
      if (inputXYView != null)
      {
        if (inputXYView.IsLoaded)
        {
          // A minimized window is restored before activation so it actually comes to the front.
          if (WindowState.Minimized == inputXYView.WindowState)
            inputXYView.WindowState = WindowState.Normal;

          inputXYView.Activate();
        }
        else
        {
          inputXYView.Show();
        }
      }
    }

    public void XYCoordinateViewClosed()
    {
      inputXYView = null;
    }

    private void ClickedCancelXYCoordinate()
    {
      //Button clicks are not undo-able

     if (_georeferencingEditor.LinkState == CreateLinkState.InputXYManV3 || _georeferencingEditor.LinkState == CreateLinkState.InputXYDefV3)
        _georeferencingEditor.CancelLinks();

      _georeferencingEditor.LinkState = CreateLinkState.DefaultNewLink;
      _georeferencingEditor.ClearInputXY();

      // The freeze is cleared before the rewrite, because WriteXYCoordinatesToUI returns early
      // while frozen.
      freezeCoordinates=false;
      WriteXYCoordinatesToUI();

    }

    /// <summary>
    /// Create link from the coordinates in the UI
    /// </summary>
    /// <returns></returns>
    private async Task CreateLinkFromCoordinates()
    {
      //Need to capture the state of the link, stop editing (if inputxy, save) and call start editing
      var editState = _georeferencingEditor.LinkState;
      // The state is captured before stopping, because stopping and restarting can change it.
      // Changes are saved only when the old state is one of the two non-V3 input states.
      await _georeferencingEditor.Stop(editState == CreateLinkState.InputXYMan || editState == CreateLinkState.InputXYDef ); //save the changes if inputxy

      if (editState == CreateLinkState.InputXYMan)
      {
        editState = CreateLinkState.InputXYManV3;
      }
      else if (editState == CreateLinkState.InputXYDef)
      {
        editState = CreateLinkState.InputXYDefV3;
      }

      // The non-V3 input states were mapped to their V3 forms above, so both kinds restart with
      // input-XY arguments, and any other state restarts with null.
      await _georeferencingEditor.Start(editState == CreateLinkState.InputXYManV3 || editState == CreateLinkState.InputXYDefV3? TransformArgsV3_5.CreateInputXY() : null);

      // A new token source is created for each request; the same token cancels both the queued
      // work and the progressor.
      cancellationTokenSource = new CancellationTokenSource();
      _cancelableProgressorSource = new CancelableProgressorSource("Georeferencing XY Coordinate Input",
      "Canceling...", cancellationTokenSource);


      var task = QueuedTask.Run(() =>
      {
        // The text box strings are passed unparsed. Manual mode is read from the link state after
        // the restart, so it is true for InputXYMan and InputXYManV3.
        return _georeferencingEditor.CreateLink(XSourceValue, YSourceValue, XTargetValue, YTargetValue, _georeferencingEditor.LinkState == CreateLinkState.InputXYMan || _georeferencingEditor.LinkState == CreateLinkState.InputXYManV3, cancellationTokenSource.Token);
      }, cancellationTokenSource.Token);
      //progress 
      await ProgressFactory.Instance.ShowProgressorWhile(task, _cancelableProgressorSource.Progressor, cancellationTokenSource.Token);


      // A cancelled or faulted task, or a false result, skips the re-solve and the table refresh.
      if (task.Status == TaskStatus.RanToCompletion && (bool)task.Result == true)
      {
        await AdjustActions();
        await _georeferencingEditor.RefreshLinksTable();
        UpdateResidualSymbols();
      }

      cancellationTokenSource = null;
    }

    /// <summary>
    /// Update the UI (text box) with the coordinate information passed in
    /// </summary>
    /// <param name="X1"></param>
    /// <param name="Y1"></param>
    /// <param name="X2"></param>
    /// <param name="Y2"></param>
    public void UpdateXYCoordinates(double X1, double Y1, double X2, double Y2)
    {
      // Writes regardless of the freeze flag, unlike WriteXYCoordinatesToUI, using current-culture
      // formatting.
      XSourceValue = X1.ToString();
      YSourceValue = Y1.ToString();
      XTargetValue = X2.ToString();
      YTargetValue = Y2.ToString();
    }

    /// <summary>
    /// Write the XY coordiantes to the UI from the mouseover
    /// If the coordinates are frozen the do not update the UI
    /// </summary>
    public void WriteXYCoordinatesToUI()
    {
      if (freezeCoordinates == true)
      {
        return;
      }

      // We need to update the UI with the new XY values passed to us
      XSourceValue = pixelX.ToString();
      YSourceValue = pixelY.ToString();

      // The source boxes take the pixel position and the target boxes take the map position.
      XTargetValue = mapX.ToString();
      YTargetValue = mapY.ToString();
      freezeCoordinates=false;

    }

    #endregion

    #endregion

    public void OnClosed()
    {
      // On close, an active edit session is ended through the same path as the Edit button.
      if (IsEditOn && EditCommand.CanExecute(null))
        EditCommand.Execute(null);

      if (ImportCommand.CanExecute(null))
        ImportCommand.Execute(null);
    }

    /// <summary>
    /// Always true, so the link commands are never disabled by this test.
    /// </summary>
    public bool CanLinkCommandsExecute() => true;

    private CancellationTokenSource cancellationTokenSource = null;

    private CancelableProgressorSource _cancelableProgressorSource = null;

    #region Export link points
    private async Task ExportLinkPoints(string fileName)
    {
      // A session that this method opened is closed without saving, so exporting leaves editing as
      // it was found.
      bool wasEditing = _georeferencingEditor.IsEditing;

      if (!wasEditing)
      {
        await _georeferencingEditor.Start();
      }

      await _georeferencingEditor.ExportLinks(fileName);

      if (!wasEditing)
      {
        await _georeferencingEditor.Stop(saveChanges: false);
      }
    }

    #endregion

    #region Import link points from a CSV file
    private async Task LoadPointsFromCSV(string fileName)
    {
      // A session that this method opened is saved after import; if a session was already open,
      // the imported links stay in it unsaved.
      bool wasEditing = _georeferencingEditor.IsEditing;

      if (!wasEditing)
      {
        await _georeferencingEditor.Start();
      }

      await _georeferencingEditor.ImportLinks(fileName);

      if (!wasEditing)
      {
        await _georeferencingEditor.Stop(saveChanges: true);
      }

      // Runs whether or not this method opened the session, so the solve and residuals reflect the
      // imported links.
      await AdjustActions();
      await _georeferencingEditor.RefreshLinksTable();
      UpdateResidualSymbols();
    }

    #endregion

    #region collapsableControlWidth


    #endregion
  }
}
