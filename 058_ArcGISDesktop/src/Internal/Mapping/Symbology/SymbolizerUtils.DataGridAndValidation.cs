/*
 * Supports the symbology pane with several groups of helpers. Some read a layer's
 * symbol-level-drawing identifier and view type, some merge edits between chart markers, and some
 * check renderers for bivariate choropleth ramps, invalid fields, sampling and legend duplication.
 * Others move focus and selection in WPF data grids and count legend classes per unique-value
 * group. LayerContentIdentifier keys a layer's pane content by a string built from project ID, map
 * URI and layer URI, and the identifier lookup uses it to find the content provider. The async
 * checks run their service queries on QueuedTask and await the result. The validation rules parse
 * text box input as double or uint and check it against a range, a paired range value held in a
 * bindable wrapper, or an allowed literal string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.DataGridView;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Media;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolizerUtils
  {
    public static (string id, SldViewType viewType) GetSLDIdentifierAndViewType(FeatureLayer featureLayer) => GetSLDIdentifierAndViewTypeInternal(featureLayer);

    /// <summary>
    /// Content is found through a LayerContentIdentifier for the layer; when the pane, the content
    /// or a symbology provider is missing, the result stays ("", Basic).
    /// </summary>
    private static (string id, SldViewType viewType) GetSLDIdentifierAndViewTypeInternal(Layer layer)
    {
      string id = "";
      // The as cast yields null both when nothing is found and when the content is another
      // provider type, and either case falls through to the default result.
      LayerSymbologyContentProvider contentProvider = FindSymbologyDockPane()?.GetLayerContent(new LayerContentIdentifier(layer)) as LayerSymbologyContentProvider;

      SldViewType viewType = SldViewType.Basic;
      if (contentProvider != null)
      {
        var symbolLevelDrawingPageViewModel = contentProvider.GetSymbolLevelDrawingPageViewModel();
        id = symbolLevelDrawingPageViewModel.GetIdentifier();
        viewType = ((SymbolLevelDrawingViewModel)symbolLevelDrawingPageViewModel).SelectedSldViewType;
      }
      return (id, viewType);
    }

    // Collect the differences between the templates used for chart renderer markers and the selected marker and apply those
    // differences to preserve user change to marker. Returns whether differences were found
    public static bool ResolveChartMarkerDifferences(CIMChartMarker old_marker, CIMChartMarker new_marker, ChartRendererAppearanceType appearance)
    {
      // The flag turns true whenever a property is copied, including the size, width and spacing
      // checks below, which copy any positive new value without comparing it to the old one.
      bool differencesFound = false;

      if (new_marker is CIMPieChartMarker new_pieMarker)
      {
        var old_pieMarker = old_marker as CIMPieChartMarker;
        // For pie markers the size is carried over only when the appearance is the enum's default
        // value; with any other appearance the old marker keeps its size.
        if (new_marker.Size > 0 && appearance == default(ChartRendererAppearanceType))
        {
          differencesFound = true;
          old_marker.Size = new_marker.Size;
        }

        // Rotation is copied only together with a change of direction, so a rotation edit with the
        // same Clockwise value is not carried over.
        if (new_pieMarker.Clockwise != old_pieMarker.Clockwise)
        {
          differencesFound = true;
          old_pieMarker.Clockwise = new_pieMarker.Clockwise;
          old_marker.Rotation = new_marker.Rotation;
        }
        if (new_marker.Display3D != old_marker.Display3D)
        {
          differencesFound = true;
          old_marker.Display3D = new_marker.Display3D;
        }
        if (new_pieMarker.ShowOutline != old_pieMarker.ShowOutline)
        {
          differencesFound = true;
          old_pieMarker.ShowOutline = new_pieMarker.ShowOutline;
          // Turning the outline on keeps an existing outline symbol and takes the new marker's
          // symbol only when the old one is null; turning it off leaves the symbol in place.
          if (old_pieMarker.ShowOutline && old_pieMarker.OutlineSymbol == null)
            old_pieMarker.OutlineSymbol = new_pieMarker.OutlineSymbol;
        }
      }
      else if (new_marker is CIMBarChartMarker new_barMarker)
      {
        var old_barMarker = old_marker as CIMBarChartMarker;
        // Zero or negative means no value here. A new Width of 6 replaces an old Width of 6 and
        // still reports a difference.
        if (new_barMarker.Width > 0)
        {
          differencesFound = true;
          old_barMarker.Width = new_barMarker.Width;
        }
        if (new_marker.Size > 0)
        {
          differencesFound = true;
          old_marker.Size = new_marker.Size;
        }
        if (new_barMarker.Spacing > 0)
        {
          differencesFound = true;
          old_barMarker.Spacing = new_barMarker.Spacing;
        }
        if (new_marker.Display3D != old_marker.Display3D)
        {
          differencesFound = true;
          old_marker.Display3D = new_marker.Display3D;
        }
        if (new_barMarker.VerticalBars != old_barMarker.VerticalBars)
        {
          differencesFound = true;
          old_barMarker.VerticalBars = new_barMarker.VerticalBars;
        }
        if (new_barMarker.ShowAxes != old_barMarker.ShowAxes)
        {
          differencesFound = true;
          old_barMarker.ShowAxes = new_barMarker.ShowAxes;
          // As with the pie outline, the axes symbol is filled in only when axes are being enabled
          // and none is set.
          if (old_barMarker.ShowAxes && old_barMarker.AxesSymbol == null)
            old_barMarker.AxesSymbol = new_barMarker.AxesSymbol;
        }
      }
      else if (new_marker is CIMStackedBarChartMarker new_StackedBarChartMarker)
      {
        var old_StackedBarChartMarker = old_marker as CIMStackedBarChartMarker;
        if (new_StackedBarChartMarker.Width > 0)
        {
          differencesFound = true;
          old_StackedBarChartMarker.Width = new_StackedBarChartMarker.Width;
        }
        // Stacked bars take the new size only for the StackedFixedLength appearance, while width
        // is copied whenever it is positive.
        if (new_marker.Size > 0 && appearance == ChartRendererAppearanceType.StackedFixedLength)
        {
          differencesFound = true;
          old_marker.Size = new_marker.Size;
        }
        if (new_marker.Display3D != old_marker.Display3D)
        {
          differencesFound = true;
          old_marker.Display3D = new_marker.Display3D;
        }
        if (new_StackedBarChartMarker.VerticalBar != old_StackedBarChartMarker.VerticalBar)
        {
          differencesFound = true;
          old_StackedBarChartMarker.VerticalBar = new_StackedBarChartMarker.VerticalBar;
        }
        if (new_StackedBarChartMarker.ShowOutline != old_StackedBarChartMarker.ShowOutline)
        {
          differencesFound = true;
          old_StackedBarChartMarker.ShowOutline = new_StackedBarChartMarker.ShowOutline;
          if (old_StackedBarChartMarker.ShowOutline && old_StackedBarChartMarker.OutlineSymbol == null)
            old_StackedBarChartMarker.OutlineSymbol = new_StackedBarChartMarker.OutlineSymbol;

        }
      }
      return differencesFound;
    }

    // Bivariate renderer can be converted to a unique value renderer by user, but needs extra checks
    // to see if backed by ColorRamp that has Arrangement of Choropleth
    // Just one of the necessary but not sufficient conditions to create Bivariate renderer
    public static bool IsBivariateChoroplethRendererWithValidColorRamp(CIMUniqueValueRenderer uvRenderer)
    {
      // A null renderer is simply not bivariate, so false rather than an exception.
      if (uvRenderer == null)
        return false;

      FeatureRendererType rendererType = GetRendererType(uvRenderer);

      if (rendererType != FeatureRendererType.BivariateChoroplethRenderer)
        return false;

      // make sure the color ramp's arrangement is CHOROPLETH unlike categorical etc. which Bivariate Renderer Can also have
      if (uvRenderer.ColorRamp is CIMFixedColorRamp cimFixedColorRamp && cimFixedColorRamp.Arrangement == FixedColorRampArrangementType.Choropleth)
        return true;

      return false;
    }

    internal static void ClearDataGridSelectionAndSetFocus(object sender)
    {
      // In test mode the grid is left untouched; the other focus helpers below open with the same
      // guard.
      if (FrameworkApplication.TestMode)
      {
        return;
      }

      // Any sender that is not a DataGrid, including null, makes the call a no-op.
      if (!(sender is DataGrid dataGrid))
        return;

      dataGrid.UnselectAll();
      dataGrid.Focus();
    }

    internal static void SelectAllInDataGridAndSetFocus(object sender)
    {
      if (FrameworkApplication.TestMode)
      {
        return;
      }

      if (!(sender is DataGrid dataGrid))
        return;

      dataGrid.SelectAll();
      dataGrid.SelectAll();

      dataGrid.Focus();
    }

    // T is a control type (no UIElement constraint: a constraint on a WPF type makes loading this class need WPF).
    private static bool FocusOnCellFirstDescendant<T>(DataGridCell cell)
    {
      // False covers a null cell, no descendant of type T, one that is not a UIElement, or one
      // that refuses focus; callers use false to try the next control type.
      if (cell == null)
        return false;

      return cell.GetFirstDescendant(typeof(T)) is UIElement descendant && descendant is T && descendant.Focus();
    }

    /// <summary>
    /// With the default -1 for either index, no cell is looked up and the grid itself gets focus.
    /// With both indices set, the cell is scrolled into view and focused, and if it refuses focus a
    /// control inside it is tried before falling back to the grid.
    /// </summary>
    internal static void SymbolizerDataGridSetFocus(object sender, int rowIndex = -1, int columnIndex = -1, bool upperBoundEditMode = false)
    {
      if (FrameworkApplication.TestMode)
      {
        return;
      }

      if (!(sender is DataGrid dataGrid))
        return;

      if (rowIndex >= 0 && columnIndex >= 0)
      {
        var cell = Helper.GetCell(dataGrid, rowIndex, columnIndex);
        if (cell != null)
        {
          dataGrid.ScrollIntoView(cell);
          if (cell.Focus())
          {
            // Switch To Edit mode if /i.e. when coming from upper bound column's delete button/
            if(upperBoundEditMode && cell.GetFirstDescendant(typeof(TextBlock)) is TextBlock)
              DataGridCellUtil.SwitchDataGridCellToEditMode(cell);

            return;
          }
          else if (upperBoundEditMode && columnIndex == 0)
          {
            // try focus combobox visible else button
            if (FocusOnCellFirstDescendant<ComboBox>(cell))
              return;

            // ComboBox is tried before Button; if neither takes focus, control drops to focusing
            // the grid.
            if (FocusOnCellFirstDescendant<Button>(cell))
              return;
          }
          else
          {
            // Outside upper-bound mode on the first column, the first focusable descendant of any
            // type is tried.
            var firstFocusable = cell.GetFirstFocusableDescendant();
            if (firstFocusable != null && firstFocusable.Focus())
              return;
          }
        }
      }
      // focus the grid itself
      dataGrid.Focus();
    }

    /// <summary>
    /// Returns true when the layer's renderer for the target uses fields missing from the current
    /// schema; the service call runs on QueuedTask.
    /// </summary>
    internal static async Task<bool> CheckForInvalidSymbologyFields(Layer layer, RendererTarget rendererTarget)
    {
      bool invalidFields = false;
      // Check last used renderer for use of invalid fields as exception can be thrown on field setting when
      // there is a schema mismatch
      try
      {
        invalidFields = await QueuedTask.Run(() =>
        {
          return MappingModule.Current.MapAuthoringService.DoesFeatureRendererUseInvalidFields(layer.ProjectID, layer.URI, true, false, false, rendererTarget);
        });
      }
      catch (Exception exc)
      {
        // A failed check is logged and counts as no invalid fields, so false is returned and the
        // flags below get an empty message.
        Utilities.LogError($"Feature Renderer Field Schema changed, CheckForInvalidSymbologyFields. Ex: {exc}", false);
      }

      var message = invalidFields? SymbolizerRes.PrimarySymbologyInvalidField : string.Empty;

      // Flags are set on every path: a localized message passes true, and an empty message passes
      // false.
      SymbolizerUtils.SetLayerSymbologyContentProviderFlags(layer, false, false,
            !string.IsNullOrEmpty(message), message, false, null);

      return invalidFields;
    }

    /// <summary>
    /// Reports whether class-break statistics for the layer came from a sample rather than all
    /// features. Only single-symbol and unique-value view models qualify, and a result passed in by
    /// the caller skips the query.
    /// </summary>
    internal static async Task<bool> IsMaxSampleSizeReached(FeatureLayer selectedLayer, int sampleSize, RendererTarget rendererTarget, IClassBreakResultInterop resultInterop = null)
    {
      if (selectedLayer == null) 
        return false;

      var contentProvider = GetLayerSymbologyContentProvider(selectedLayer);
      if (contentProvider == null) 
        return false;

      // is unique value or single value?
      var rendererViewModel = contentProvider.GetFeatureRendererViewModel();
      // Any other view model, including null, returns false without querying.
      if (!(rendererViewModel is SimpleSymbolizerViewModel) &&
           !(rendererViewModel is UniqueValueSymbolizerViewModel))
          return false;

      if (resultInterop == null)
      {
        // Get the statistics
        await QueuedTask.Run(() =>
        {
          // When the table, definition or object ID field is missing, no query runs, resultInterop
          // stays null and the method returns false.
          var objectIdField = selectedLayer.GetTable()?.GetDefinition()?.GetObjectIDField();
          if (objectIdField == null)
            return;

          // The object ID field is the break field, with 10 bins, no normalization and the
          // caller's sample size; afterwards only the sampling flag of the result is read.
          var args = new GenerateClassBreaksArgs
          {
            breakExpression = string.Empty,
            breakField = objectIdField,
            expressionTypeIsArcade = true,
            cimDataNormalizationMethod = Convert.ToInt32(DataNormalizationMethod.Nothing),
            definedIntervalSize = 0,
            standardDeviationIntervalSize = 1,
            layerURI = selectedLayer.URI,
            mapURI = selectedLayer.Map.URI,
            repositoryID = selectedLayer.ProjectID,
            requestedNumberOfBreaksOrHistogramBins = 10,
            sampleSize = sampleSize,
            activeMapViewScale = GetMapScale(),
            rendererTarget = rendererTarget,
            normalizationField = string.Empty,
            isTrueProportional = false,
            numberFormatXML = null
          };

          resultInterop = MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, false, true);
          // A null result throws inside the queued task, and the exception reaches the caller
          // through the await instead of turning into false.
          if (resultInterop == null)
            throw new Exception($"{"SampleSizeChanged"}: QueryDataStatisticsAndClassBreaksForHistogram returned null");
        });

        if (resultInterop == null)
          return false;
      }

      return resultInterop.GetStatistics().GetIsSampled();
    }

    /// <summary>
    /// Identifies if the specified simple renderer belongs to the ColorCoded template. i.e one of the five OOTB simple renderers.
    /// </summary>
    /// <param name="layer">The chosen layer</param>
    /// <returns>True if the specified simple renderer is one of the five OOTB simple renderers in ColorCoded template.</returns>
    internal static bool IsColorCodedLayer(Layer layer) => layer?.LayerTemplate?.LayerTemplateId == "ColorCodedLayer";

    public enum VisualVariableTypes
    {

      Size,
      Color,
      Rotation,
      Transparency,
      MarkerSize
    }

    /// <summary>
    /// Returns field types in the renderer's Fields order. It returns null when the renderer has no
    /// fields, the layer is not a valid feature layer, or any field name is absent from the queried
    /// schema.
    /// </summary>
    internal static async Task<IReadOnlyList<esriFieldType>> GetUvRendererLastUsedFieldTypes(CIMUniqueValueRenderer uniqueValueSymbolizer, Layer layer, RendererTarget target)
    {
      if (uniqueValueSymbolizer == null || uniqueValueSymbolizer.Fields == null || uniqueValueSymbolizer.Fields.Length < 1)
        return null;

      if (layer is FeatureLayer featureLayer && layer.Valid)
      {
        List<esriFieldType> lastUsedFieldTypes = new List<esriFieldType>();

        // Query the source data service source schema
        var lastUsedFields = await QueryFieldDescriptionsBasedOnRendererTargetAsync(layer, target);

        // GetLastUsedFields requires that fields must be specified in the same order as the symbolized fields in the renderer
        if (lastUsedFields != null && lastUsedFields.Length != 0)
        {
          foreach (string uvFieldName in uniqueValueSymbolizer.Fields)
          {
            // Names are compared with ==, so matching is case-sensitive and the first schema field
            // with that name is used.
            var lastUsedField = lastUsedFields.DefaultIfEmpty(null).FirstOrDefault(f => f.Name == uvFieldName);
            if (lastUsedField != null)
              lastUsedFieldTypes.Add((esriFieldType)lastUsedField.Type);
          }
        }

        // With renderer fields ["A","B"] and only "A" in the schema, one type is collected; 1 is
        // not 2, so null is returned instead of a partial list.
        if (lastUsedFieldTypes.Count == uniqueValueSymbolizer.Fields.Length)
          return lastUsedFieldTypes.AsReadOnly();
      }

      return null;
    }

    // count of legend classes duplicated by visual variable displayed in legend
    internal static bool HasUVLegendClassesDuplicatedByVisualVariable(CIMUniqueValueRenderer uvRenderer)
    {
      // Only size and color class-breaks visual variables set to show their class breaks make this
      // true; other visual variable types are ignored.
      if (uvRenderer == null || uvRenderer.VisualVariables == null)
        return false;

      foreach (var vv in uvRenderer.VisualVariables)
      {

        if (vv is CIMSizeClassBreaksVisualVariable cimSize && cimSize.ClassBreaksLegendVisualVariableOptions == ClassBreaksLegendVisualVariableOptions.ShowVisualVariableClassBreaks)
          return true;

        if (vv is CIMColorClassBreaksVisualVariable cimColor && cimColor.ClassBreaksLegendVisualVariableOptions == ClassBreaksLegendVisualVariableOptions.ShowVisualVariableClassBreaks)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Rebuilds how many UV classes each renderer group shows from the flat legend group list,
    /// using runs of empty groups as markers. Three empty groups before a duplicated-symbol group
    /// start a new renderer group, and one or two advance to the next class in the current group.
    /// </summary>
    internal static List<int> GetClassCountPerGroupForUVLegendClassesDuplicatedByVisualVariable(List<LegendGroup> legendGroups, CIMUniqueValueRenderer uniqueValueSymbolizer, Layer layer = null, RendererTarget rendererTarget = RendererTarget.Default)
    {
      List<int> classCountPerGroup = new List<int>();

      if (legendGroups == null || uniqueValueSymbolizer == null || uniqueValueSymbolizer.Groups == null || uniqueValueSymbolizer.Groups.Length == 0)
        return classCountPerGroup;

      // Both indices start at -1, so the first group-start marker moves them to group 0, class 0.
      int cimUVGroupIndex = -1, cimUVClassIndex = -1;
      int legendClassTypeCounter = 0, cimUVClassGroupIndex = 0;

      // With E for an empty group and S for a duplicated group, the sequence E E E S E S E E E S
      // gives group 0 with classes 0 and 1, then group 1 with class 0, so the result is [2, 1].
      // Any other group type resets the run of empty groups.
      for (int legendGroupIndex = 0; legendGroupIndex < legendGroups.Count; legendGroupIndex++)
      {
        var legendGroup = legendGroups[legendGroupIndex];

        // type counter counts consecutive empty legend groups and is used to identify the class count per UV group
        if (legendGroup.LegendGroupType == LegendGroupType.EmptyLegendGroup)
          legendClassTypeCounter += 1;
        else if (legendGroup.LegendGroupType == LegendGroupType.SymbolDuplicatedByVisualVariableLegendGroup) // value size vv
        {
          // A duplicated group with no preceding empty group carries no position and is skipped
          // without changing any index.
          if (legendClassTypeCounter == 0)
            continue;
          // all three groupings true
          else if (legendClassTypeCounter == 3)
          {
            cimUVGroupIndex += 1;
            cimUVClassIndex = 0;

            // With a layer and a non-default target, the legend position is mapped to a renderer
            // group index; otherwise the two are taken as equal.
            cimUVClassGroupIndex = (layer != null && rendererTarget != RendererTarget.Default) ?
                  GetCIMUniqueValueGroupIndexFromLegendGroupIndex(layer, cimUVGroupIndex, rendererTarget) :
                  cimUVGroupIndex;

            // A mapped index past the renderer's groups ends the walk, returning the counts
            // gathered so far.
            if (cimUVClassGroupIndex >= uniqueValueSymbolizer.Groups.Length)
              break;
          }
          else // null and symbol size duplicated
            cimUVClassIndex += 1;

          // A class index past that group's classes also ends the walk. Otherwise the group's
          // entry is added when first seen and overwritten as later classes arrive, so it holds
          // the highest class index plus one.
          if (cimUVClassIndex >= uniqueValueSymbolizer.Groups[cimUVClassGroupIndex].Classes.Length)
            break;

          // Size Heading, this is a dupe of a UV Class
          if (classCountPerGroup.Count <= cimUVClassGroupIndex)
            classCountPerGroup.Add(cimUVClassIndex + 1);
          else
            classCountPerGroup[cimUVClassGroupIndex] = cimUVClassIndex + 1;
          legendClassTypeCounter = 0;
        }
        else
          legendClassTypeCounter = 0;
      }

      return classCountPerGroup;
    }

    /// <summary>
    /// One count per legend group, taken from its LegendClasses; a null list gives an empty result.
    /// </summary>
    internal static List<int> GetClassCountPerGroup(List<LegendGroup> legendGroups)
    {
      List<int> classCountPerGroup = new List<int>();
      if (legendGroups == null)
        return classCountPerGroup;

      return legendGroups.Select(lg => lg.LegendClasses.Count).ToList();   
    }

  }

  /// <summary>
  /// Equality and hashing use only ID, so identifiers built from the same project, map and layer
  /// are interchangeable as dictionary keys.
  /// </summary>
  public class LayerContentIdentifier : IDockPaneContentsIdentifier
  {
    private int _projectID = -1;
    private string _id = string.Empty;
    private string _mapPath = string.Empty;
    private string _layerPath = string.Empty;

    public LayerContentIdentifier(Layer layer)
    {
      // A null layer leaves project -1 and empty strings, so identifiers built from null layers
      // all equal one another.
      if (layer != null)
      {
        _projectID = layer.ProjectID;
        _layerPath = layer.URI;
        // layer has no map if its a standalone layer  
        string mapPath = String.Empty;
        if (layer.Map != null)
          mapPath = layer.Map.URI;

        // Parts are joined without a separator: project 5, map URI "m" and layer URI "l" give
        // "5ml", and a standalone layer with no map gives "5l".
        _id = layer.ProjectID.ToString() + mapPath + layer.URI;
        _mapPath = mapPath;            
      }
    }

    // Constructor to add custom identification for the VoxelVariableProfile shared CIMLayer
    public LayerContentIdentifier(ArcGIS.Desktop.Mapping.Voxel.VoxelVariableProfile voxelVariableProfile) : this(voxelVariableProfile?.VoxelLayer)
    {
      // The variable is appended only to a non-empty ID, so each variable of one voxel layer gets
      // its own identifier while a null profile or layer stays empty.
      if (!string.IsNullOrEmpty(_id) && voxelVariableProfile != null)
      {
        _id += voxelVariableProfile.Variable;
      }
    }

    public string ID
    {
      get { return _id; }
    }

    public int ProjectID
    {
      get { return _projectID; }
    }
    public string MapPath
    {
      get { return _mapPath; }
    }

    public string LayerPath
    {
      get { return _layerPath; }
    }

    public override int GetHashCode()
    {
      return _id.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as LayerContentIdentifier);
    }
    /// <summary>
    /// A null argument, or an object that fails the as cast in the object overload, is unequal;
    /// otherwise IDs are compared with string.Compare and zero means equal.
    /// </summary>
    public bool Equals(LayerContentIdentifier obj)
    {
      if (obj == null)
        return false;
      return (string.Compare(ID, obj.ID) == 0);
    }
  }

  /// <summary>
  /// Min and Max default to the full double range, so without bounds only text that fails to parse
  /// is rejected.
  /// </summary>
  public class NumericTextBoxValidationRule : ValidationRule
  {
    public double Min { get; set; }
    public double Max { get; set; }

    public NumericTextBoxValidationRule()
    {
      this.Min = double.MinValue;
      this.Max = double.MaxValue;
    }

    public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      // Empty text leaves d at 0.0, which is then range-checked, so empty input passes whenever 0
      // lies within [Min, Max]. double.Parse here uses the current culture, not the cultureInfo
      // argument.
      double d = 0.0;
      try
      {
        // A non-string value fails the cast and a null value fails on Length; both are reported as
        // not numeric, the null one as an empty quoted value.
        string strValue = (string)value;
        // ensure we don't pass an empty size value and blow-up the UI
        if (strValue.Length > 0)
          d = double.Parse(strValue);
      }
      catch (Exception)
      {
        string strValue = $"'{value}'";
        string strMessage = string.Format(SymbolizerRes.NotInNumericFormat, strValue);
        return new ValidationResult(false, strMessage);
      }
      // Bounds are inclusive: with Min 1 and Max 100, "100" passes while "100.5" or empty text
      // fails with the range message.
      if (d < this.Min || d > this.Max)
      {
        return new ValidationResult(false, String.Format(SymbolizerRes.TextBoxValidationMessage, Min, Max));
      }
      else
      {
        return new ValidationResult(true, null);
      }
    }
  }

  /// <summary>
  /// Deriving from DependencyObject lets OtherRangeValue be the target of a WPF binding, which a
  /// ValidationRule's plain properties cannot be. It carries the opposite bound of a lower/upper
  /// pair and defaults to 0.0.
  /// </summary>
  public class BinningNumericTextBoxDataWrapper : DependencyObject
  {
      public double OtherRangeValue
      {
          get { return (double)GetValue(OtherRangeValueProperty); }
          set { SetValue(OtherRangeValueProperty, value); }
      }

      public static readonly DependencyProperty OtherRangeValueProperty =
          DependencyProperty.Register("OtherRangeValue", typeof(double), typeof(BinningNumericTextBoxDataWrapper), new FrameworkPropertyMetadata(0.0));
  }

  /// <summary>
  /// Checks one end of a binning range against the other end held in Wrapper; without Wrapper only
  /// parsing is checked.
  /// </summary>
  public class BinningNumericTextBoxValidationRule : ValidationRule
  {
      public bool IsLowerValue { get; set; }
      public bool IsUpperValue { get; set; }
      public BinningNumericTextBoxDataWrapper Wrapper { get; set; }

      public override ValidationResult Validate(object value, CultureInfo cultureInfo)
      {
          // Empty text validates as 0.0; a parse error, a failed cast or a null value returns the
          // exception's message.
          double d = 0.0;
          try
          {
              string strValue = (string)value;
              // ensure we don't pass an empty size value and blow-up the UI
              if (strValue.Length > 0)
                  d = double.Parse(strValue);
          }
          catch (Exception exc)
          {
              return new ValidationResult(false, exc.Message);
          }

          // dataui standards - double.MinValue double.MaxValue
          if ((d < double.MinValue) || (d > double.MaxValue))
          {
              return new ValidationResult(false, String.Format(SymbolizerRes.TextBoxValidationMessage, double.MinValue, double.MaxValue));
          }

          if (Wrapper == null)
              return new ValidationResult(true, null);

          // IsLowerValue takes precedence when both flags are set. Equal values pass either way: a
          // lower 5 against an upper 5 is valid, and a lower 6 against an upper 5 is not.
          if (IsLowerValue == true)
          {
              if (d > Wrapper.OtherRangeValue)
                  return new ValidationResult(false, SymbolizerRes.BinningUnclassedLowerRangeGreater);
          }
          else if (IsUpperValue == true)
          {
              if (d < Wrapper.OtherRangeValue)
                  return new ValidationResult(false, SymbolizerRes.BinningUnclassedUpperRangeGreater);
          }
          return new ValidationResult(true, null);
      }
  }

  /// <summary>
  /// Accepts unsigned 32-bit integer text within inclusive [Min, Max]. The default
  /// NumberStyles.None allows only digits, with no sign, whitespace, decimal point or group
  /// separator.
  /// </summary>
  public class UInt32TextBoxValidationRule : ValidationRule
  {
    public uint Min { get; set; }
    public uint Max { get; set; }
    public NumberStyles NumberStyles { get; set; }

    public UInt32TextBoxValidationRule()
      : base()
    {

      this.NumberStyles = NumberStyles.None;
      this.Min = 0;
      this.Max = uint.MaxValue;
    }

    public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      var stringtovalidate = value?.ToString();
      // Null or empty text fails with the range message, unlike the double rule, which treats
      // empty text as zero.
      if ((value == null) || string.IsNullOrEmpty(stringtovalidate))
        return new ValidationResult(false, String.Format(SymbolizerRes.TextBoxValidationMessage, Min, Max));

      double number = 0;
      try
      {
        // Text above uint.MaxValue throws OverflowException, and "-1" fails under None; both
        // return the exception message.
        number = uint.Parse((string)stringtovalidate, NumberStyles);
      }
      catch (Exception exc)
      {
        return new ValidationResult(false, exc.Message);
      }

      // The parsed uint is widened to double, which holds every uint exactly, so the comparison
      // with Min and Max is exact.
      if ((number < Min) || (number > Max))
      {
        return new ValidationResult(false, String.Format(SymbolizerRes.TextBoxValidationMessage, Min, Max));
      }

      return new ValidationResult(true, null);
    }
  }

  /// <summary>
  /// Specialized version of uint32 validation that allows
  /// specified strings to be considered vaild.
  /// Specify the allowed string in the Allowed property
  /// </summary>
  public class UInt32WithAllowedStringValidationRule : UInt32TextBoxValidationRule
  {
    /// <summary>
    /// Allowed is compared with string.Equals(object), so only a string value with exactly the same
    /// characters bypasses the numeric check; a null or empty Allowed turns the bypass off.
    /// </summary>
    public string Allowed { get; set; }

    public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      if (!string.IsNullOrEmpty(Allowed) && Allowed.Equals(value))
      {
        return new ValidationResult(true, null);
      }

      return base.Validate(value, cultureInfo);
    }
  }
}
