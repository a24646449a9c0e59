/*
 * Reads a class breaks renderer from the layer into page state and a list of rows, then writes
 * edits back to it. Breaks come first, then the excluded row and the default row. Each row maps to
 * a legend group and class by its position, and the same mapping is used when drawing patches,
 * coloring symbols and updating patch shapes. Edits are serialized so the previous payload can be
 * replayed as an undo step, and the page is then reloaded in the background. A single
 * classification query fills the histogram, and its stops are colored from the rows with matching
 * upper bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The class breaks page's state that its other pieces read, and the steps they call: reading the page
  /// from the renderer, its rows and histogram, writing the renderer back as an undoable edit, and the
  /// symbol picker, color menu, patch, unit and histogram callbacks.
  /// </summary>
  internal partial class ClassbreaksSymbolizerViewModel
  {
    /// <summary>The rows whose symbols the symbol picker edits (filled when the picker asks for them).</summary>
    private readonly List<ClassBreakContainer> _updatedBreaks = new List<ClassBreakContainer>();
    /// <summary>The picker edits the template symbol (no row or legend class selected).</summary>
    private bool _templateSymbolUpdating;
    /// <summary>The picker edits the background symbol of graduated symbols.</summary>
    private bool _backgroundSymbolUpdating;
    /// <summary>
    /// Set when histogram statistics first arrive. It gates the histogram color refresh in
    /// AddClassBreaks and the re-query on unit changes, so neither runs before the histogram has
    /// any data.
    /// </summary>
    private bool _histogramViewShownAtleastOnce;
    /// <summary>The rows the open color menu colors.</summary>
    private List<ClassBreakContainer> _colorTargets;

    /// <summary>
    /// The renderer type fixes graduated symbols versus graduated colors for this page's lifetime,
    /// because IsGraduatedSymbol has no setter. The collection lock is created before the
    /// collections it guards.
    /// </summary>
    public ClassbreaksSymbolizerViewModel(IInternalFeatureRendererInfo layer, FeatureRendererType rendererType, RendererTarget rendererTarget) : base(layer as Layer, rendererTarget)
    {
      // Any renderer type other than graduated symbols is handled as graduated colors.
      IsGraduatedSymbol = rendererType == FeatureRendererType.GraduatedSymbolsRenderer;
      _classBreaksCollectionLock = new object();
      ClassBreaksCollection = new BulkObservableCollection<ClassBreakContainer>();
      SelectedClassBreaksCollection = new ObservableCollection<ClassBreakContainer>();
    }

    /// <summary>Graduated symbols (the breaks differ in size) rather than graduated colors.</summary>
    public bool IsGraduatedSymbol { get; }

    /// <summary>The rows show the scale ranges of their symbols.</summary>
    public bool IsInRangeSliderMode { get; set; }

    public ImageSource TemplateSymbolImage { get; set; }

    public ImageSource BackgroundSymbolImage { get; set; }

    /// <summary>
    /// Throws, naming the caller, when the target holds no class breaks renderer. Every caller here
    /// except QueryHistogramAsync runs it inside its own try block, where the exception is traced
    /// and reported.
    /// </summary>
    private async Task<CIMClassBreaksRenderer> GetClassBreaksRenderer(string caller)
    {
      // The caller name is also passed on when the renderer info is looked up.
      var renderer = await GetFeatureRendererInfo(caller).GetRendererAsync(CurrentRendererTarget) as CIMClassBreaksRenderer;
      if (renderer == null)
        throw new Exception($"{caller} : Class breaks symbolizer is null");
      return renderer;
    }

    public override async Task InitializeAsync(string identifier = null)
    {
      // Runs a foreground fill, so the pane shows itself busy while the rows load.
      await InitUIFromExistingRenderer(false);
    }

    /// <summary>
    /// A refresh can run in the background so the pane's busy state is left untouched.
    /// </summary>
    public override Task Refresh(bool background = false) => InitUIFromExistingRenderer(background);

    /// <summary>
    /// Fills the page from the layer's class breaks renderer: its classification, its rows (drawn as the
    /// legend draws them) and the template symbol. With background, the pane's busy state is left alone.
    /// </summary>
    private async Task InitUIFromExistingRenderer(bool background)
    {
      // Passed to the busy-flag call at the start as false. The finally block later reports it,
      // set to true, if any step threw.
      bool errorMessage = false;
      try
      {
        // Only a foreground fill marks the pane busy, and the finally block clears that flag in
        // the same case.
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, errorMessage, null, true, null);
        var featureRendererInfo = GetFeatureRendererInfo("InitUIFromExistingRenderer");
        // Patch shapes must be loaded before rows are built, because each row looks up its patch
        // shape view model.
        await InitPatchShapeCollection(featureRendererInfo);
        var renderer = await GetClassBreaksRenderer("InitUIFromExistingRenderer");
        var colorSettings = Utilities.GetColorManagementSettingsFromActiveView();
        SelectedFieldName = renderer.Field;
        ValueExpressionInfo = renderer.ValueExpressionInfo;
        SelectedNormalizationField = renderer.NormalizationField;
        SelectedNormalizationMethod = renderer.NormalizationType;
        SelectedClassificationMethod = new ClassBreakClassificationMethod(renderer.ClassificationMethod);
        // Both the requested and the shown class counts take the number of breaks, which is 0 when
        // the renderer has no breaks array.
        NumberOfClasses = SelectedNumberOfClassBreaks = renderer.Breaks?.Length ?? 0;
        ShowClassGaps = renderer.ShowClassGaps;
        ShowExclusion = renderer.UseExclusionSymbol;
        UseDefaultSymbol = renderer.UseDefaultSymbol;
        SampleSize = renderer.SampleSize;
        MinimumBreak = renderer.MinimumBreak;
        NormalizationTotal = renderer.NormalizationTotal;
        NumberFormat = renderer.NumberFormat;
        ValuesColumnSortAscending = renderer.ShowInAscendingOrder;
        // A renderer without a color ramp leaves the page with no ramp item.
        CurrentColorRamp = renderer.ColorRamp == null ? null : new ColorRampItem(renderer.ColorRamp);
        var template = renderer.AuthoringInfo?.TemplateSymbol;
        SymbolTemplateXML = template?.ToXml();
        // Sizes are taken from the breaks' symbols in break order, skipping breaks that have no
        // symbol. For example, point breaks with markers sized 4, 8 and 12 give sizes 4, 8 and 12.
        var sizes = (renderer.Breaks ?? new CIMClassBreak[0]).Select(b => b.Symbol?.Symbol).Where(s => s != null).Select(SymbolSize).ToList();
        // The minimum and maximum sizes come from the first and last entries of that list, so with
        // 4, 8 and 12 they become 4 and 12.
        if (IsGraduatedSymbol && sizes.Count > 0)
        {
          MinimumSymbolSize = sizes.First();
          MaximumSymbolSize = sizes.Last();
        }

        // Only legend groups of the current target are kept, so group indexes match the renderer
        // being shown: 0 for breaks, then the excluded group and the default group.
        var groups = SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget).ToList();
        // Returns no patch when the group or class is missing. For example, with three breaks and
        // both extra rows shown, the breaks use (0,0)…(0,2), the excluded row (1,0) and the
        // default row (2,0).
        ImageSource Patch(int group, int index) => group < groups.Count && index < groups[group].LegendClasses.Count
          ? groups[group].LegendClasses[index].GetPatchForColorSettings(colorSettings) : null;
        var rows = new List<Tuple<ClassBreakContainer, CIMClassBreak>>();
        for (int i = 0; i < (renderer.Breaks?.Length ?? 0); i++)
        {
          var cimBreak = renderer.Breaks[i];
          // Break rows are added before the extra rows, so a break row's position in the
          // collection equals both its break index and its legend class index in group 0.
          rows.Add(Tuple.Create(new ClassBreakContainer(cimBreak.Label, cimBreak.UpperBound, Patch(0, i), cimBreak.CriticalBreak,
            GetSymbolColorBasedOnPolygonSymbolTarget(cimBreak.Symbol?.Symbol), GetPatchShapeViewModel(featureRendererInfo, cimBreak.Patch),
            CanChangePatchShapeForContainer(false), cimBreak.Description, false, false, this), cimBreak));
        }
        // The excluded row has upper bound 0, no critical break and no fill color. It is wrapped
        // in a CIM break that carries only the exclusion symbol, so AddClassBreaks can treat every
        // row alike.
        if (ShowExclusion)
          rows.Add(Tuple.Create(new ClassBreakContainer(renderer.ExclusionLabel, 0, Patch(1, 0), false, null,
            GetPatchShapeViewModel(featureRendererInfo, renderer.ExclusionSymbolPatch), CanChangePatchShapeForContainer(true),
            renderer.ExclusionDescription, true, false, this), new CIMClassBreak { Symbol = renderer.ExclusionSymbol }));
        // The default row takes legend group 2 when the excluded row is shown and group 1
        // otherwise.
        if (UseDefaultSymbol)
          rows.Add(Tuple.Create(new ClassBreakContainer(renderer.DefaultLabel, 0, Patch(ShowExclusion ? 2 : 1, 0), false, null,
            GetPatchShapeViewModel(featureRendererInfo, renderer.DefaultSymbolPatch), CanChangePatchShapeForContainer(true),
            renderer.DefaultDescription, false, true, this), new CIMClassBreak { Symbol = renderer.DefaultSymbol }));

        // The selection is cleared along with the rows so that no selection points at rows from
        // the previous renderer.
        lock (_classBreaksCollectionLock)
          ClearClassBreaks(true);
        await AddClassBreaks(rows, colorSettings);
        // Only reached after a successful fill. The callbacks and queries below check this flag
        // and do nothing or initialize first until it is set.
        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        // Errors are traced and swallowed. The flag lets the finally block report them.
        errorMessage = true;
      }
      finally
      {
        // A background fill never set the busy flag, so it only reports an error, and only when
        // one happened.
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
        else if (errorMessage)
          SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, null);
      }
    }

    /// <summary>Adds the rows (breaks, then the excluded and default rows), each with the symbol of its CIM break.</summary>
    private Task AddClassBreaks(List<Tuple<ClassBreakContainer, CIMClassBreak>> breaksToAdd, ColorManagementSettings colorSettings)
    {
      // Rows are added under the same lock that guards clearing, so readers never see a
      // half-cleared list while rows are being added.
      lock (_classBreaksCollectionLock)
      {
        foreach (var (row, cimBreak) in breaksToAdd)
        {
          // Each row keeps the CIM symbol reference of its break; color edits and the symbol
          // picker read it later.
          row.SymbolReference = cimBreak.Symbol;
          ClassBreaksCollection.Add(row);
        }
      }
      // True only when the added rows include a default row. An empty list gives false.
      DefaultBreakCreated = breaksToAdd.Any(b => b.Item1.IsDefaultBreak);
      // Histogram stops are recolored only after the histogram has been filled once, because
      // before that there are no stops to match.
      if (_histogramViewShownAtleastOnce)
        UpdateHistogramColors(colorSettings);
      return Task.CompletedTask;
    }

    /// <summary>Empties the rows; with clearSelection the selection goes too.</summary>
    private void ClearClassBreaks(bool clearSelection)
    {
      // Rows are deselected before the selection is cleared, so that no row keeps showing as
      // selected.
      if (clearSelection)
      {
        foreach (var row in SelectedClassBreaksCollection)
          row.IsSelected = false;
        SelectedClassBreaksCollection.Clear();
        SelectedClassBreak = null;
      }
      ClassBreaksCollection.Clear();
    }

    /// <summary>The size of a symbol's markers (of a point symbol) or strokes (of a line or polygon symbol).</summary>
    private static double SymbolSize(CIMSymbol symbol) => symbol switch
    {
      CIMPointSymbol point => point.SymbolLayers?.OfType<CIMMarker>().Select(m => m.Size).DefaultIfEmpty().Max() ?? 0,
      CIMMultiLayerSymbol multiLayer => multiLayer.SymbolLayers?.OfType<CIMStroke>().Select(s => s.Width).DefaultIfEmpty().Max() ?? 0,
      _ => 0
    };

    /// <summary>The fill is the color target of a class breaks renderer's symbols (the only one it has).</summary>
    private static CIMColor GetSymbolColorBasedOnPolygonSymbolTarget(CIMSymbol symbol) => symbol?.GetColor();

    /// <summary>
    /// A row's patch shape can change when the geometry offers more than one; graduated symbols' breaks
    /// are markers, so only their excluded and default rows can.
    /// </summary>
    private bool CanChangePatchShapeForContainer(bool excludedOrDefaultRow) => CanChangePatchShape && (excludedOrDefaultRow || !IsGraduatedSymbol);

    /// <summary>
    /// Writes the renderer as an undoable edit (the undo side is currentPayload). When the edited symbols
    /// change symbol layers drawn in symbol level order (updateSld), the layer's drawing order follows.
    /// </summary>
    internal async Task UpdateCIMAsync(CIMClassBreaksRenderer updatedRenderer, ICIMPayload currentPayload, List<string> oldSymbolsXml,
      List<string> symbolsXml, bool updateSld, List<LegendIndexContainer> legendIndexes, string operationName)
    {
      // The same renderer type is stamped on the symbol-level path and on both undo items.
      var rendererType = IsGraduatedSymbol ? FeatureRendererType.GraduatedSymbolsRenderer : FeatureRendererType.GraduatedColorsRenderer;
      // Symbol-level drawing order is only updated for the default renderer target. When the layer
      // or a parent has it set up, that path writes the renderer itself and the normal write is
      // skipped.
      if (updateSld && CurrentRendererTarget == RendererTarget.Default)
      {
        var (hasSld, hasEnabledSld) = await SymbolizerUtils.DoesLayerOrParentLayerHaveSldSetupOrEnabled(SelectedLayer);
        if (hasSld || hasEnabledSld)
        {
          await SymbolizerUtils.UpdateLayerDefinitionsForSldWhenSymbolLayerAddedOrRemoved(SelectedLayer as FeatureLayer, updatedRenderer, GetIdentifier(),
            rendererType, legendIndexes, oldSymbolsXml, symbolsXml, hasEnabledSld);
          return;
        }
      }
      // Serialization runs on the queued worker thread, as every renderer serialization here does.
      var newPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer));
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // An undoable edit needs a content provider, a non-test run and the previous payload.
      // Without any one of them the renderer is written directly and no undo step is made.
      if (provider != null && !FrameworkApplication.TestMode && currentPayload != null)
      {
        // The old item replays the payload from before the edit; the new item below carries the
        // edited one.
        var oldItem = new FeatureRendererUpdateItem(GetIdentifier()) { SymbolizerPayload = currentPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = rendererType, SymbolsXML = oldSymbolsXml };
        var newItem = new FeatureRendererUpdateItem(GetIdentifier()) { SymbolizerPayload = newPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = rendererType, SymbolsXML = symbolsXml };
        await provider.DoOperation(new SymbolizerUpdateOperation(SelectedLayer, oldItem, newItem, operationName, CurrentRendererTarget));
      }
      else
        await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, newPayload, GetIdentifier(), CurrentRendererTarget);
    }

    /// <summary>The template symbol is applied to every break (sized between the page's sizes for graduated symbols).</summary>
    private async Task UpdateTemplateSymbol(CIMSymbolReference templateSymbol, LayerSymbologyContentProvider contentProvider, CIMClassBreaksRenderer renderer)
    {
      // Clears the template flag first, so a later picker apply goes to rows or legend classes
      // unless QuerySelectedSymbolXMLs sets it again.
      _templateSymbolUpdating = false;
      var payloadUtil = MappingModule.InternalCoreModule.CIMPayloadUtil;
      // The current payload is kept as the undo side. The engine applies the template to every
      // break, using the page's minimum and maximum sizes, and returns a new renderer.
      var (currentPayload, updated) = await QueuedTask.Run(() =>
      {
        var current = payloadUtil.Serialize(renderer);
        var payload = MappingModule.Current.RendererService.ApplyClassBreakSymbolTemplateAndSize(current, payloadUtil.Serialize(templateSymbol), MinimumSymbolSize, MaximumSymbolSize);
        return (current, payloadUtil.Deserialize<CIMClassBreaksRenderer>(payload));
      });
      // The page's template is updated before the write, so the background refresh below reads the
      // same template back.
      SymbolTemplateXML = templateSymbol.ToXml();
      await UpdateCIMAsync(updated, currentPayload, null, null, false, null, SymbolizerRes.ClassBreaksSymbolOperationMessage);
      // Reloads the rows in the background so they show the new symbols without the pane showing
      // as busy.
      await InitUIFromExistingRenderer(true);
    }

    /// <summary>The legend group and class of a row (group 1 is the excluded row when shown, else the default one).</summary>
    private (int group, int index) LegendIndexOf(ClassBreakContainer row) =>
      row.IsExcluded ? (1, 0) : row.IsDefaultBreak ? (ShowExclusion ? 2 : 1, 0) : (0, ClassBreaksCollection.IndexOf(row));

    /// <summary>
    /// The reverse of LegendIndexOf: a linear scan returning the row whose group and class match,
    /// or null when none does. For example, (1,0) finds the excluded row when it is shown.
    /// </summary>
    private ClassBreakContainer RowOfLegendClass(int group, int index) =>
      ClassBreaksCollection.FirstOrDefault(row => LegendIndexOf(row) == (group, index));

    /// <summary>The patch shapes of rows changed in the grid: the renderer takes them as an undoable edit.</summary>
    internal async Task SelectedPatchShapeChanged(List<ClassBreakContainer> rows, List<PatchShapeViewModel> oldPatchShapes, List<PatchShapeViewModel> updatedPatchShapes)
    {
      // Edits made before the rows are built are ignored.
      if (!ViewModelInitialized)
        return;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        var featureRendererInfo = GetFeatureRendererInfo("SelectedPatchShapeChanged");
        // Legend indexes are computed before any await, while the rows still sit at the positions
        // they had when the edit was made.
        var indexes = rows.Select(LegendIndexOf).ToList();
        var oldShapes = new List<Tuple<int, ICIMPayload>>();
        var newShapes = new List<Tuple<int, ICIMPayload>>();
        // The old and new shape lists are read by the same index as rows, so they must hold at
        // least rows.Count entries in row order.
        for (int i = 0; i < rows.Count; i++)
        {
          oldShapes.Add(await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(oldPatchShapes[i], featureRendererInfo));
          newShapes.Add(await GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(updatedPatchShapes[i], featureRendererInfo));
        }
        // The groups and classes are split into parallel arrays; entry i of each array describes
        // the same row.
        var groups = indexes.Select(x => x.group).ToArray();
        var classes = indexes.Select(x => x.index).ToArray();
        var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
        // When an undoable edit is possible it carries both the old and the new shapes. Otherwise
        // only the new shapes are written.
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

    #region Histogram

    /// <summary>The histogram shows the statistics' range and a stop at each break's upper bound.</summary>
    private void UpdateHistogramDataStatistics(IClassBreakResultInterop result)
    {
      // A null result leaves the histogram unchanged.
      if (result == null)
        return;
      _histogramViewShownAtleastOnce = true;
      var statistics = result.GetStatistics();
      // Without statistics the previous minimum and maximum stay in place, but the stops below are
      // still replaced.
      if (statistics != null)
      {
        Statistics = new ClassBreaksStatistics(statistics);
        HistogramProperties.Min = Statistics.Minimum;
        HistogramProperties.Max = Statistics.Maximum;
      }
      // One stop is made per break, at its upper bound. A result without breaks clears the stops.
      HistogramProperties.Stops = new ObservableCollection<HistogramStop>((result.GetBreaks() ?? new IClassBreakInterop[0]).Select(b => new HistogramStop(b.GetUpperBound())));
    }

    /// <summary>Each stop takes the color of the break it ends.</summary>
    private void UpdateHistogramColors(ColorManagementSettings colorSettings)
    {
      // A stop gets the fill of the break row whose upper bound equals its value. For example, a
      // stop at 40 takes the color of the row ending at 40. A stop with no matching row gets no
      // color, and the excluded and default rows are never matched.
      foreach (var stop in HistogramProperties.Stops)
        stop.Color = ClassBreaksCollection.FirstOrDefault(row => !row.IsExcluded && !row.IsDefaultBreak && row.UpperBound == stop.Value)?.FillColor;
    }

    /// <summary>Asks the engine for the statistics and bins of the page's field (with its normalization) and shows them.</summary>
    private async Task QueryHistogramAsync()
    {
      // The classification is read from the stored renderer, not from unsaved page entries, so the
      // histogram matches what is drawn.
      var renderer = await GetClassBreaksRenderer("QueryHistogramAsync");
      IClassBreakResultInterop result = null;
      INumberFormatInterop numberFormat = null;
      await QueuedTask.Run(() =>
      {
        // When an expression is present the field is sent empty, and when there is no expression
        // the field is used and the expression is sent empty.
        var expression = renderer.ValueExpressionInfo?.Expression;
        var args = new GenerateClassBreaksArgs
        {
          breakExpression = expression ?? string.Empty,
          breakField = string.IsNullOrEmpty(expression) ? renderer.Field : string.Empty,
          expressionTypeIsArcade = true,
          cimDataNormalizationMethod = Convert.ToInt32(renderer.NormalizationType),
          normalizationField = renderer.NormalizationField,
          definedIntervalSize = DefinedInternalSize,
          standardDeviationIntervalSize = StandardDeviationIntervalSize,
          layerURI = SelectedLayer.URI,
          mapURI = SelectedLayer.Map.URI,
          repositoryID = SelectedLayer.ProjectID,
          requestedNumberOfBreaksOrHistogramBins = HistogramProperties.NumberOfBins,
          sampleSize = SampleSize,
          activeMapViewScale = SymbolizerUtils.GetMapScale(),
          rendererTarget = CurrentRendererTarget,
          numberFormatXML = NumberFormat?.ToXml(),
          showClassGaps = ShowClassGaps
        };
        // The bin count comes from the histogram, so the engine returns histogram bins alongside
        // the breaks.
        result = MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, renderer.ShowClassGaps, true);
        // The number format is looked up with the same field choice as the query, so an expression
        // gets an empty field here as well.
        numberFormat = MappingModule.Current.RendererService.GetNumberFormatInterOpForHistogram(SelectedLayer.ProjectID, SelectedLayer.URI,
          string.IsNullOrEmpty(expression) ? renderer.Field : string.Empty, renderer.NormalizationType);
      });
      // The format is set before the stops, so the axis and the stops show values in the same
      // format.
      HistogramProperties.NumberFormat = numberFormat;
      UpdateHistogramDataStatistics(result);
      // Colors are applied after the stops are rebuilt; otherwise the new stops would stay
      // uncolored until the next row reload.
      UpdateHistogramColors(Utilities.GetColorManagementSettingsFromActiveView());
    }

    void IHistogramUpdate.BinsUpdated(ValueChangedEventArgs args)
    {
      // A change in bin count triggers a new query, but only once the page is filled.
      if (ViewModelInitialized)
        Util.NonAwaitCall(QueryHistogramAsync, "BinsUpdated");
    }

    /// <summary>The page classifies one field, so bivariate bins never apply.</summary>
    void IHistogramUpdate.BivariateBinsUpdated(ValueChangedEventArgs args, bool bivariateFieldOne) => throw new NotSupportedException();

    /// <summary>
    /// Before initialization there is nothing to query, so the method returns a completed task.
    /// </summary>
    Task IHistogramUpdate.Refresh() => ViewModelInitialized ? QueryHistogramAsync() : Task.CompletedTask;

    #endregion

    #region ISymbolQuery

    /// <summary>
    /// The symbols the picker edits: the legend class's one when the picker was opened on a legend class,
    /// else the selected rows' ones, else (nothing selected) the template symbol.
    /// </summary>
    public async Task<List<string>> QuerySelectedSymbolXMLs()
    {
      // The picker's target state is reset on every query, so nothing left over from an earlier
      // query is edited.
      var symbolsXml = new List<string>();
      _updatedBreaks.Clear();
      _templateSymbolUpdating = false;
      if (!ViewModelInitialized)
        return symbolsXml;
      // Order of precedence: a legend class the picker was opened on, then the selected rows, then
      // the template. When no template is set and nothing is selected, the list stays empty.
      if (_selectedLegendClass != null)
        symbolsXml.Add(await MappingModule.Internal.QueryLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
          _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, _symbolIndex, CurrentRendererTarget));
      else if (SelectedClassBreaksCollection.Count > 0)
      {
        // The rows are listed in grid order, not in selection order. The symbols returned and
        // _updatedBreaks therefore match entry for entry.
        _updatedBreaks.AddRange(ClassBreaksCollection.Where(SelectedClassBreaksCollection.Contains));
        // A row without a symbol reference contributes a null entry, which keeps the two lists
        // aligned.
        symbolsXml.AddRange(_updatedBreaks.Select(row => row.SymbolReference?.ToXml()));
      }
      else if (SymbolTemplateXML != null)
      {
        _templateSymbolUpdating = true;
        symbolsXml.Add(SymbolTemplateXML);
      }
      return symbolsXml;
    }

    /// <summary>
    /// A symbol given for a legend group and class of the renderer (or, for group -3, the background symbol)
    /// goes through the picker's apply path.
    /// </summary>
    public override async Task UpdateSymbolAsync(int groupIndex, int symbolIndex, CIMSymbolReference symbolRef)
    {
      // Initializing first makes sure legend groups and rows exist before the symbol is applied.
      if (!ViewModelInitialized)
        await InitializeAsync();
      // Group index -3 marks the background symbol of graduated symbols.
      _backgroundSymbolUpdating = groupIndex == -3;
      // A negative group clears the selected legend class. An index that is out of range also
      // yields null, through ElementAtOrDefault. For example, group 0 and symbol 2 select the
      // third class of the first group.
      ResetSelectedLegendClass(groupIndex < 0 ? null : SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget)
        .ElementAtOrDefault(groupIndex)?.LegendClasses.ElementAtOrDefault(symbolIndex));
      try
      {
        // The symbol goes through the same apply path as the picker, as a list of one serialized
        // reference.
        await ((ISymbolApply)this).ApplySymbols(new List<string> { await Util.SerializeCIMObjectAsync(symbolRef) });
      }
      finally
      {
        // Cleared in finally so that a failed apply does not leave later edits aimed at the
        // background symbol.
        _backgroundSymbolUpdating = false;
      }
    }

    #endregion

    #region ISymbologyUpdateColorCallback

    /// <summary>The color menu opens on the selected rows, showing their color when they share one.</summary>
    public void SetSelectedColor(object sender, RoutedEventArgs e)
    {
      // Targets are cleared first, so a menu without a palette leaves nothing for a color change
      // to act on.
      _colorTargets = null;
      if (!ViewModelInitialized || (sender as ContextMenu)?.HasItems != true || ((ContextMenu)sender).Items[0] is not ColorPalette colorPalette)
        return;
      // The targets are copied now, so later selection changes do not redirect the color chosen
      // from this menu.
      _colorTargets = SelectedClassBreaksCollection.ToList();
      // Colors are compared by their XML, and a row without a fill counts as null. For example,
      // two red rows give one distinct color, so the palette shows red; a red row and a blue row
      // give two, so the palette shows nothing.
      var colors = _colorTargets.Select(row => row.FillColor?.ToXml()).Distinct().ToList();
      colorPalette.SelectedColor = colors.Count == 1 ? _colorTargets[0].FillColor : null;
    }

    public void ResetSelectedColor(object sender, RoutedEventArgs e)
    {
      // Closing the menu drops the targets, so a late color event has no rows to act on.
      _colorTargets = null;
      if ((sender as ContextMenu)?.HasItems == true && ((ContextMenu)sender).Items[0] is ColorPalette colorPalette)
        colorPalette.SelectedColor = null;
    }

    /// <summary>The picked color colors the symbols of the rows the menu was opened on.</summary>
    public async void SelectedColorChanged(object sender, RoutedEventArgs e)
    {
      // Marking the event handled stops it from reaching other handlers.
      e.Handled = true;
      var color = (sender as ColorPalette)?.SelectedColor;
      // No color, or no targets because the menu was closed or nothing was selected, means no
      // edit.
      if (!ViewModelInitialized || color == null || _colorTargets == null || _colorTargets.Count == 0)
        return;
      // The menu closes before the slow renderer write begins.
      if ((sender as ColorPalette)?.Parent is ContextMenu contextMenu)
        contextMenu.IsOpen = false;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        var renderer = await GetClassBreaksRenderer("SelectedColorChanged");
        // The payload is captured before any symbol is recolored, because the renderer object is
        // changed in place below and this payload is the undo side.
        var currentPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));
        var oldSymbolsXml = new List<string>();
        var symbolsXml = new List<string>();
        var legendIndexes = new List<LegendIndexContainer>();
        foreach (var row in _colorTargets)
        {
          var (group, index) = LegendIndexOf(row);
          // A break row's index is its break index. Rows outside the breaks array, or whose
          // renderer symbol is missing, are skipped.
          var symbolRef = row.IsExcluded ? renderer.ExclusionSymbol : row.IsDefaultBreak ? renderer.DefaultSymbol
            : index >= 0 && index < renderer.Breaks.Length ? renderer.Breaks[index].Symbol : null;
          if (symbolRef?.Symbol == null)
            continue;
          oldSymbolsXml.Add(symbolRef.ToXml());
          // The old XML is taken before the color is set and the new XML after, so both
          // symbol-level lists describe the same symbol.
          symbolRef.Symbol.SetColor(color);
          symbolsXml.Add(symbolRef.ToXml());
          row.FillColor = color;
          row.SymbolReference = symbolRef;
          // The legend indexes let the drawing-order update find each recolored symbol.
          legendIndexes.Add(new LegendIndexContainer { LegendGroupIndex = group, LegendClassIndex = index, IsExclusionSymbol = row.IsExcluded, IsDefaultSymbol = row.IsDefaultBreak });
        }
        // Passing updateSld as true lets symbol-level drawing order follow the recolored symbol
        // layers.
        await UpdateCIMAsync(renderer, currentPayload, oldSymbolsXml, symbolsXml, true, legendIndexes, SymbolizerRes.ClassBreakSymbolColorOperationMessage);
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

    #region ISymbolPatchUpdatedCallback, IUnitHandler, ISymbolUnitChangeListener

    /// <summary>The engine drew patches anew: the rows of those legend classes show the legend's patches.</summary>
    void ISymbolPatchUpdatedCallback.OnUpdated(int[] legendGroupIndexes, int[] legendClassIndexes, string identifier)
    {
      // Groups are filtered to the current target, as in InitUIFromExistingRenderer, so the
      // engine's indexes line up with the rows.
      var groups = SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget).ToList();
      var colorSettings = Utilities.GetColorManagementSettingsFromActiveView();
      // The loop is bounded by both arrays. When the group array is null the loop does not run at
      // all.
      for (int i = 0; i < (legendGroupIndexes?.Length ?? 0) && i < legendClassIndexes.Length; i++)
      {
        int group = legendGroupIndexes[i], index = legendClassIndexes[i];
        var row = RowOfLegendClass(group, index);
        // Indexes without a row, or with no such legend class, are skipped.
        if (row != null && group < groups.Count && index < groups[group].LegendClasses.Count)
          row.SymbolImage = groups[group].LegendClasses[index].GetPatchForColorSettings(colorSettings);
      }
    }

    /// <summary>The histogram's axis shows its values in the new units.</summary>
    public void UnitChanged()
    {
      // Units only affect the histogram's axis, so the re-query runs only once the histogram has
      // been shown.
      if (ViewModelInitialized && _histogramViewShownAtleastOnce)
        Util.NonAwaitCall(QueryHistogramAsync, "UnitChanged");
    }

    /// <summary>Graduated symbols' sizes are shown in page units unless the layer sizes symbols in real-world units.</summary>
    public void Symbol2DUnitChanged()
    {
      // Only graduated symbols show sizes. A 2D unit change matters only when sizes are in page
      // units, while a 3D change (below) matters only when sizes are real-world.
      if (IsGraduatedSymbol && !GetFeatureRendererInfo("Symbol2DUnitChanged").UsesRealWorldSymbolSizes)
        NotifySymbolSizes();
    }

    public void Symbol3DUnitChanged()
    {
      if (IsGraduatedSymbol && GetFeatureRendererInfo("Symbol3DUnitChanged").UsesRealWorldSymbolSizes)
        NotifySymbolSizes();
    }

    private void NotifySymbolSizes()
    {
      // Raising both notifications makes the bindings re-read the sizes in the new units; the
      // stored values stay as they are.
      NotifyPropertyChanged(nameof(MinimumSymbolSize));
      NotifyPropertyChanged(nameof(MaximumSymbolSize));
    }

    #endregion

    #region IDataErrorInfo

    /// <summary>
    /// The whole object never reports an error; the indexer below reports errors per entry. For
    /// example, under defined interval with statistics from 0 to 100, an interval of 150 is
    /// rejected. A minimum break of 50 is rejected when the first break ends at 40.
    /// </summary>
    public string Error => null;

    /// <summary>The page's entries that a classification cannot take.</summary>
    public string this[string columnName] => columnName switch
    {
      nameof(SampleSize) when SampleSize <= 0 => SymbolizerRes.SampleSizeError,
      nameof(SelectedNumberOfClassBreaks) when SelectedNumberOfClassBreaks < 1 => SymbolizerRes.ClassBreaksInvalidNumber,
      nameof(DefinedInternalSize) when SelectedClassificationMethod?.Method == ClassificationMethod.DefinedInterval && DefinedInternalSize <= 0 => SymbolizerRes.ClassBreaksInvalidNumber,
      nameof(DefinedInternalSize) when SelectedClassificationMethod?.Method == ClassificationMethod.DefinedInterval && Statistics != null
        && DefinedInternalSize > Statistics.Maximum - Statistics.Minimum => SymbolizerRes.ClassBreaksLargerThanMaxDefinedInterval,
      nameof(MinimumBreak) when ClassBreaksCollection.FirstOrDefault(row => !row.IsExcluded && !row.IsDefaultBreak) is ClassBreakContainer first
        && MinimumBreak > first.UpperBound => SymbolizerRes.ClassBreaksMinBreakError,
      _ => null
    };

    #endregion
  }
}
