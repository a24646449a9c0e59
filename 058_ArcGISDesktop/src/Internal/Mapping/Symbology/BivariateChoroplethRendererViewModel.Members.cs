/*
 * Starts the bivariate colors page in one of two ways: InitializeAsync reads the layer's bivariate
 * renderer when it has one, or else asks the engine for a new one through
 * RegenerateBivariateBreaks. RegenerateBivariateBreaks packs the pickers' choices into a property
 * set on the queued thread and calls the renderer service. It writes the result through
 * UpdateCIMAsync, then reads the page again in the background. Symbol, color and class-symbol
 * changes go through UpdateClassSymbol or the template path, and both depend on
 * _selectedLegendClass. QuerySelectedSymbolXMLs sets _templateSymbolUpdating, which ApplySymbols
 * then reads, so the picker must query before it applies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The bivariate colors page's state that its other piece reads: the two attributes' pickers, expressions and
  /// normalization, reading the page from the renderer, regenerating the renderer through the engine as an
  /// undoable edit, and its answers to the symbol picker, color menu, sample size page and histograms.
  /// </summary>
  public partial class BivariateChoroplethRendererViewModel
  {
    /// <summary>
    /// Only numeric types are listed: both the attribute pickers and the normalization pickers show
    /// fields of these types only.
    /// </summary>
    private readonly List<esriFieldType> _allowedFieldTypes = new List<esriFieldType>
      { esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeBigInteger,
        esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeDouble };
    /// <summary>
    /// GetNormalizationMethod and NormalizationPicker compare against these same resource texts, so
    /// an entry's text decides the method it maps to.
    /// </summary>
    private readonly List<string> _additionalDisplayValuesForNormalization = new List<string> { SymbolizerRes.None, SymbolizerRes.log, SymbolizerRes.PercentageOfTotal };
    /// <summary>
    /// Kept readonly and returned by LegendLabelItemsCollection, so bindings always see the same
    /// collection instance.
    /// </summary>
    private readonly ObservableCollection<BivariateLegendLabelItemViewModel> _legendLabelItemsCollection = new ObservableCollection<BivariateLegendLabelItemViewModel>();
    /// <summary>The picker edits the template symbol (the page was not opened on a legend class).</summary>
    private bool _templateSymbolUpdating;

    /// <summary>
    /// The cast gives null when the renderer info is not a Layer; this path never removes
    /// clustering.
    /// </summary>
    public BivariateChoroplethRendererViewModel(IInternalFeatureRendererInfo layer, RendererTarget rendererTarget) : this(layer as Layer, rendererTarget, false)
    {
    }

    /// <summary>
    /// RemoveClustering is sent to the engine as one of RegenerateBivariateBreaks' options.
    /// </summary>
    public BivariateChoroplethRendererViewModel(Layer layer, RendererTarget rendererTarget, bool removeClustering) : base(layer, rendererTarget)
    {
      RemoveClustering = removeClustering;
    }

    /// <summary>The renderer the page makes for the layer replaces the layer's clustering.</summary>
    public bool RemoveClustering { get; }

    /// <summary>
    /// New picker properties are built each time the page reads the renderer; their
    /// SelectedFieldName is what RegenerateBivariateBreaks sends back to the engine.
    /// </summary>
    public FieldsPickerProperties Field1PickerProps { get; set; }
    public FieldsPickerProperties Field2PickerProps { get; set; }
    public FieldsPickerProperties NormalizationField1PickerProps { get; set; }
    public FieldsPickerProperties NormalizationField2PickerProps { get; set; }
    /// <summary>An attribute's expression (null when the attribute is a field).</summary>
    public CIMExpressionInfo Field1ValueExpressionInfo { get; set; }
    public CIMExpressionInfo Field2ValueExpressionInfo { get; set; }
    /// <summary>An expression attribute is not normalized.</summary>
    public bool DisableField1Normalization { get; set; }
    /// <summary>
    /// Both flags are set from whether the attribute has a value expression.
    /// </summary>
    public bool DisableField2Normalization { get; set; }
    /// <summary>
    /// Each attribute's picker hides the other attribute's label, so the two attributes can't be
    /// the same field.
    /// </summary>
    public string FieldOneLabel { get; set; }
    public string FieldTwoLabel { get; set; }
    public ObservableCollection<BivariateLegendLabelItemViewModel> LegendLabelItemsCollection => _legendLabelItemsCollection;
    /// <summary>
    /// Read from the renderer's authoring info and sent back unchanged in every regeneration.
    /// </summary>
    public int SampleSize { get; set; }
    /// <summary>
    /// Taken from the first attribute's classification method only.
    /// </summary>
    public ClassBreakClassificationMethod SelectedClassificationMethod { get; set; }

    /// <summary>How an attribute is normalized, as its normalization picker shows it.</summary>
    private DataNormalizationMethod GetNormalizationMethod(bool firstField)
    {
      // When the picker is missing, selected is null and the method is Nothing.
      var selected = (firstField ? NormalizationField1PickerProps : NormalizationField2PickerProps)?.SelectedFieldName;
      // For example, the log text gives Log and the percentage text gives PercentOfTotal. Null,
      // empty or the None text gives Nothing, and any other text is taken as a field name, giving
      // Field.
      return selected == SymbolizerRes.log ? DataNormalizationMethod.Log
        : selected == SymbolizerRes.PercentageOfTotal ? DataNormalizationMethod.PercentOfTotal
        : string.IsNullOrEmpty(selected) || selected == SymbolizerRes.None ? DataNormalizationMethod.Nothing : DataNormalizationMethod.Field;
    }

    /// <summary>Initializes the page: from the layer's bivariate renderer, or one the engine sets up for the layer.</summary>
    public override async Task InitializeAsync(string identifier = null)
    {
      // Runs only once; after that, Refresh reads the renderer again.
      if (ViewModelInitialized)
        return;
      // Without a bivariate renderer, the engine builds one with no ramp. Both attributes are
      // marked as changed and every keep flag is false.
      if (GetFeatureRendererInfo("InitializeAsync").GetRendererType(CurrentRendererTarget) == FeatureRendererType.BivariateChoroplethRenderer)
        await InitUIFromExistingRenderer(false);
      else
        await RegenerateBivariateBreaks(null, false, false, false, false, true, true, false, SymbolizerRes.BivariateChoroplethField1Updated, identifier, false);
    }

    /// <summary>
    /// Reads the renderer again without checking ViewModelInitialized.
    /// </summary>
    public override Task Refresh(bool background = false) => InitUIFromExistingRenderer(background);

    private async Task<CIMUniqueValueRenderer> GetBivariateRenderer(string caller)
    {
      // The as cast gives null for any other renderer type, so the check below throws for it.
      var renderer = await GetFeatureRendererInfo(caller).GetRendererAsync(CurrentRendererTarget) as CIMUniqueValueRenderer;
      // At least two field infos are required, because callers index FieldInfos[0] and [1]
      // directly. InitUIFromExistingRenderer and RegenerateBivariateBreaks catch and log the
      // exception.
      if (renderer?.AuthoringInfo is not CIMBivariateRendererAuthoringInfo info || info.FieldInfos == null || info.FieldInfos.Length < 2)
        throw new Exception($"{caller} : Bivariate symbolizer is null");
      return renderer;
    }

    /// <summary>Fills the page from the renderer's two attributes, its classification and its legend labels.</summary>
    private async Task InitUIFromExistingRenderer(bool background)
    {
      // Stays false unless the catch block runs; the finally block reports its final value.
      bool errorMessage = false;
      try
      {
        // A foreground read sets the layer's content provider flags here and clears them in the
        // finally block. A background read skips both, so that a read nested in a regeneration
        // leaves the outer call's flags as they are.
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, errorMessage, null, true, null);
        var renderer = await GetBivariateRenderer("InitUIFromExistingRenderer");
        var info = (CIMBivariateRendererAuthoringInfo)renderer.AuthoringInfo;
        // Both indexes exist because GetBivariateRenderer checked the length.
        CIMBivariateFieldInfo one = info.FieldInfos[0], two = info.FieldInfos[1];
        SampleSize = info.SampleSize;
        SelectedClassificationMethod = new ClassBreakClassificationMethod(one.ClassificationMethod);
        Field1ValueExpressionInfo = one.ValueExpressionInfo;
        Field2ValueExpressionInfo = two.ValueExpressionInfo;
        // The labels are computed before the pickers because each attribute picker takes the other
        // attribute's label as a name to hide.
        FieldOneLabel = AttributeName(one);
        FieldTwoLabel = AttributeName(two);
        DisableField1Normalization = one.ValueExpressionInfo != null;
        DisableField2Normalization = two.ValueExpressionInfo != null;
        Field1PickerProps = AttributePicker(one, FieldTwoLabel);
        Field2PickerProps = AttributePicker(two, FieldOneLabel);
        // Each normalization picker hides its own attribute's field, so an attribute can't be
        // normalized by itself.
        NormalizationField1PickerProps = NormalizationPicker(one, FieldOneLabel);
        NormalizationField2PickerProps = NormalizationPicker(two, FieldTwoLabel);
        SetLegendLabels(renderer);
        // Set last: an exception before this point leaves the page uninitialized, so
        // InitializeAsync will try again.
        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        // The exception is logged and swallowed; only the errorMessage flag reports it.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        // A foreground read clears the flags and passes the error along; a background read only
        // reports an error when there was one.
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
        else if (errorMessage)
          SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, null);
      }
    }

    /// <summary>The attribute as the page names it: its expression's title, or its field.</summary>
    private static string AttributeName(CIMBivariateFieldInfo info) => info.ValueExpressionInfo == null ? info.Field
      : string.IsNullOrEmpty(info.ValueExpressionInfo.Title) ? SymbolizerRes.SymbolizerAdvancedExpression : info.ValueExpressionInfo.Title;

    /// <summary>An attribute's picker hides the other attribute's field and its own normalization field.</summary>
    private FieldsPickerProperties AttributePicker(CIMBivariateFieldInfo info, string otherField)
    {
      var name = AttributeName(info);
      var ignore = new List<string> { otherField };
      // A field used to normalize this attribute is hidden as well, so it can't also be chosen as
      // the attribute.
      if (info.NormalizationType == DataNormalizationMethod.Field)
        ignore.Add(info.NormalizationField);
      // For an expression, AdditionalValues adds its name, so the picker can show it as selected
      // even though it is not a field.
      return new FieldsPickerProperties(SelectedLayer)
      {
        TargetToQueryFields = CurrentRendererTarget, AutomationTooltip = SymbolizerRes.SelectedClassificationField,
        UseFieldAliases = true, FieldTypesToDisplay = _allowedFieldTypes, SelectedFieldName = name, FieldNamesToIgnore = ignore,
        AdditionalValues = info.ValueExpressionInfo == null ? null : new List<string> { name }
      };
    }

    /// <summary>
    /// Does the reverse of GetNormalizationMethod. An expression attribute always shows None,
    /// matching DisableField normalization.
    /// </summary>
    private FieldsPickerProperties NormalizationPicker(CIMBivariateFieldInfo info, string field) => new FieldsPickerProperties(SelectedLayer)
    {
      AutomationTooltip = SymbolizerRes.SelectedNormalizationField, AdditionalValues = _additionalDisplayValuesForNormalization,
      UseFieldAliases = true, FieldNamesToIgnore = new List<string> { field }, FieldTypesToDisplay = _allowedFieldTypes,
      SelectedFieldName = info.ValueExpressionInfo != null ? SymbolizerRes.None : info.NormalizationType switch
      {
        DataNormalizationMethod.Field => info.NormalizationField,
        DataNormalizationMethod.Log => SymbolizerRes.log,
        DataNormalizationMethod.PercentOfTotal => SymbolizerRes.PercentageOfTotal,
        _ => SymbolizerRes.None
      }
    };

    /// <summary>
    /// The engine sets the renderer up anew from the page's attributes, normalization, classification and sample
    /// size (the flags tell it what changed); the result is written as an undoable edit and the page read again.
    /// </summary>
    private async Task RegenerateBivariateBreaks(CIMColorRamp colorRamp, bool background, bool keepClassification, bool keepField1Breaks,
      bool keepField2Breaks, bool field1Changed, bool field2Changed, bool sampleSizeChanged, string operationName, string identifier, bool histogramsChanged)
    {
      bool errorMessage = false;
      try
      {
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        // Builds the options and calls the engine on the queued thread. current is the renderer
        // before the change (the undo side) and updated is the new one.
        var (current, updated) = await QueuedTask.Run(() =>
        {
          var options = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
          // Null values are skipped, so the engine receives only the keys that are set; the
          // boolean flags and SampleSize are always sent.
          void Add(string key, object value)
          {
            if (value != null)
              options.AddKeyValue(key, value);
          }
          // The keys are the members' names, so renaming any of these members changes the key that
          // the engine receives.
          Add(nameof(colorRamp), colorRamp?.ToXml());
          // An attribute's field name is sent only when it has no expression; otherwise its
          // expression's XML goes instead.
          Add(nameof(Field1PickerProps), Field1ValueExpressionInfo == null ? Field1PickerProps?.SelectedFieldName : null);
          Add(nameof(Field2PickerProps), Field2ValueExpressionInfo == null ? Field2PickerProps?.SelectedFieldName : null);
          Add(nameof(Field1ValueExpressionInfo), Field1ValueExpressionInfo?.ToXml());
          Add(nameof(Field2ValueExpressionInfo), Field2ValueExpressionInfo?.ToXml());
          // On the first setup the pickers are still null, so no normalization keys are sent.
          if (Field1PickerProps != null)
          {
            Add(nameof(NormalizationField1PickerProps), NormalizationField1PickerProps?.SelectedFieldName);
            Add(nameof(NormalizationField2PickerProps), NormalizationField2PickerProps?.SelectedFieldName);
            Add("NormalizationMethod1", (int)GetNormalizationMethod(true));
            Add("NormalizationMethod2", (int)GetNormalizationMethod(false));
          }
          // The cast to int? leaves the key out when there is no classification method.
          Add(nameof(SelectedClassificationMethod), (int?)SelectedClassificationMethod?.Method);
          Add(nameof(SampleSize), SampleSize);
          Add(nameof(RemoveClustering), RemoveClustering);
          Add(nameof(keepClassification), keepClassification);
          Add(nameof(keepField1Breaks), keepField1Breaks);
          Add(nameof(keepField2Breaks), keepField2Breaks);
          Add(nameof(field1Changed), field1Changed);
          Add(nameof(field2Changed), field2Changed);
          Add(nameof(sampleSizeChanged), sampleSizeChanged);
          Add(nameof(histogramsChanged), histogramsChanged);
          var result = MappingModule.Current.RendererService.SetupBivariateChoroplethRenderer(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            options, SymbolizerUtils.GetMapScale(), CurrentRendererTarget, Utilities.CreateColorSettingsArgsFromActiveView(false));
          return (result?.GetCurrentRendererPayload(), result?.GetUpdatedRendererPayload());
        });
        // A failed setup throws here, so nothing is written and the catch block logs it.
        if (updated == null)
          throw new Exception("BivariateChoroplethRendererViewModel: RegenerateBivariateBreaks - SetupBivariateChoroplethRenderer failed");
        // The read afterwards runs in the background because this call already holds the content
        // provider flags.
        await UpdateCIMAsync(current, updated, operationName, identifier);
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
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    /// <summary>Writes the renderer as an undoable edit (the undo side is currentPayload).</summary>
    private async Task UpdateCIMAsync(ICIMPayload currentPayload, ICIMPayload newPayload, string operationName, string identifier = null)
    {
      // Without a caller's identifier, the page's own identifier is used.
      identifier ??= GetIdentifier();
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      // An undoable operation is used only with a content provider, outside test mode, and with a
      // before payload. Otherwise the renderer is written directly and can't be undone.
      if (provider != null && !FrameworkApplication.TestMode && currentPayload != null)
      {
        // Both items carry the same identifier and renderer type; undo reapplies oldItem's
        // payload.
        var oldItem = new FeatureRendererUpdateItem(identifier) { SymbolizerPayload = currentPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.BivariateChoroplethRenderer };
        var newItem = new FeatureRendererUpdateItem(identifier) { SymbolizerPayload = newPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.BivariateChoroplethRenderer };
        await provider.DoOperation(new SymbolizerUpdateOperation(SelectedLayer, oldItem, newItem, operationName, CurrentRendererTarget));
      }
      else
        await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, newPayload, identifier, CurrentRendererTarget);
    }

    /// <summary>The renderer's class the page was opened on (its legend group and class), or null.</summary>
    private static CIMUniqueValueClass SelectedClass(CIMUniqueValueRenderer renderer, LegendClass legendClass) =>
      legendClass == null ? null : renderer.Groups?.ElementAtOrDefault(legendClass.GroupIndex)?.Classes?.ElementAtOrDefault(legendClass.ClassIndex);

    /// <summary>The renderer with one class's symbol changed, written as an undoable edit.</summary>
    private async Task UpdateClassSymbol(Action<CIMUniqueValueClass> change, string operationName)
    {
      var renderer = await GetBivariateRenderer("UpdateClassSymbol");
      // Serialized before change runs, because change edits the renderer object in place and this
      // payload is the undo side.
      var current = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));
      var uvClass = SelectedClass(renderer, _selectedLegendClass);
      // With no legend class or no symbol, nothing is changed or written.
      if (uvClass?.Symbol == null)
        return;
      change(uvClass);
      var updated = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));
      await UpdateCIMAsync(current, updated, operationName);
    }

    #region ISymbolQuery, ISymbolApply

    /// <summary>The symbol the picker edits: the legend class's one when the page was opened on one, else the template symbol.</summary>
    public async Task<List<string>> QuerySelectedSymbolXMLs()
    {
      var symbolsXml = new List<string>();
      // Reset on every query, so a later apply follows only what this query found.
      _templateSymbolUpdating = false;
      if (!ViewModelInitialized)
        return symbolsXml;
      // When opened on a legend class, the engine returns the symbol at that group, class and
      // symbol index.
      if (_selectedLegendClass != null)
        symbolsXml.Add(await MappingModule.Internal.QueryLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
          _selectedLegendClass.GroupIndex, _selectedLegendClass.ClassIndex, _symbolIndex, CurrentRendererTarget));
      else
      {
        var template = ((CIMBivariateRendererAuthoringInfo)(await GetBivariateRenderer("QuerySelectedSymbolXMLs")).AuthoringInfo).TemplateSymbol;
        // True only when the renderer has a template symbol; ApplySymbols reads it to choose the
        // template path.
        _templateSymbolUpdating = template != null;
        if (template != null)
          symbolsXml.Add(template.ToXml());
      }
      return symbolsXml;
    }

    /// <summary>The picked symbol goes to the legend class the picker was opened on, or the engine makes it the template of every class.</summary>
    async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
    {
      // Only the first symbol is used.
      if (symbolsXml == null || symbolsXml.Count < 1 || !ViewModelInitialized)
        return;
      var symbolRef = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);
      if (symbolRef == null)
        return;
      // The class path writes nothing when the page was not opened on a legend class.
      if (!_templateSymbolUpdating)
      {
        await UpdateClassSymbol(uvClass => uvClass.Symbol = symbolRef, SymbolizerRes.UVSymbolsUpdatedOperationMessage);
        return;
      }
      // Cleared before the awaits, so a second apply without a new query takes the class path.
      _templateSymbolUpdating = false;
      var renderer = await GetBivariateRenderer("ApplySymbols");
      // The before payload and the engine's template update are taken in one queued task, so the
      // undo side is the renderer as it was just before the update.
      var (current, updated) = await QueuedTask.Run(() => (MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer),
        MappingModule.Current.RendererService.UpdateBivariateChoroplethSymbolTemplate(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
          symbolRef.ToXml(), GetIdentifier(), CurrentRendererTarget)));
      if (updated != null)
        await UpdateCIMAsync(current, updated, SymbolizerRes.BivariateChoroplethTemplateSymbolUpdated);
      // Reads the page again even when the engine returned no update.
      await InitUIFromExistingRenderer(true);
    }

    #endregion

    #region ISymbologyUpdateColorCallback

    /// <summary>The color menu shows the color of the legend class the page was opened on.</summary>
    public async void SetSelectedColor(object sender, RoutedEventArgs e)
    {
      // Only a context menu whose first item is a ColorPalette is handled.
      if (!ViewModelInitialized || (sender as ContextMenu)?.HasItems != true || ((ContextMenu)sender).Items[0] is not ColorPalette colorPalette)
        return;
      // Shows null when the page was not opened on a legend class.
      colorPalette.SelectedColor = SelectedClass(await GetBivariateRenderer("SetSelectedColor"), _selectedLegendClass)?.Symbol?.Symbol?.GetColor();
    }

    public void ResetSelectedColor(object sender, RoutedEventArgs e)
    {
      if ((sender as ContextMenu)?.HasItems == true && ((ContextMenu)sender).Items[0] is ColorPalette colorPalette)
        colorPalette.SelectedColor = null;
    }

    /// <summary>The picked color colors that legend class's symbol.</summary>
    public async void SelectedColorChanged(object sender, RoutedEventArgs e)
    {
      // Marked handled first, so the event stops here even when the method returns early.
      e.Handled = true;
      var color = (sender as ColorPalette)?.SelectedColor;
      if (!ViewModelInitialized || color == null)
        return;
      // The menu closes before the renderer update, which may take a while.
      if ((sender as ColorPalette)?.Parent is ContextMenu contextMenu)
        contextMenu.IsOpen = false;
      // The color goes onto the symbol inside the class's symbol reference; the change is
      // undoable.
      await UpdateClassSymbol(uvClass => uvClass.Symbol.Symbol.SetColor(color), SymbolizerRes.UVSymbolColorOperationMessage);
    }

    #endregion

    #region IQuerySampleSize, IHistogramUpdate

    /// <summary>
    /// The sample size as last read from the renderer or set on the page.
    /// </summary>
    int IQuerySampleSize.QuerySampleSize() => SampleSize;

    /// <summary>The page's histograms are one for each attribute, so single-field bins never apply.</summary>
    void IHistogramUpdate.BinsUpdated(ValueChangedEventArgs args) => throw new NotSupportedException();

    /// <summary>An attribute's histogram changed the renderer's bins: the page reads the renderer again.</summary>
    void IHistogramUpdate.BivariateBinsUpdated(ValueChangedEventArgs args, bool bivariateFieldOne)
    {
      // Started without waiting, because this handler returns void.
      if (ViewModelInitialized)
        Util.NonAwaitCall(() => InitUIFromExistingRenderer(true), "BivariateBinsUpdated");
    }

    /// <summary>
    /// Before initialization there is nothing to read, so a completed task is returned.
    /// </summary>
    Task IHistogramUpdate.Refresh() => ViewModelInitialized ? InitUIFromExistingRenderer(true) : Task.CompletedTask;

    #endregion
  }

  /// <summary>A label of the bivariate legend's grid corner (its key), in the order the legend shows the corners.</summary>
  public class BivariateLegendLabelItemViewModel : PropertyChangedBase
  {
    public BivariateLegendLabelItemViewModel(string key, string label, BivariateChoroplethRendererViewModel owner, int sortPosition)
    {
      Key = key;
      Label = label;
      // SortPosition sets where the label stands in the legend's order of corners.
      SortPosition = sortPosition;
    }

    public string Key { get; }
    public string Label { get; set; }
    public int SortPosition { get; }
    /// <summary>
    /// Both keep their defaults until Init is called.
    /// </summary>
    public BivariateGridLegendLabelStrategy LabelStrategy { get; private set; }
    public BivariateGridLegendOrientationType Orientation { get; private set; }

    /// <summary>Takes the renderer's grid label option and orientation the label is shown with.</summary>
    public void Init(BivariateGridLegendLabelStrategy labelStrategy, BivariateGridLegendOrientationType orientation)
    {
      LabelStrategy = labelStrategy;
      Orientation = orientation;
    }
  }
}
