/*
 * Keeps the unique value page's state and the steps that read and write the layer's
 * CIMUniqueValueRenderer. InitializeAsync either makes a new renderer or calls
 * InitUIFromExistingRenderer, which rebuilds the value-field pickers and the grid rows from the
 * renderer's groups and the layer's legend patches. Generation goes through AddAllUniqueValues,
 * and SetGeneratedUniqueValues turns the engine's result into rows that read their class only when
 * first used. Symbol, color and scale range edits each read the renderer again, keep its
 * serialized form as the undo side, change it and pass it to UpdateRendererAsync. Each step marks
 * the pane busy first and clears that mark in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The unique value page's state that its other pieces read, and the steps they call: reading the page
  /// from the renderer, its value fields and rows (one a class, grouped by heading, the "all other values"
  /// row last), generating the values, writing the renderer back as an undoable edit, and the symbol
  /// picker, color menu, patch, scale range and sample size callbacks.
  /// </summary>
  internal partial class UniqueValueSymbolizerViewModel
  {
    /// <summary>
    /// Guards SelectedValueFields while the pickers are added during InitUIFromExistingRenderer.
    /// </summary>
    private readonly object _selectedValueFieldsCollectionLock = new object();
    /// <summary>
    /// Guards UniqueValuesCollection, the clearing of the selection and HeadingsForMove, and every
    /// call to UpdateNumberOfClassesForColorScheme, so rows are never added while they are being
    /// counted.
    /// </summary>
    private readonly object _uniqueValueCollectionLock = new object();
    /// <summary>The rows whose symbols the symbol picker edits.</summary>
    private readonly List<UniqueValueContainer> _updatedUniqueValues = new List<UniqueValueContainer>();
    /// <summary>The value fields' types, in the order of the fields (null for an expression).</summary>
    private IReadOnlyList<esriFieldType> _uvFieldTypes;
    /// <summary>The values the engine reported it will generate.</summary>
    private long _totalCount;
    /// <summary>
    /// The progress that SetGeneratedValuesCount updates; while it is null, the callback reports
    /// nothing.
    /// </summary>
    private CancelableProgressorSource _cancelableProgressorSource;
    /// <summary>The rows the open color menu colors.</summary>
    private List<UniqueValueContainer> _colorTargets;

    /// <summary>The field types a value field may have (the field picker offers the same).</summary>
    private readonly List<esriFieldType> _allowedFieldTypes = new List<esriFieldType>
    {
      esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeInteger,
      esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeDate,
      esriFieldType.esriFieldTypeGlobalID, esriFieldType.esriFieldTypeGUID, esriFieldType.esriFieldTypeBigInteger
    };

    /// <summary>
    /// The layer is passed as a Layer through a cast, so the base gets null when the object is not
    /// a Layer.
    /// </summary>
    public UniqueValueSymbolizerViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget) : base(layer as Layer, rendererTarget)
    {
    }

    /// <summary>The value fields' pickers (the grid's value columns); one picker an expression's title when the values come from one.</summary>
    public ObservableCollection<UniqueValueFieldPicker> SelectedValueFields { get; } = new ObservableCollection<UniqueValueFieldPicker>();

    /// <summary>
    /// Holds only each class's main-symbol row, plus the "all other values" row, which is always
    /// added last; the alternate-symbol rows live in each row's ScaleValuesCollection.
    /// </summary>
    public ObservableCollection<UniqueValueContainer> UniqueValuesCollection { get; } = new ObservableCollection<UniqueValueContainer>();

    /// <summary>
    /// The rows that the symbol picker (ShowSymbolPicker) and the color menu (SetSelectedColor) act
    /// on.
    /// </summary>
    public ObservableCollection<UniqueValueContainer> SelectedUniqueValues { get; } = new ObservableCollection<UniqueValueContainer>();

    public UniqueValueContainer SelectedUniqueValue { get; set; }

    /// <summary>The headings a row can be moved to (the groups of the grid).</summary>
    public ObservableCollection<string> HeadingsForMove { get; } = new ObservableCollection<string>();

    /// <summary>The Arcade expression the values come from, null when they come from fields.</summary>
    public CIMExpressionInfo ValueExpressionInfo { get; set; }

    /// <summary>
    /// Null when the renderer carries no color ramp.
    /// </summary>
    public ColorRampItem CurrentColorRamp { get; set; }

    public int NumberOfClasses { get; set; }

    /// <summary>
    /// Copied from the renderer; when it is true, the "all other values" row is built.
    /// </summary>
    public bool UseDefaultSymbol { get; set; }

    public bool RendererUsesInvalidFields { get; set; }

    public bool IsColorSchemeValid { get; set; }

    /// <summary>
    /// InitCommonUIState sets this to false; SetGeneratedUniqueValues fills the "all other values"
    /// count text only while it is true.
    /// </summary>
    public bool ShowCount { get; set; }

    public bool? ValuesColumnSortAscending { get; set; }

    public bool? LabelColumnSortAscending { get; set; }

    public bool? CountColumnSortAscending { get; set; }

    public bool? SymbolColumnFlipped { get; set; }

    public bool ShowAllOtherValuesCountText { get; set; }

    /// <summary>
    /// Filled in SetGeneratedUniqueValues from the default row's count through a resource format.
    /// </summary>
    public string AllOtherValuesCountText { get; set; }

    public bool SupportsScaleRendering { get; set; }

    /// <summary>The rows show the scale ranges of their symbols.</summary>
    public bool IsInRangeSliderMode { get; set; }

    public bool IsMultiPatch { get; set; }

    public bool IsIn2DViewingMode { get; set; }

    /// <summary>The scale of the active view, which the scale range slider marks.</summary>
    public double CurrentMapScale { get; set; }

    public PolygonSymbolColorTarget SelectedPolygonSymbolColorTarget { get; set; }

    public bool ShowPolygonSymbolColorTargetOptions { get; set; }

    /// <summary>The rows' visibility can be switched (in the contents too).</summary>
    public bool EnableShowClassVisibility { get; set; } = true;

    /// <summary>The page symbolizes a stream layer's previous observations or track lines.</summary>
    public bool IsPreviousObservationsOrTrackLinesTarget { get; set; }

    /// <summary>The value field is a date field that a 3D object scene layer keeps in its legacy form.</summary>
    public bool ShowLegacyDateTimeFieldWarning { get; set; }

    /// <summary>
    /// The renderer's sample size; SampleSizeChanged compares against it and stores the new value.
    /// </summary>
    public int SampleSize { get; set; }

    #region Reading the page

    /// <summary>
    /// A missing unique value renderer, or one with bivariate authoring info, leads to a new
    /// renderer; only that path uses the identifier.
    /// </summary>
    public override async Task InitializeAsync(string identifier = null)
    {
      var renderer = await GetFeatureRendererInfo("InitializeAsync").GetRendererAsync(CurrentRendererTarget) as CIMUniqueValueRenderer;
      if (renderer == null || renderer.AuthoringInfo is CIMBivariateRendererAuthoringInfo)
        await CreateUniqueValueRenderer(identifier);
      else
        await InitUIFromExistingRenderer(false);
    }

    /// <summary>
    /// Refreshing always takes the background path, so the pane's busy state is left unchanged and
    /// only errors are reported.
    /// </summary>
    public override Task Refresh(bool background = false) => InitUIFromExistingRenderer(background);

    /// <summary>
    /// Any other renderer type, or none, throws; most callers catch this in their own try block and
    /// turn it into the pane's error flag.
    /// </summary>
    private async Task<CIMUniqueValueRenderer> GetUniqueValueRenderer(string caller)
    {
      var renderer = await GetFeatureRendererInfo(caller).GetRendererAsync(CurrentRendererTarget) as CIMUniqueValueRenderer;
      if (renderer == null)
        throw new Exception($"{caller} : Unique value symbolizer is null");
      return renderer;
    }

    /// <summary>
    /// Rows read from a stored renderer carry a count of 0, and the count column starts hidden.
    /// </summary>
    private Task InitCommonUIState(IInternalFeatureRendererInfo featureRendererInfo, CIMUniqueValueRenderer uvRenderer)
    {
      ShowCount = false;
      return InitSymbolizerPropertiesAsync(featureRendererInfo, uvRenderer);
    }

    /// <summary>
    /// Fills the page from the layer's unique value renderer: its value fields (or expression), its rows
    /// (drawn as the legend draws them) and the "all other values" row. With background, the pane's busy
    /// state is left alone.
    /// </summary>
    private async Task InitUIFromExistingRenderer(bool background)
    {
      // Stays false unless the catch block runs; the finally block reports it to the pane.
      bool errorMessage = false;
      try
      {
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, errorMessage, null, true, null);
        var featureRendererInfo = GetFeatureRendererInfo("InitUIFromExistingRenderer");
        var renderer = await GetUniqueValueRenderer("InitUIFromExistingRenderer");
        // Runs before anything else is added, because the code below only appends pickers and
        // rows.
        await ResetViewModelState();
        await InitCommonUIState(featureRendererInfo, renderer);
        ValueExpressionInfo = renderer.ValueExpressionInfo;
        UseDefaultSymbol = renderer.UseDefaultSymbol;
        SampleSize = renderer.SampleSize;
        CurrentColorRamp = renderer.ColorRamp == null ? null : new ColorRampItem(renderer.ColorRamp);
        // Field labels are 1-based and use the summary wording for clusters; LabelOf(2) formats
        // the label resource with 2.
        string LabelOf(int field) => string.Format(CurrentRendererTarget == RendererTarget.Clusters ? SymbolizerRes.UniqueValueSummaryFieldLabel : SymbolizerRes.UniqueValueFieldLabel, field);
        // Values from an expression give one picker, titled with the expression's title (or a
        // generic text when the title is empty); otherwise there is one picker per renderer field,
        // in order.
        lock (_selectedValueFieldsCollectionLock)
        {
          if (ValueExpressionInfo != null)
          {
            var title = string.IsNullOrEmpty(ValueExpressionInfo.Title) ? SymbolizerRes.SymbolizerAdvancedExpression : ValueExpressionInfo.Title;
            SelectedValueFields.Add(new UniqueValueFieldPicker(SelectedLayer, title, LabelOf(1), this, false, additionalDisplayValues: new List<string> { title }));
          }
          else
            for (int i = 0; i < (renderer.Fields?.Length ?? 0); i++)
              SelectedValueFields.Add(new UniqueValueFieldPicker(SelectedLayer, renderer.Fields[i], LabelOf(i + 1), this, i > 0));
        }

        // The patches are read from the legend under the active view's color settings, so the grid
        // shows the same symbols the contents pane draws.
        var colorSettings = Utilities.GetColorManagementSettingsFromActiveView();
        // Only the legend groups of this renderer target are kept. They are matched to the
        // renderer's groups by position: renderer group 0, class 2 takes
        // legendGroups[0].LegendClasses[2].
        var legendGroups = SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget).ToList();
        var rows = new List<Tuple<UniqueValueContainer, CIMUniqueValueClass, string, ImageSource>>();
        for (int g = 0; g < (renderer.Groups?.Length ?? 0); g++)
        {
          var group = renderer.Groups[g];
          for (int c = 0; c < (group.Classes?.Length ?? 0); c++)
          {
            var cimClass = group.Classes[c];
            // When the legend has fewer groups or classes than the renderer, the row gets no image
            // instead of failing on the index.
            var image = g < legendGroups.Count && c < legendGroups[g].LegendClasses.Count ? legendGroups[g].LegendClasses[c].GetPatchForColorSettings(colorSettings) : null;
            var row = new UniqueValueContainer(cimClass.Label, cimClass.Description, ToFieldValues(cimClass.Values), group.Heading, 0, image,
              GetPatchShapeViewModel(featureRendererInfo, cimClass.Patch), false, cimClass.Visible, this);
            // The class is kept with the row so that UpdateUniqueValueContainer can set its symbol
            // and alternate symbols later.
            rows.Add(Tuple.Create(row, cimClass, group.Heading, image));
          }
        }

        UniqueValueContainer defaultRow = null;
        if (UseDefaultSymbol)
        {
          // The default patch exists only when the legend has more groups than the renderer. With
          // 3 renderer groups and 4 legend groups, it is the first class of the last legend group.
          var image = legendGroups.Count > (renderer.Groups?.Length ?? 0) ? legendGroups.Last().LegendClasses.FirstOrDefault()?.GetPatchForColorSettings(colorSettings) : null;
          // The default row has one value entry holding the placeholder text, and it uses its
          // label as its heading.
          defaultRow = new UniqueValueContainer(renderer.DefaultLabel, renderer.DefaultDescription,
            new ObservableCollection<FieldValues> { new FieldValues(new ObservableCollection<string> { GetDefaultValue(renderer) }) }, renderer.DefaultLabel, 0, image,
            GetPatchShapeViewModel(featureRendererInfo, renderer.DefaultSymbolPatch), true, renderer.IsDefaultSymbolVisible, this);
          // The symbol is set before the stop source is built, and the row adds itself as the only
          // range in its scale collection.
          defaultRow.SymbolReference = renderer.DefaultSymbol;
          UpdateDefaultUniqueValueContainerStopSource(renderer.DefaultSymbol, defaultRow);
          defaultRow.ScaleValuesCollection.Add(defaultRow);
        }
        // The rows go into the grid before the class count and palette are computed, because both
        // read the filled collection.
        await UpdateUniqueValueContainer(rows, defaultRow);
        lock (_uniqueValueCollectionLock)
          UpdateNumberOfClassesForColorScheme();
        await InitColorPalette(this);
        // Set only after every step above has succeeded; the field, color, symbol and sample size
        // handlers do nothing until it is true.
        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        // Errors are written to the trace and become the pane's error flag instead of being thrown
        // to the caller.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        // In the foreground, the busy state is cleared along with any error; in the background,
        // only an error is reported.
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
        else if (errorMessage)
          SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, null);
      }
    }

    /// <summary>
    /// Each CIMUniqueValue becomes one FieldValues entry; a null list gives no entries, and null
    /// field values give an empty entry.
    /// </summary>
    private static ObservableCollection<FieldValues> ToFieldValues(IEnumerable<CIMUniqueValue> values) =>
      new ObservableCollection<FieldValues>((values ?? Enumerable.Empty<CIMUniqueValue>()).Select(v => new FieldValues(new ObservableCollection<string>(v.FieldValues ?? new string[0]))));

    /// <summary>The value the "all other values" row shows.</summary>
    private static string GetDefaultValue(CIMUniqueValueRenderer renderer) => SymbolizerRes.UniqueValueDefaultValue;

    /// <summary>
    /// Puts the rows in the grid, each with the symbol (and scale ranges) of its class, the "all other
    /// values" row last; the headings become the groups a row can be moved to.
    /// </summary>
    private Task UpdateUniqueValueContainer(List<Tuple<UniqueValueContainer, CIMUniqueValueClass, string, ImageSource>> rows, UniqueValueContainer defaultRow)
    {
      // Everything here runs under the rows lock, and the returned task is already complete.
      lock (_uniqueValueCollectionLock)
      {
        foreach (var (row, cimClass, heading, image) in rows)
        {
          // A generated row whose class did not line up with the renderer gets a null symbol here.
          row.SymbolReference = cimClass?.Symbol;
          // The main row comes first in its own scale collection; the alternate rows follow it.
          row.IsMainSymbol = true;
          row.ScaleValuesCollection.Add(row);
          // Each alternate symbol gets a copy of the row. Copy first reads an engine-backed row's
          // class, so the copy has its label and image. A class with 2 alternates ends up with 3
          // entries: the main row and 2 copies.
          foreach (var alternate in cimClass?.AlternateSymbols ?? new CIMSymbolReference[0])
          {
            var alternateRow = row.Copy();
            alternateRow.IsMainSymbol = false;
            alternateRow.SymbolReference = alternate;
            alternateRow.UpdateMinMaxSource();
            row.ScaleValuesCollection.Add(alternateRow);
          }
          // The main row's range is refreshed only after all its alternates have been added.
          row.UpdateMinMaxSource();
          UniqueValuesCollection.Add(row);
          // Headings are offered once each, and an empty heading is never offered as a move
          // target.
          if (!string.IsNullOrEmpty(heading) && !HeadingsForMove.Contains(heading))
            HeadingsForMove.Add(heading);
        }
        if (defaultRow != null)
          UniqueValuesCollection.Add(defaultRow);
      }
      return Task.CompletedTask;
    }

    /// <summary>The "all other values" row's slider shows the scale range of the default symbol.</summary>
    private static void UpdateDefaultUniqueValueContainerStopSource(CIMSymbolReference defaultSymbol, UniqueValueContainer defaultRow)
    {
      // The stop list starts with the slider's infinity stop. A 0 scale is left out: MinScale
      // 50000 with MaxScale 0 gives the infinity stop and "50000".
      defaultRow.StopSource.Clear();
      defaultRow.StopSource.Add(CommonControls.MultiRangeSliderControl.Infinity);
      if (defaultSymbol != null && defaultSymbol.MinScale != 0)
        defaultRow.StopSource.Add(defaultSymbol.MinScale.ToString());
      if (defaultSymbol != null && defaultSymbol.MaxScale != 0)
        defaultRow.StopSource.Add(defaultSymbol.MaxScale.ToString());
      defaultRow.SymbolReference = defaultSymbol;
      defaultRow.UpdateMinMaxSource();
    }

    private void ClearUniqueValuesCollection() => UniqueValuesCollection.Clear();

    /// <summary>The grid is made when it has its value columns (they are bound to the value fields).</summary>
    private bool IsDataGridInitialized() => SelectedValueFields.Count > 0;

    /// <summary>
    /// The default view is the one the grid binds to; it is read on the UI thread, and its Groups
    /// are the grid's heading groups.
    /// </summary>
    private ICollectionView GetCollectionView() => Utilities.RunOnUIThread(() => CollectionViewSource.GetDefaultView(UniqueValuesCollection));

    /// <summary>
    /// Read from the active view so that the slider can mark the current scale.
    /// </summary>
    private void UpdateScales() => CurrentMapScale = SymbolizerUtils.GetMapScale();

    private void InitPreviousObservationAndTrackLinesProperties() =>
      IsPreviousObservationsOrTrackLinesTarget = CurrentRendererTarget == RendererTarget.PreviousObservations || CurrentRendererTarget == RendererTarget.TrackLines;

    /// <summary>A scene layer without a feature service lists the values of its string fields only.</summary>
    private bool IsFieldTypeSupportForSceneServiceLayer(string fieldName, FieldDescription[] fieldDescriptions)
    {
      // Every layer that is not a feature scene layer allows every field type.
      if (!(SelectedLayer is FeatureSceneLayer))
        return true;
      var field = SymbolizerUtils.GetFieldDescription(fieldDescriptions, fieldName);
      // A field missing from the descriptions is allowed as well; for a scene layer, only string
      // fields pass.
      return field == null || (esriFieldType)field.Type == esriFieldType.esriFieldTypeString;
    }

    /// <summary>A 3D object scene layer keeps its date fields in a legacy form: the page warns when the value field is one.</summary>
    private async Task CheckForLegacyDateTimeField(string fieldName)
    {
      // Field descriptions are queried for the current renderer target, so the check uses that
      // target's field set.
      var fields = await SymbolizerUtils.QueryFieldDescriptionsBasedOnRendererTargetAsync(SelectedLayer, CurrentRendererTarget);
      var field = SymbolizerUtils.GetFieldDescription(fields, fieldName);
      ShowLegacyDateTimeFieldWarning = field != null && (esriFieldType)field.Type == esriFieldType.esriFieldTypeDate;
      // The property is a plain auto-property, so the change is raised by hand.
      NotifyPropertyChanged(nameof(ShowLegacyDateTimeFieldWarning));
    }

    #endregion

    #region Generating the values

    /// <summary>A value field was picked: the values are generated from the fields anew.</summary>
    internal Task ValueFieldSelectionChanged() => ViewModelInitialized ? AddAllUniqueValues() : Task.CompletedTask;

    /// <summary>Generates the values of the value fields (or expression) and shows the warning the generation gives.</summary>
    private async Task AddAllUniqueValues()
    {
      // A non-empty warning text also counts as an error, so the pane shows it with its help id.
      bool errorMessage = false;
      Tuple<string, string> warning = null;
      try
      {
        // The pane is marked busy before generation; the finally block always clears that mark,
        // passing the warning and its help id.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        warning = await GenerateUniqueSymbolsAsync(false);
        errorMessage = !string.IsNullOrEmpty(warning?.Item1);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, warning?.Item1, false, warning?.Item2);
      }
    }

    /// <summary>
    /// The data has no rows to read values from (or its service lists them): the engine's preview put the
    /// values it has on the renderer, and the page shows them.
    /// </summary>
    private Task AddAllUniquesForTableWithNoRows() => InitUIFromExistingRenderer(true);

    /// <summary>
    /// The engine's generated values go on the layer as an undoable edit (addToUndo) and become the grid's
    /// rows. Returns the scene layer warning and its help id, empty when there is none.
    /// </summary>
    private async Task<Tuple<string, string>> SetGeneratedUniqueValues(IUniqueValueResultInterop result, bool isSceneLayerUnsupportedFieldType, bool addToUndo)
    {
      // With no result, nothing is written and an empty warning comes back.
      if (result == null)
        return new Tuple<string, string>("", "");
      // The updated renderer is deserialized on the queued task. Its groups and default settings
      // drive how the rows below are built.
      var renderer = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMUniqueValueRenderer>(result.GetUpdatedRendererPayload()));
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // The edit becomes undoable only when there is a content provider and the app is not in test
      // mode; otherwise the updated renderer is written directly.
      if (addToUndo && provider != null && !FrameworkApplication.TestMode)
      {
        // The undo side holds the payloads from before generation (renderer, drawing, group layer
        // and masking), and the redo side holds the updated ones.
        var undoItem = new FeatureRendererUpdateItem(GetIdentifier())
        {
          SymbolizerPayload = result.GetCurrentRendererPayload(), SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.UniqueValueRenderer,
          SymbolLayerDrawingPayload = result.GetCurrentSldPayload(), GroupLayerPayload = result.GetCurrentGroupLayerPayload(),
          SymbolLayerMaskingPayload = result.GetCurrentSymbolLayerMaskingPayload()
        };
        var redoItem = new FeatureRendererUpdateItem(GetIdentifier())
        {
          SymbolizerPayload = result.GetUpdatedRendererPayload(), SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.UniqueValueRenderer,
          SymbolLayerDrawingPayload = result.GetUpdatedSldPayload(), GroupLayerPayload = result.GetUpdatedGroupLayerPayload()
        };
        await provider.DoOperation(new SymbolizerUpdateOperation(SelectedLayer, undoItem, redoItem, SymbolizerRes.UVAddAllOperationMessage, CurrentRendererTarget));
      }
      else
        await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, result.GetUpdatedRendererPayload(),
          GetIdentifier(), CurrentRendererTarget);

      var featureRendererInfo = GetFeatureRendererInfo("SetGeneratedUniqueValues");
      var rows = new List<Tuple<UniqueValueContainer, CIMUniqueValueClass, string, ImageSource>>();
      UniqueValueContainer defaultRow = null;
      var groups = result.GetGroups() ?? new IUniqueValueGroupInterop[0];
      // Counts only the non-default groups, so the engine's groups line up with the renderer's
      // groups. Result groups [A, default, B] map A to renderer.Groups[0] and B to
      // renderer.Groups[1].
      int cimGroup = 0;
      foreach (var group in groups)
      {
        var classes = group.GetClasses() ?? new IUniqueValueClassInterop[0];
        if (group.GetIsDefaultGroup())
        {
          var defaultClass = classes.FirstOrDefault();
          // A default group gives no row when it has no class or when the renderer does not use a
          // default symbol.
          if (defaultClass == null || !renderer.UseDefaultSymbol)
            continue;
          defaultRow = new UniqueValueContainer(renderer.DefaultLabel, renderer.DefaultDescription,
            new ObservableCollection<FieldValues> { new FieldValues(new ObservableCollection<string> { GetDefaultValue(renderer) }) }, renderer.DefaultLabel, defaultClass.GetCount(),
            BitmapUtil.CreateBitmapFromBuffer(defaultClass.GetBuffer(), defaultClass.GetBufferSize()), GetPatchShapeViewModel(featureRendererInfo, renderer.DefaultSymbolPatch),
            true, renderer.IsDefaultSymbolVisible, this);
          UpdateDefaultUniqueValueContainerStopSource(renderer.DefaultSymbol, defaultRow);
          defaultRow.ScaleValuesCollection.Add(defaultRow);
          continue;
        }
        // A group with no matching renderer group gives rows without a class, and therefore
        // without a symbol.
        var cimClasses = cimGroup < (renderer.Groups?.Length ?? 0) ? renderer.Groups[cimGroup].Classes : null;
        for (int c = 0; c < classes.Length; c++)
        {
          var values = new ObservableCollection<FieldValues>((classes[c].GetValue() ?? new IUniqueValueInterop[0])
            .Select(v => new FieldValues(new ObservableCollection<string>(v.GetValues() ?? new string[0]))));
          var cimClass = cimClasses != null && c < cimClasses.Length ? cimClasses[c] : null;
          // Each row keeps the engine's class and reads its label, count, visibility, symbol and
          // image when InitFromInterop runs; its image starts null.
          rows.Add(Tuple.Create(new UniqueValueContainer(classes[c], values, group.GetHeading(), this), cimClass, group.GetHeading(), (ImageSource)null));
        }
        cimGroup++;
      }

      // The old rows are disposed, and the selection and headings are cleared under the lock,
      // before the new rows are added.
      lock (_uniqueValueCollectionLock)
      {
        foreach (var uv in UniqueValuesCollection)
          uv.Dispose(false);
        SelectedUniqueValues.Clear();
        HeadingsForMove.Clear();
        ClearUniqueValuesCollection();
      }
      // Set before the rows are placed, because the default row exists only when this is true.
      UseDefaultSymbol = renderer.UseDefaultSymbol;
      await UpdateUniqueValueContainer(rows, defaultRow);
      lock (_uniqueValueCollectionLock)
        UpdateNumberOfClassesForColorScheme();
      // With counts shown, a default row whose count is 12 puts "12" into the "all other values"
      // message.
      if (ShowCount && defaultRow != null)
      {
        ShowAllOtherValuesCountText = true;
        AllOtherValuesCountText = string.Format(SymbolizerRes.UVAllOtherValuesCountMessage, defaultRow.Count);
      }
      // The warning is returned only for a scene layer without a feature service; 3D object layers
      // get one help id and other scene layers another.
      if (isSceneLayerUnsupportedFieldType && SelectedLayer is FeatureSceneLayer sceneLayer && !sceneLayer.HasAssociatedFeatureService)
        return new Tuple<string, string>(SymbolizerRes.SceneServiceLayerUniqueValuesNotAvailable,
          sceneLayer.FeatureSceneLayerType == FeatureSceneLayerType.Object3D ? "120001267" : "120001266");
      return new Tuple<string, string>("", "");
    }

    /// <summary>
    /// Stored so that SetGeneratedValuesCount can show the count reached out of the total.
    /// </summary>
    void IQueryUniqueValuesCallback.SetTotalCount(long count) => _totalCount = count;

    /// <summary>The progress shows how many of the values are generated.</summary>
    void IQueryUniqueValuesCallback.SetGeneratedValuesCount(long count, bool operationCancelled)
    {
      var progressor = _cancelableProgressorSource;
      if (progressor == null || operationCancelled)
        return;
      // The maximum is the larger of the two counts, so the value never passes it: a total of 100
      // with 120 generated gives a maximum of 120.
      progressor.Max = (uint)Math.Max(_totalCount, count);
      progressor.Value = (uint)count;
      progressor.Status = string.Format(SymbolizerRes.UniqueValueProgressorStatus, count, _totalCount);
    }

    #endregion

    #region Writing the renderer

    /// <summary>Writes the renderer as an undoable edit (the undo side is currentPayload), then shows it.</summary>
    private async Task UpdateRendererAsync(CIMUniqueValueRenderer updatedRenderer, ICIMPayload currentPayload, string operationName)
    {
      // The changed renderer is serialized on the queued task; this becomes the redo side.
      var newPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer));
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // Without a current payload there is no undo side, so the renderer is written directly.
      if (provider != null && !FrameworkApplication.TestMode && currentPayload != null)
      {
        var oldItem = new FeatureRendererUpdateItem(GetIdentifier()) { SymbolizerPayload = currentPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.UniqueValueRenderer };
        var newItem = new FeatureRendererUpdateItem(GetIdentifier()) { SymbolizerPayload = newPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.UniqueValueRenderer };
        await provider.DoOperation(new SymbolizerUpdateOperation(SelectedLayer, oldItem, newItem, operationName, CurrentRendererTarget));
      }
      else
        await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, newPayload, GetIdentifier(), CurrentRendererTarget);
    }

    /// <summary>The renderer's class of a row (values compared ignoring case, as the rows compare); null for the "all other values" row.</summary>
    private static CIMUniqueValueClass FindClass(CIMUniqueValueRenderer renderer, UniqueValueContainer row)
    {
      // The "all other values" row has no class, so callers use the default symbol for it instead.
      if (row.IsDefault)
        return null;
      // The row's value combinations are reduced to their labels, in the row's order.
      var rowValues = row.Values.Select(v => v.GetDefaultLabel()).ToList();
      // Only groups with the row's heading are searched, or every group when there is just one.
      // The first class whose value labels match the row's labels in the same order, ignoring
      // case, is returned; no match gives null.
      return (renderer.Groups ?? new CIMUniqueValueGroup[0]).Where(g => g.Heading == row.Heading || renderer.Groups.Length == 1)
        .SelectMany(g => g.Classes ?? new CIMUniqueValueClass[0])
        .FirstOrDefault(c => (c.Values ?? new CIMUniqueValue[0]).Select(v => new FieldValues(new ObservableCollection<string>(v.FieldValues ?? new string[0])).GetDefaultLabel())
          .SequenceEqual(rowValues, StringComparer.OrdinalIgnoreCase));
    }

    /// <summary>The symbol of a row in the renderer (the default symbol for the "all other values" row).</summary>
    private static CIMSymbolReference SymbolOf(CIMUniqueValueRenderer renderer, UniqueValueContainer row) =>
      row.IsDefault ? renderer.DefaultSymbol : FindClass(renderer, row)?.Symbol;

    private static void SetSymbol(CIMUniqueValueRenderer renderer, UniqueValueContainer row, CIMSymbolReference symbol)
    {
      // The row always takes the symbol, even when no class matches it in the renderer.
      if (row.IsDefault)
        renderer.DefaultSymbol = symbol;
      else if (FindClass(renderer, row) is CIMUniqueValueClass cimClass)
        cimClass.Symbol = symbol;
      row.SymbolReference = symbol;
    }

    /// <summary>The symbol picker edits the selected rows (the "all other values" row takes the default symbol).</summary>
    private Task ShowSymbolPicker(CIMUniqueValueRenderer uvRenderer)
    {
      // The previous targets are dropped. A selected row without a symbol takes its renderer
      // symbol, so QuerySelectedSymbolXMLs and ApplySymbols see the same rows.
      _updatedUniqueValues.Clear();
      foreach (var row in SelectedUniqueValues)
      {
        row.SymbolReference ??= SymbolOf(uvRenderer, row);
        _updatedUniqueValues.Add(row);
      }
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // The picker opens only when the provider allows it; otherwise nothing is shown.
      return provider != null && provider.CanShowSymbolPicker ? provider.ShowSymbolPicker(SelectedLayer, null, -1, CurrentRendererTarget) : Task.CompletedTask;
    }

    /// <summary>The symbols the picker edits: the legend class's one, else the rows it was opened on, else the selected rows'.</summary>
    public async Task<List<string>> QuerySelectedSymbolXMLs()
    {
      var symbolsXml = new List<string>();
      // Returns an empty list until the page has been read.
      if (!ViewModelInitialized)
        return symbolsXml;
      // A legend class chosen in the contents takes precedence: the one symbol at its group, class
      // and symbol index is returned.
      if (_selectedLegendClass != null)
      {
        symbolsXml.Add(await MappingModule.Internal.QueryLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
          _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, _symbolIndex, CurrentRendererTarget));
        return symbolsXml;
      }
      // When the picker was not opened through ShowSymbolPicker, the selected rows become the
      // targets, and ApplySymbols later uses the same rows.
      if (_updatedUniqueValues.Count == 0)
        _updatedUniqueValues.AddRange(SelectedUniqueValues);
      var renderer = await GetUniqueValueRenderer("QuerySelectedSymbolXMLs");
      // Rows whose symbol is missing from the renderer are skipped, so the list can be shorter
      // than the targets.
      symbolsXml.AddRange(_updatedUniqueValues.Select(row => SymbolOf(renderer, row)?.ToXml()).Where(xml => xml != null));
      return symbolsXml;
    }

    /// <summary>
    /// The picker's symbols go on the rows it edits (one symbol for all, or one a row); a legend class's
    /// symbol goes on that class.
    /// </summary>
    public async Task ApplySymbols(List<string> symbolsXml)
    {
      // Nothing is applied for a null or empty list, and the busy state is not touched.
      if (symbolsXml == null || symbolsXml.Count == 0)
        return;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        // For a legend class, only the first symbol is used, and it is written at that class's
        // indexes.
        if (_selectedLegendClass != null)
        {
          var oldSymbolXml = await MappingModule.Internal.QueryLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, _symbolIndex, CurrentRendererTarget);
          var contentProvider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
          if (contentProvider != null && !FrameworkApplication.TestMode)
            await contentProvider.DoOperation(new SymbolizerUpdateTOCSymbolOperation(SelectedLayer, symbolsXml[0], oldSymbolXml,
              _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, _symbolIndex, GetIdentifier(), CurrentRendererTarget));
          else
            await MappingModule.Internal.UpdateLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
              _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, _symbolIndex, symbolsXml[0], GetIdentifier(), CurrentRendererTarget);
          return;
        }
        // With no target rows, the method returns and the finally block still clears the busy
        // state.
        if (_updatedUniqueValues.Count == 0)
          return;
        var renderer = await GetUniqueValueRenderer("ApplySymbols");
        // The renderer is serialized before it is changed; this is the undo side.
        var currentPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));
        // An XML that is not a symbol reference deserializes to null, and the row then gets a null
        // symbol.
        var symbols = symbolsXml.Select(xml => ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(xml) as CIMSymbolReference).ToList();
        // The last symbol fills the remaining rows. With 3 rows and 1 symbol, all take symbols[0];
        // with 3 rows and 2 symbols, the third row takes symbols[1].
        for (int i = 0; i < _updatedUniqueValues.Count; i++)
          SetSymbol(renderer, _updatedUniqueValues[i], symbols[Math.Min(i, symbols.Count - 1)]);
        await UpdateRendererAsync(renderer, currentPayload, SymbolizerRes.UVSymbolsUpdatedOperationMessage);
        // After writing, the page is read again in the background so the grid shows the renderer's
        // new symbols.
        await InitUIFromExistingRenderer(true);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    /// <summary>
    /// The scale ranges of a row's symbol changed on its slider: its class (or the default symbol) takes
    /// the main range's symbol and the others as alternate symbols, as an undoable edit.
    /// </summary>
    internal async Task UpdateScaleRanges(ObservableCollection<UVCBContainerBase> scaleValues)
    {
      // Only the unique value rows of the slider count; a null or empty collection changes
      // nothing.
      var rows = scaleValues?.OfType<UniqueValueContainer>().ToList();
      if (rows == null || rows.Count == 0)
        return;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        var renderer = await GetUniqueValueRenderer("UpdateScaleRanges");
        var currentPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));
        // The main range is the first row marked as main, or else the first row.
        var main = rows.FirstOrDefault(r => r.IsMainSymbol) ?? rows[0];
        // The default symbol has no alternates, so it takes the symbol with the lowest MinScale
        // (null counts as 0). Ranges at 0 and 50000 keep the one at 0.
        if (main.IsDefault)
          renderer.DefaultSymbol = rows.OrderBy(r => r.SymbolReference?.MinScale ?? 0).First().SymbolReference;
        else if (FindClass(renderer, main) is CIMUniqueValueClass cimClass)
        {
          cimClass.Symbol = main.SymbolReference;
          var alternates = rows.Where(r => r != main).Select(r => r.SymbolReference).ToArray();
          // A class left with no other ranges gets null alternates, not an empty array.
          cimClass.AlternateSymbols = alternates.Length > 0 ? alternates : null;
        }
        await UpdateRendererAsync(renderer, currentPayload, SymbolizerRes.UVScaleRangeOperationMessage);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- UpdateScaleRanges : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- UpdateScaleRanges : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    /// <summary>The legend group and class of a row: its group among the grid's groups, its place in the group.</summary>
    private (int group, int index) LegendIndexOf(UniqueValueContainer row)
    {
      // The view is read on the UI thread, and its groups give the legend group index.
      var view = GetCollectionView();
      var groups = view?.Groups?.OfType<CollectionViewGroup>().ToList();
      // An ungrouped view gives group 0 and the row's place in the whole collection.
      if (groups == null || groups.Count == 0)
        return (0, UniqueValuesCollection.IndexOf(row));
      for (int g = 0; g < groups.Count; g++)
      {
        int index = groups[g].Items.IndexOf(row);
        if (index >= 0)
          return (g, index);
      }
      // A row in none of the groups gives (-1, -1).
      return (-1, -1);
    }

    /// <summary>The patch shapes of rows changed in the grid: the renderer takes them as an undoable edit.</summary>
    internal async Task SelectedPatchShapeChanged(List<UniqueValueContainer> rows, List<PatchShapeViewModel> oldPatchShapes, List<PatchShapeViewModel> updatedPatchShapes)
    {
      if (!ViewModelInitialized)
        return;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        var featureRendererInfo = GetFeatureRendererInfo("SelectedPatchShapeChanged");
        // The indexes are taken before the awaits, while the grid's grouping still matches these
        // rows.
        var indexes = rows.Select(LegendIndexOf).ToList();
        var oldShapes = new List<Tuple<int, ICIMPayload>>();
        var newShapes = new List<Tuple<int, ICIMPayload>>();
        // The three lists are read in parallel: rows[i] goes with oldPatchShapes[i] and
        // updatedPatchShapes[i]. Each shape becomes a patch payload paired with a custom legend
        // patch payload.
        for (int i = 0; i < rows.Count; i++)
        {
          oldShapes.Add(await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(oldPatchShapes[i], featureRendererInfo));
          newShapes.Add(await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(updatedPatchShapes[i], featureRendererInfo));
        }
        var groups = indexes.Select(x => x.group).ToArray();
        var classes = indexes.Select(x => x.index).ToArray();
        var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
        // The operation carries both the old and new shapes; this page is passed as the callback
        // that receives the redrawn patches.
        if (provider != null && !FrameworkApplication.TestMode)
          await provider.DoOperation(new UpdateSymbolPatchShapeOperation(SelectedLayer, groups, classes, oldShapes.Select(s => s.Item1).ToArray(),
            newShapes.Select(s => s.Item1).ToArray(), GetIdentifier(), CurrentRendererTarget, this, oldShapes.Select(s => s.Item2).ToArray(), newShapes.Select(s => s.Item2).ToArray()));
        else
          await QueuedTask.Run(() => MappingModule.Current.RendererService.UpdateSymbolPatchShape(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            groups, classes, newShapes.Select(s => s.Item1).ToArray(), newShapes.Select(s => s.Item2).ToArray(), GetIdentifier(), CurrentRendererTarget, this));
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    /// <summary>The engine drew patches anew: the rows of those legend classes show the legend's patches.</summary>
    void ISymbolPatchUpdatedCallback.OnUpdated(int[] legendGroupIndexes, int[] legendClassIndexes, string identifier)
    {
      var legendGroups = SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget).ToList();
      var colorSettings = Utilities.GetColorManagementSettingsFromActiveView();
      var viewGroups = GetCollectionView()?.Groups?.OfType<CollectionViewGroup>().ToList();
      // The loop stops at the shorter of the two index arrays; a null group array gives no
      // iterations.
      for (int i = 0; i < (legendGroupIndexes?.Length ?? 0) && i < legendClassIndexes.Length; i++)
      {
        int group = legendGroupIndexes[i], index = legendClassIndexes[i];
        // Index pairs that fall outside the legend are skipped.
        if (group >= legendGroups.Count || index >= legendGroups[group].LegendClasses.Count)
          continue;
        int viewGroup = SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, group, CurrentRendererTarget);
        // The legend group is mapped to a grid group. When the mapped group or index falls outside
        // the view, the patch goes on the "all other values" row.
        var row = viewGroups != null && viewGroup >= 0 && viewGroup < viewGroups.Count && index < viewGroups[viewGroup].ItemCount
          ? viewGroups[viewGroup].Items[index] as UniqueValueContainer
          : UniqueValuesCollection.FirstOrDefault(r => r.IsDefault);
        if (row != null)
          row.SymbolImage = legendGroups[group].LegendClasses[index].GetPatchForColorSettings(colorSettings);
      }
    }

    #endregion

    #region Color menu

    /// <summary>The color menu opens on the selected rows, showing their color when they share one.</summary>
    public void SetSelectedColor(object sender, RoutedEventArgs e)
    {
      _colorTargets = null;
      // The targets are dropped first, so an early return leaves no targets; the menu's first item
      // must be a ColorPalette.
      if (!ViewModelInitialized || (sender as ContextMenu)?.HasItems != true || ((ContextMenu)sender).Items[0] is not ColorPalette colorPalette)
        return;
      // The rows are captured when the menu opens, so changing the selection while it is open does
      // not change which rows are colored.
      _colorTargets = SelectedUniqueValues.ToList();
      // Colors are compared by their XML. Two red symbols give red; red and blue, or a row without
      // a symbol beside a red one, give no color.
      var colors = _colorTargets.Select(row => row.SymbolReference?.Symbol?.GetColor()?.ToXml()).Distinct().ToList();
      colorPalette.SelectedColor = colors.Count == 1 ? _colorTargets[0].SymbolReference?.Symbol?.GetColor() : null;
    }

    public void ResetSelectedColor(object sender, RoutedEventArgs e)
    {
      // The targets are dropped so that a later color change does nothing until the menu opens
      // again.
      _colorTargets = null;
      if ((sender as ContextMenu)?.HasItems == true && ((ContextMenu)sender).Items[0] is ColorPalette colorPalette)
        colorPalette.SelectedColor = null;
    }

    /// <summary>The picked color colors the symbols of the rows the menu was opened on.</summary>
    public async void SelectedColorChanged(object sender, RoutedEventArgs e)
    {
      // Marked handled so the routed event does not travel further up the tree.
      e.Handled = true;
      var color = (sender as ColorPalette)?.SelectedColor;
      if (!ViewModelInitialized || color == null || _colorTargets == null || _colorTargets.Count == 0)
        return;
      // The menu is closed before the renderer is written.
      if ((sender as ColorPalette)?.Parent is ContextMenu contextMenu)
        contextMenu.IsOpen = false;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        var renderer = await GetUniqueValueRenderer("SelectedColorChanged");
        var currentPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));
        foreach (var row in _colorTargets)
        {
          // The symbol is read from the renderer just fetched, so the recolor changes that object;
          // rows whose symbol is missing are skipped.
          var symbolRef = SymbolOf(renderer, row);
          if (symbolRef?.Symbol == null)
            continue;
          symbolRef.Symbol.SetColor(color);
          SetSymbol(renderer, row, symbolRef);
        }
        // All recolored rows are written as a single undoable edit.
        await UpdateRendererAsync(renderer, currentPayload, SymbolizerRes.UVSymbolColorOperationMessage);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    #endregion

    #region Sample size

    public int QuerySampleSize() => SampleSize;

    /// <summary>
    /// Stores the size without writing the renderer.
    /// </summary>
    public void SetSampleSize(int sampleSize) => SampleSize = sampleSize;

    /// <summary>The renderer takes the layer's new sample size (as an undoable edit when the page asked for it).</summary>
    public async Task SampleSizeChanged(int updatedSampleSize, string identifier)
    {
      // Nothing happens before the page is read or when the size has not changed.
      if (!ViewModelInitialized || updatedSampleSize == SampleSize)
        return;
      var renderer = await GetUniqueValueRenderer("SampleSizeChanged");
      var payloadUtil = MappingModule.InternalCoreModule.CIMPayloadUtil;
      // The renderer is serialized before its size changes; this is the undo side.
      var currentPayload = await QueuedTask.Run(() => payloadUtil.Serialize(renderer));
      int currentSampleSize = renderer.SampleSize;
      renderer.SampleSize = updatedSampleSize;
      // The serialized renderer with the new size is passed through the visual variable update,
      // and that result is what gets written.
      var updatedPayload = await SymbolizerUtils.UpdateVisualVariableWhenSampleSizeUpdated(SelectedLayer, await QueuedTask.Run(() => payloadUtil.Serialize(renderer)));
      // Stored before the write, so a repeated call with the same size returns early.
      SampleSize = updatedSampleSize;
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // The edit is undoable only when the request came with this page's own identifier; any other
      // identifier writes the renderer directly.
      if (identifier == GetIdentifier() && provider != null && !FrameworkApplication.TestMode)
        await provider.DoOperation(new SampleSizeUpdatedOperation(SelectedLayer, CurrentRendererTarget, currentSampleSize, updatedSampleSize,
          currentPayload, updatedPayload, GetIdentifier(), SymbolizerRes.UniqueValueSampleSizeOperationMessage));
      else
        await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, updatedPayload, GetIdentifier(), CurrentRendererTarget);
    }

    #endregion
  }
}
