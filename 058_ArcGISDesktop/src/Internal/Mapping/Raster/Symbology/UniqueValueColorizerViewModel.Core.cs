using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>
  /// The symbology pane's unique value page of a raster layer: its rows (one a class of the layer's unique value colorizer,
  /// grouped by heading, the "all other values" row last), their selection, the value field, the grid's column states,
  /// generating the values from the raster and writing the edited colorizer back to the layer.
  /// </summary>
  internal partial class UniqueValueColorizerViewModel
  {
    private readonly object _selectedValueFieldsCollectionLock = new object();
    private readonly object _uniqueValueCollectionLock = new object();
    /// <summary>The rows whose colors the symbol picker edits.</summary>
    private readonly List<UniqueValueContainer> _updatedUniqueValues = new List<UniqueValueContainer>();
    /// <summary>Rows can be dragged; off while a row's symbol was clicked, on again when the selection changes.</summary>
    private bool _enableDragdrop = true;
    private bool _showClassVisibility;
    /// <summary>The page reads a colorizer: what it sets then is no edit of the user's.</summary>
    private bool _syncing;

    private CIMColor _noDataColor;
    private UniqueValueContainer _selectedUniqueValue;
    private bool _useDefaultSymbol = true;
    private bool _showDescription;
    private bool _showCount;
    private bool? _valuesColumnSortAscending;
    private bool? _labelColumnSortAscending;
    private bool? _symbolColumnFlipped;
    private bool _showAllOtherValuesCountText;
    private string _allOtherValuesCountText = string.Empty;

    private readonly RelayCommand _allAllUniqueValuesCmd;
    private readonly RelayCommand _addUnlistUniqueValuesCmd;
    private readonly RelayCommand _removeUniqueValueCmd;
    private readonly RelayCommand _removeAllUniqueValuesCmd;
    private readonly RelayCommand _moveSelectedDownCmd;
    private readonly RelayCommand _moveSelectedUpCmd;
    private readonly RelayCommand _moveSelectedToTopCmd;
    private readonly RelayCommand _moveSelectedToBottomCmd;
    private readonly RelayCommand _groupValuesCmd;
    private readonly RelayCommand _unGroupValuesCmd;
    private readonly RelayCommand _symbolPickerCmd;
    private readonly RelayCommand _showSymbolSelectorForAllCmd;
    private readonly RelayCommand _groupItemHeadingChangedCmd;
    private readonly RelayCommand _dataGridSelectedItemsCmd;
    private readonly RelayCommand _addValueFieldCmd;
    private readonly RelayCommand _moveToExistingHeadingCmd;
    private readonly RelayCommand _moveToNewHeadingCmd;
    private readonly RelayCommand _advancedPropertiesCmd;
    private readonly RelayCommand _flipSymbolCmd;
    private readonly RelayCommand _sortValuesCmd;
    private readonly RelayCommand _sortLabelsCmd;
    private readonly RelayCommand _generateCountCmd;
    private readonly RelayCommand _dataGridRowEditingCmd;
    private readonly RelayCommand _moveToHeadingDropDownButtonStatusCmd;
    private readonly RelayCommand _updateDescriptionCmd;
    private readonly RelayCommand _dragDropCmd;
    private readonly RelayCommand _editCellLabelCmd;
    private readonly RelayCommand _editCellSymbolCmd;
    private readonly RelayCommand _showDefaultCmd;
    private readonly RelayCommand _showCountColumnCmd;
    private readonly RelayCommand _symbolImageClickedCmd;
    private readonly RelayCommand _visibilityToggleCmd;
    private readonly RelayCommand _visibilityToggleAllCmd;
    private readonly RelayCommand _visibilityToggleSelectedCmd;
    private readonly RelayCommand _showClassVisibilityInContentsCmd;

    public UniqueValueColorizerViewModel(BasicRasterLayer layer)
      : base(layer)
    {
      _allAllUniqueValuesCmd = new RelayCommand(() => AddAllUniqueValues(), () => ViewModelInitialized && IsDataGridInitialized());
      _addUnlistUniqueValuesCmd = new RelayCommand(() => AddUnlistedUniqueValues(), () => ViewModelInitialized && IsDataGridInitialized());
      _removeUniqueValueCmd = new RelayCommand(() => EditSelectedClassesAsync((classes, selected) => classes.RemoveAll(selected.Contains)),
        () => SelectedUniqueValues.Any(p => !p.IsDefault));
      _removeAllUniqueValuesCmd = new RelayCommand(() => EditColorizerAsync(colorizer =>
      {
        foreach (var group in colorizer.Groups ?? new CIMRasterUniqueValueGroup[0])
          group.Classes = new CIMRasterUniqueValueClass[0];
      }, RasterLayerRes.ErrorMovingSelectedValues), () => UniqueValuesCollection.Any(p => !p.IsDefault));
      _moveSelectedDownCmd = new RelayCommand(() => MoveSelectedAsync(1), CanMoveSelected);
      _moveSelectedUpCmd = new RelayCommand(() => MoveSelectedAsync(-1), CanMoveSelected);
      _moveSelectedToTopCmd = new RelayCommand(() => MoveSelectedAsync(int.MinValue), CanMoveSelected);
      _moveSelectedToBottomCmd = new RelayCommand(() => MoveSelectedAsync(int.MaxValue), CanMoveSelected);
      _groupValuesCmd = new RelayCommand(() => EditSelectedClassesAsync((classes, selected) =>
      {
        // The first selected class takes the values of the others, which leave the group.
        var first = selected[0];
        first.Values = selected.SelectMany(c => c.Values ?? new string[0]).ToArray();
        first.Label = string.Join(", ", selected.Select(c => c.Label));
        classes.RemoveAll(c => c != first && selected.Contains(c));
      }), () => SelectedUniqueValues.Count(p => !p.IsDefault) > 1);
      _unGroupValuesCmd = new RelayCommand(() => EditSelectedClassesAsync((classes, selected) =>
      {
        // Each value of a selected class becomes a class of its own, in the class's color and place.
        foreach (var grouped in selected.Where(c => c.Values?.Length > 1))
        {
          int index = classes.IndexOf(grouped);
          classes.RemoveAt(index);
          classes.InsertRange(index, grouped.Values.Select(value => new CIMRasterUniqueValueClass
          {
            Values = new[] { value }, Label = value, Description = grouped.Description, Color = grouped.Color, Editable = grouped.Editable, Visible = grouped.Visible
          }));
        }
      }), () => SelectedUniqueValues.Any(p => !p.IsDefault && p.Values.Count > 1));
      _symbolPickerCmd = new RelayCommand(() => ShowSymbolPicker(), () => CanEditCellSymbol());
      _showSymbolSelectorForAllCmd = new RelayCommand(() => ShowSymbolSelectorForAll(), () => CanClickSymbolImage());
      _groupItemHeadingChangedCmd = new RelayCommand(parameter => GroupItemHeadingChanged(parameter), () => ViewModelInitialized);
      _dataGridSelectedItemsCmd = new RelayCommand(parameter => DataGridSelectedItems(parameter), () => ViewModelInitialized);
      _addValueFieldCmd = new RelayCommand(() => AddValueField(), () => ViewModelInitialized);
      _moveToExistingHeadingCmd = new RelayCommand(parameter => MoveSelectedToHeadingAsync(parameter as string), () => SelectedUniqueValues.Any(p => !p.IsDefault));
      _moveToNewHeadingCmd = new RelayCommand(parameter => MoveSelectedToHeadingAsync(parameter as string), () => SelectedUniqueValues.Any(p => !p.IsDefault));
      _advancedPropertiesCmd = new RelayCommand(() => ShowDescription = !ShowDescription, () => ViewModelInitialized);
      _flipSymbolCmd = new RelayCommand(() => FlipColorsAsync(), () => UniqueValuesCollection.Count(p => !p.IsDefault) > 1);
      _sortValuesCmd = new RelayCommand(() => SortAsync(true), () => UniqueValuesCollection.Count(p => !p.IsDefault) > 1);
      _sortLabelsCmd = new RelayCommand(() => SortAsync(false), () => UniqueValuesCollection.Count(p => !p.IsDefault) > 1);
      _generateCountCmd = new RelayCommand(() => RefreshUniqueValueCounts(), () => ViewModelInitialized);
      _dataGridRowEditingCmd = new RelayCommand(parameter => UpdateLabelsAndDescriptionsAsync(), () => ViewModelInitialized);
      // Only its state counts: the move-to-heading drop-down is enabled while the selected rows can go to another heading.
      _moveToHeadingDropDownButtonStatusCmd = new RelayCommand(() => { }, () => HeadingsForMove.Count > 0 && SelectedUniqueValues.Any(p => !p.IsDefault));
      _updateDescriptionCmd = new RelayCommand(() => UpdateLabelsAndDescriptionsAsync(), () => ViewModelInitialized);
      _dragDropCmd = new RelayCommand(parameter => DragDrop(parameter), () => ViewModelInitialized);
      _editCellLabelCmd = new RelayCommand(parameter => EditCellLabel(parameter), CanEditCellLabel);
      _editCellSymbolCmd = new RelayCommand(parameter => EditCellSymbol(parameter), CanEditCellSymbol);
      _showDefaultCmd = new RelayCommand(() => ShowDefault(), () => ViewModelInitialized);
      _showCountColumnCmd = new RelayCommand(() => ShowCountColumn(), () => ViewModelInitialized);
      _symbolImageClickedCmd = new RelayCommand(parameter => SymbolImageClicked(parameter), CanClickSymbolImage);
      _visibilityToggleCmd = new RelayCommand(parameter => OnVisibilityCheckBoxClick(parameter), () => ViewModelInitialized);
      _visibilityToggleAllCmd = new RelayCommand(() => OnVisibilityToggleAll(), () => ViewModelInitialized);
      _visibilityToggleSelectedCmd = new RelayCommand(parameter => OnVisibilityToggleSelected(parameter), () => SelectedUniqueValues.Count > 0);
      _showClassVisibilityInContentsCmd = new RelayCommand(() => ShowClassVisibilityInContents(), () => ViewModelInitialized);

      UniqueValuesCollection.CollectionChanged += UniqueValuesCollection_CollectionChanged;
    }

    #region Properties

    /// <summary>The value field's picker (the grid's value column).</summary>
    public ObservableCollection<UniqueValueFieldPicker> SelectedValueFields { get; } = new ObservableCollection<UniqueValueFieldPicker>();

    /// <summary>The grid's rows: a class a row, in the colorizer's order, the "all other values" row last.</summary>
    public ObservableCollection<UniqueValueContainer> UniqueValuesCollection { get; } = new ObservableCollection<UniqueValueContainer>();

    public ObservableCollection<UniqueValueContainer> SelectedUniqueValues { get; } = new ObservableCollection<UniqueValueContainer>();

    public UniqueValueContainer SelectedUniqueValue
    {
      get => _selectedUniqueValue;
      set => SetProperty(ref _selectedUniqueValue, value);
    }

    /// <summary>The headings the selected rows can be moved to (the groups of the grid but theirs).</summary>
    public ObservableCollection<string> HeadingsForMove { get; } = new ObservableCollection<string>();

    /// <summary>The color ramp the values are colored from.</summary>
    public ColorRampItem CurrentColorRamp { get; set; }

    /// <summary>The color of the raster's NoData pixels; a change of it is written to the colorizer.</summary>
    public CIMColor NoDataColor
    {
      get => _noDataColor;
      set
      {
        if (SetProperty(ref _noDataColor, value) && ViewModelInitialized && !_syncing)
          Util.NonAwaitCall(NoDataColorChanged());
      }
    }

    /// <summary>The values that no class lists are drawn in the default color (the "all other values" row).</summary>
    public bool UseDefaultSymbol
    {
      get => _useDefaultSymbol;
      set => SetProperty(ref _useDefaultSymbol, value);
    }

    public bool ShowDescription
    {
      get => _showDescription;
      set => SetProperty(ref _showDescription, value);
    }

    /// <summary>The grid shows the count column.</summary>
    public bool ShowCount
    {
      get => _showCount;
      set => SetProperty(ref _showCount, value);
    }

    public bool? ValuesColumnSortAscending
    {
      get => _valuesColumnSortAscending;
      set => SetProperty(ref _valuesColumnSortAscending, value);
    }

    public bool? LabelColumnSortAscending
    {
      get => _labelColumnSortAscending;
      set => SetProperty(ref _labelColumnSortAscending, value);
    }

    public bool? SymbolColumnFlipped
    {
      get => _symbolColumnFlipped;
      set => SetProperty(ref _symbolColumnFlipped, value);
    }

    public bool ShowAllOtherValuesCountText
    {
      get => _showAllOtherValuesCountText;
      set => SetProperty(ref _showAllOtherValuesCountText, value);
    }

    public string AllOtherValuesCountText
    {
      get => _allOtherValuesCountText;
      set => SetProperty(ref _allOtherValuesCountText, value);
    }

    /// <summary>The values are generated beyond the engine's limit (the user said so when asked).</summary>
    public bool GenerateAllValues { get; set; }

    /// <summary>The rows' counts were read.</summary>
    public bool CountGenerated { get; set; }

    /// <summary>Every row the grid shows is visible.</summary>
    public bool AllVisible => GetShownUVCollection().All(p => p.IsVisible);

    #endregion

    #region Reading and writing the colorizer

    /// <summary>
    /// Shows the layer's unique value colorizer; a layer drawn with another colorizer gets a unique value colorizer of the
    /// values of its field.
    /// </summary>
    public override async Task InitializeAsync(string identifier = null)
    {
      if (SelectedLayer is not IInternalBasicRasterLayer rasterLayer)
        return;
      if (await rasterLayer.GetColorizerAsync(false) is CIMRasterUniqueValueColorizer colorizer)
      {
        await SyncFromColorizerAsync(colorizer);
        await base.InitializeAsync(identifier);
        return;
      }
      var newColorizer = new CIMRasterUniqueValueColorizer { UseDefaultColor = false, FieldName = await SelectUniqueValueField() };
      await SyncFromColorizerAsync(newColorizer);
      await base.InitializeAsync(identifier);
      await AddAllUniqueValues();
    }

    /// <summary>Reads the layer's colorizer anew; what is set meanwhile is no edit.</summary>
    public override async Task Refresh(bool background = false)
    {
      _syncing = true;
      try
      {
        GroupRowsByHeading();
        await base.Refresh(background);
      }
      finally
      {
        _syncing = false;
      }
    }

    /// <summary>Reads the colorizer into the rows; what is set meanwhile is no edit.</summary>
    private async Task SyncFromColorizerAsync(CIMRasterUniqueValueColorizer colorizer)
    {
      _syncing = true;
      try
      {
        GroupRowsByHeading();
        await SyncFromObject(colorizer);
      }
      finally
      {
        _syncing = false;
      }
    }

    /// <summary>
    /// The grid's rows are grouped by their heading, a group a group of the colorizer (the "all other values" row in a group of
    /// its own, last): the page finds a row's class by its group and place in it.
    /// </summary>
    private void GroupRowsByHeading() => Utilities.RunOnUIThread(() =>
    {
      var view = CollectionViewSource.GetDefaultView(UniqueValuesCollection);
      if (view != null && view.GroupDescriptions.Count == 0)
        view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(UniqueValueContainer.Heading)));
    });

    /// <summary>A copy of the colorizer, which the page edits while the layer keeps the original.</summary>
    private Task<CIMRasterUniqueValueColorizer> CloneColorizerAsync(CIMRasterUniqueValueColorizer colorizer) =>
      QueuedTask.Run(() => CIMObject.Clone(colorizer) as CIMRasterUniqueValueColorizer);

    /// <summary>
    /// The edited colorizer (which replaced the layer's old one) goes to the engine, and the rows are read from it.
    /// </summary>
    private async Task UpdateColorizerAsync(CIMRasterUniqueValueColorizer oldColorizer, CIMRasterUniqueValueColorizer newColorizer)
    {
      if (SelectedLayer is not IInternalBasicRasterLayer rasterLayer)
        return;
      SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, true);
      try
      {
        rasterLayer.Colorizer = newColorizer;
        await rasterLayer.SetColorizerAsync();
        await SyncFromColorizerAsync(newColorizer);
      }
      finally
      {
        SymbolizerUtils.LayerSymbologyContentProviderLoading(SelectedLayer, false);
      }
    }

    /// <summary>
    /// A copy of the layer's colorizer with the values of the value field generated anew from the raster (each colored
    /// from the color ramp); the layer keeps its colorizer.
    /// </summary>
    internal async Task<CIMRasterUniqueValueColorizer> GenerateUniqueValuesAsync()
    {
      if (SelectedLayer is not IInternalBasicRasterLayer rasterLayer)
        return null;
      var colorizer = await rasterLayer.GetColorizerAsync(false) as CIMRasterUniqueValueColorizer ?? new CIMRasterUniqueValueColorizer();
      var newColorizer = await CloneColorizerAsync(colorizer);
      await SyncObject(newColorizer);
      return newColorizer;
    }

    /// <summary>The values of the value field are generated anew and become the layer's colorizer.</summary>
    internal async Task AddAllUniqueValues()
    {
      try
      {
        if (SelectedLayer is not IInternalBasicRasterLayer rasterLayer)
          throw new Exception(@"AddAllUniqueValues : SelectedLayer is not a raster layer");
        var oldColorizer = await rasterLayer.GetColorizerAsync(false) as CIMRasterUniqueValueColorizer;
        var newColorizer = await GenerateUniqueValuesAsync();
        await UpdateColorizerAsync(oldColorizer, newColorizer);
      }
      catch (Exception exc)
      {
        Trace.WriteLine(@"--- Symbology dock pane : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine(@"--- Symbology dock pane : end ---");
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, true, RasterLayerRes.ErrorCalculateUniqueValues, false);
      }
    }

    /// <summary>The value field was changed in its picker: the values are generated from it.</summary>
    internal override Task ValueFieldSelectionChanged() => ViewModelInitialized ? AddAllUniqueValues() : Task.CompletedTask;

    /// <summary>The raster's values that no class lists are added as classes to the first group.</summary>
    private async Task AddUnlistedUniqueValues()
    {
      var result = await QueuedTask.Run(() => MappingModule.Current.RasterLayerService.QueryLayerUnlistedUniqueValues(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI));
      var unlisted = (result?.GetGroups() ?? new IUniqueValueGroupInterop[0]).Where(g => !g.GetIsDefaultGroup())
        .SelectMany(g => g.GetClasses() ?? new IUniqueValueClassInterop[0])
        .Select(uvClass => new CIMRasterUniqueValueClass
        {
          Label = uvClass.GetLabel(), Color = MappingModule.GetColorFromSymbolXML(uvClass.GetSymbolXML()), Visible = true, Editable = true,
          Values = ColorizerUtils.GetCIMUniqueValueFromUniqueValueInterop(uvClass.GetValue())
        }).ToList();
      if (unlisted.Count == 0)
        return;
      await EditColorizerAsync(colorizer =>
      {
        if (colorizer.Groups == null || colorizer.Groups.Length == 0)
          colorizer.Groups = new[] { new CIMRasterUniqueValueGroup { Heading = colorizer.FieldName, Classes = new CIMRasterUniqueValueClass[0] } };
        colorizer.Groups[0].Classes = (colorizer.Groups[0].Classes ?? new CIMRasterUniqueValueClass[0]).Concat(unlisted).ToArray();
      }, RasterLayerRes.ErrorCalculateUniqueValues);
    }

    /// <summary>The field the values come from when the colorizer names none: the raster's Value field, else its first field.</summary>
    private async Task<string> SelectUniqueValueField()
    {
      var fields = await SymbolizerUtils.QueryFieldDescriptionsBasedOnRendererTargetAsync(SelectedLayer, CurrentRendererTarget);
      var names = (fields ?? new FieldDescription[0]).Select(f => f.Name).ToList();
      return names.FirstOrDefault(n => string.Equals(n, "Value", StringComparison.OrdinalIgnoreCase)) ?? names.FirstOrDefault();
    }

    /// <summary>The values of a colorizer class as the grid shows them: one value a row entry.</summary>
    private static ObservableCollection<FieldValues> GetUniqueValuesFromCIMRasterUniqueValue(CIMRasterUniqueValueClass uniqueValueClass) =>
      new ObservableCollection<FieldValues>((uniqueValueClass.Values ?? new string[0]).Select(value => new FieldValues(new ObservableCollection<string> { value })));

    #endregion

    #region Editing the classes

    /// <summary>Edits a copy of the layer's colorizer and makes it the layer's; a failure shows the error on the pane.</summary>
    private async Task EditColorizerAsync(Action<CIMRasterUniqueValueColorizer> edit, string errorMessage)
    {
      try
      {
        if (SelectedLayer is not IInternalBasicRasterLayer rasterLayer)
          throw new Exception(@"EditColorizerAsync : SelectedLayer is not a raster layer");
        if (await rasterLayer.GetColorizerAsync(false) is not CIMRasterUniqueValueColorizer colorizer)
          throw new Exception(@"EditColorizerAsync : Unique value symbolizer is null");
        var newColorizer = await CloneColorizerAsync(colorizer);
        edit(newColorizer);
        rasterLayer.Colorizer = newColorizer;
        await UpdateColorizerAsync(colorizer, newColorizer);
      }
      catch (Exception exc)
      {
        Trace.WriteLine(@"--- Symbology dock pane : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine(@"--- Symbology dock pane : end ---");
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, true, errorMessage, false);
      }
    }

    /// <summary>The colorizer's classes of the selected rows, by group (the grid's groups are the colorizer's).</summary>
    private Dictionary<int, List<int>> GetSelectedClassIndices()
    {
      var indices = new Dictionary<int, List<int>>();
      foreach (var row in SelectedUniqueValues.Where(p => !p.IsDefault))
      {
        if (!FindViewModelInDataGrid(row, out int groupIndex, out int classIndex))
          continue;
        if (!indices.TryGetValue(groupIndex, out var classes))
          indices[groupIndex] = classes = new List<int>();
        classes.Add(classIndex);
      }
      return indices;
    }

    /// <summary>Edits each group's classes with the classes of the selected rows in it (in the group's order).</summary>
    private Task EditSelectedClassesAsync(Action<List<CIMRasterUniqueValueClass>, List<CIMRasterUniqueValueClass>> edit)
    {
      var selected = GetSelectedClassIndices();
      return EditColorizerAsync(colorizer =>
      {
        foreach (var pair in selected.Where(p => p.Key < (colorizer.Groups?.Length ?? 0)))
        {
          var group = colorizer.Groups[pair.Key];
          var classes = (group.Classes ?? new CIMRasterUniqueValueClass[0]).ToList();
          var selectedClasses = pair.Value.OrderBy(i => i).Where(i => i < classes.Count).Select(i => classes[i]).ToList();
          if (selectedClasses.Count == 0)
            continue;
          edit(classes, selectedClasses);
          group.Classes = classes.ToArray();
        }
      }, RasterLayerRes.ErrorMovingSelectedValues);
    }

    private bool CanMoveSelected() => SelectedUniqueValues.Any(p => !p.IsDefault);

    /// <summary>
    /// Moves the selected classes within their group by the step (int.MinValue: to the top, int.MaxValue: to the bottom);
    /// the grid's sort no longer holds.
    /// </summary>
    private async Task MoveSelectedAsync(int step)
    {
      await EditSelectedClassesAsync((classes, selected) =>
      {
        var indices = selected.Select(c => classes.IndexOf(c)).ToList();
        classes.RemoveAll(selected.Contains);
        int insertAt = step == int.MinValue ? 0
          : step == int.MaxValue ? classes.Count
          : Math.Max(0, Math.Min(classes.Count, indices[0] + step));
        classes.InsertRange(insertAt, selected);
      });
      ValuesColumnSortAscending = null;
      LabelColumnSortAscending = null;
    }

    /// <summary>The selected classes go to the group of the heading (a new group, last, when no group has it).</summary>
    private Task MoveSelectedToHeadingAsync(string heading)
    {
      var selected = GetSelectedClassIndices();
      if (string.IsNullOrEmpty(heading) || selected.Count == 0)
        return Task.CompletedTask;
      return EditColorizerAsync(colorizer =>
      {
        var groups = (colorizer.Groups ?? new CIMRasterUniqueValueGroup[0]).ToList();
        var moved = new List<CIMRasterUniqueValueClass>();
        foreach (var pair in selected.Where(p => p.Key < groups.Count))
        {
          var classes = (groups[pair.Key].Classes ?? new CIMRasterUniqueValueClass[0]).ToList();
          var selectedClasses = pair.Value.Where(i => i < classes.Count).Select(i => classes[i]).ToList();
          moved.AddRange(selectedClasses);
          groups[pair.Key].Classes = classes.Where(c => !selectedClasses.Contains(c)).ToArray();
        }
        var target = groups.FirstOrDefault(g => g.Heading == heading);
        if (target == null)
          groups.Add(target = new CIMRasterUniqueValueGroup { Heading = heading, Classes = new CIMRasterUniqueValueClass[0] });
        target.Classes = (target.Classes ?? new CIMRasterUniqueValueClass[0]).Concat(moved).ToArray();
        // A group left without classes goes.
        colorizer.Groups = groups.Where(g => g.Classes.Length > 0).ToArray();
      }, RasterLayerRes.ErrorMovingSelectedValues);
    }

    /// <summary>A group's heading was edited in the grid (the parameter: the group's old and new heading).</summary>
    private Task GroupItemHeadingChanged(object parameter)
    {
      if (parameter is not Tuple<string, string> headings || string.IsNullOrEmpty(headings.Item2) || headings.Item1 == headings.Item2)
        return Task.CompletedTask;
      return EditColorizerAsync(colorizer =>
      {
        foreach (var group in (colorizer.Groups ?? new CIMRasterUniqueValueGroup[0]).Where(g => g.Heading == headings.Item1))
          group.Heading = headings.Item2;
      }, RasterLayerRes.ErrorMovingSelectedValues);
    }

    /// <summary>The classes' colors in reverse order within each group.</summary>
    private async Task FlipColorsAsync()
    {
      await EditColorizerAsync(colorizer =>
      {
        foreach (var group in colorizer.Groups ?? new CIMRasterUniqueValueGroup[0])
        {
          var classes = group.Classes ?? new CIMRasterUniqueValueClass[0];
          var colors = classes.Select(c => c.Color).Reverse().ToArray();
          for (int i = 0; i < classes.Length; i++)
            classes[i].Color = colors[i];
        }
      }, RasterLayerRes.ErrorMovingSelectedValues);
      SymbolColumnFlipped = !(SymbolColumnFlipped ?? false);
    }

    /// <summary>Sorts each group's classes by their values (or labels), ascending first, then the other way.</summary>
    private async Task SortAsync(bool byValue)
    {
      bool ascending = !((byValue ? ValuesColumnSortAscending : LabelColumnSortAscending) ?? false);
      await EditColorizerAsync(colorizer =>
      {
        foreach (var group in colorizer.Groups ?? new CIMRasterUniqueValueGroup[0])
        {
          var classes = group.Classes ?? new CIMRasterUniqueValueClass[0];
          IComparer<string> comparer = byValue ? new ValueComparer() : StringComparer.CurrentCultureIgnoreCase;
          Func<CIMRasterUniqueValueClass, string> key = byValue ? c => c.Values?.FirstOrDefault() ?? string.Empty : c => c.Label ?? string.Empty;
          group.Classes = (ascending ? classes.OrderBy(key, comparer) : classes.OrderByDescending(key, comparer)).ToArray();
        }
      }, RasterLayerRes.ErrorMovingSelectedValues);
      ValuesColumnSortAscending = byValue ? ascending : null;
      LabelColumnSortAscending = byValue ? null : ascending;
    }

    /// <summary>Values compared as numbers where both are numbers (raster values are), else as text.</summary>
    private sealed class ValueComparer : IComparer<string>
    {
      public int Compare(string x, string y) =>
        double.TryParse(x, out double a) && double.TryParse(y, out double b) ? a.CompareTo(b) : string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>The labels and descriptions edited in the grid go to their classes (and the default's to the colorizer).</summary>
    private Task UpdateLabelsAndDescriptionsAsync()
    {
      var edits = UniqueValuesCollection.Select(row => (row, found: FindViewModelInDataGrid(row, out int g, out int c), g, c)).ToList();
      return EditColorizerAsync(colorizer =>
      {
        foreach (var (row, found, groupIndex, classIndex) in edits)
        {
          if (row.IsDefault)
          {
            colorizer.DefaultLabel = row.Label;
            colorizer.DefaultDescription = row.Description;
          }
          else if (found && groupIndex < (colorizer.Groups?.Length ?? 0) && classIndex < (colorizer.Groups[groupIndex].Classes?.Length ?? 0))
          {
            colorizer.Groups[groupIndex].Classes[classIndex].Label = row.Label;
            colorizer.Groups[groupIndex].Classes[classIndex].Description = row.Description;
          }
        }
      }, RasterLayerRes.ErrorMovingSelectedValues);
    }

    #endregion

    #region Selection, fields and colors

    /// <summary>The grid's selected rows (the parameter: its selected items) become the page's selection.</summary>
    private void DataGridSelectedItems(object parameter)
    {
      _enableDragdrop = true;
      if (parameter is not IList items)
        return;
      foreach (var row in SelectedUniqueValues)
        row.IsSelected = false;
      SelectedUniqueValues.Clear();
      foreach (var row in items.OfType<UniqueValueContainer>())
      {
        row.IsSelected = true;
        SelectedUniqueValues.Add(row);
      }
      SelectedUniqueValue = SelectedUniqueValues.FirstOrDefault();
      HeadingsForMove.Clear();
      foreach (var heading in UniqueValuesCollection.Where(p => !p.IsDefault).Select(p => p.Heading).Distinct())
      {
        if (!string.IsNullOrEmpty(heading) && !SelectedUniqueValues.Any(p => p.Heading == heading))
          HeadingsForMove.Add(heading);
      }
    }

    /// <summary>Another value field's picker (the values are then generated from the fields together).</summary>
    private void AddValueField()
    {
      lock (_selectedValueFieldsCollectionLock)
        SelectedValueFields.Add(new UniqueValueFieldPicker(SelectedLayer, null, string.Format(SymbolizerRes.SymbolizerField + " {0}", SelectedValueFields.Count + 1),
          this, true, true));
    }

    /// <summary>The count column shows or hides; shown, the counts are read.</summary>
    private async Task ShowCountColumn()
    {
      ShowCount = !ShowCount;
      ShowAllOtherValuesCountText = false;
      if (ShowCount)
        await RefreshUniqueValueCounts();
    }

    private void UpdateAllOtherValuesCountText(string count)
    {
      AllOtherValuesCountText = string.Format(SymbolizerRes.UVAllOtherValuesCountMessage, count);
      ShowAllOtherValuesCountText = ShowCount && UseDefaultSymbol;
    }

    private void UniqueValuesCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyPropertyChanged(nameof(AllVisible));

    /// <summary>The grid is made when it has its value column (it is bound to the value field).</summary>
    private bool IsDataGridInitialized() => SelectedValueFields.Count > 0;

    /// <summary>The symbol picker edits the colors of the selected rows.</summary>
    private Task ShowSymbolPicker()
    {
      _updatedUniqueValues.Clear();
      _updatedUniqueValues.AddRange(SelectedUniqueValues);
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      return provider != null && provider.CanShowSymbolPicker ? provider.ShowSymbolPicker(SelectedLayer, null, -1, CurrentRendererTarget) : Task.CompletedTask;
    }

    /// <summary>Every row is selected and the symbol picker edits their colors.</summary>
    private Task ShowSymbolSelectorForAll()
    {
      foreach (var row in SelectedUniqueValues)
        row.IsSelected = false;
      SelectedUniqueValues.Clear();
      foreach (var row in UniqueValuesCollection)
      {
        row.IsSelected = true;
        SelectedUniqueValues.Add(row);
      }
      return ShowSymbolPicker();
    }

    /// <summary>
    /// The picker's symbols color the rows it edits (one symbol for all, or one a row): the classes take the symbols' colors,
    /// the "all other values" row the default color.
    /// </summary>
    public async Task ApplySymbols(List<string> symbolsXml)
    {
      if (symbolsXml == null || symbolsXml.Count == 0 || _updatedUniqueValues.Count == 0)
        return;
      var colors = symbolsXml.Select(xml => MappingModule.GetColorFromSymbolXML(xml)).ToList();
      var rows = _updatedUniqueValues.Select(row => (row, found: FindViewModelInDataGrid(row, out int g, out int c), g, c)).ToList();
      await EditColorizerAsync(colorizer =>
      {
        for (int i = 0; i < rows.Count; i++)
        {
          var color = colors[Math.Min(i, colors.Count - 1)];
          if (color == null)
            continue;
          var (row, found, groupIndex, classIndex) = rows[i];
          if (row.IsDefault)
            colorizer.DefaultColor = color;
          else if (found && groupIndex < (colorizer.Groups?.Length ?? 0) && classIndex < (colorizer.Groups[groupIndex].Classes?.Length ?? 0))
            colorizer.Groups[groupIndex].Classes[classIndex].Color = color;
        }
      }, RasterLayerRes.ErrorMovingSelectedValues);
      _enableDragdrop = true;
    }

    #endregion
  }
}
