using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
  /// <summary>
  /// The ranges of the layers and tables a range page edits: one RangeLayer a member, with the ranges its
  /// definition holds (RangeFields) and the numeric fields a new range can use (OtherFields).
  /// </summary>
  internal class RangeSliderFieldInfoViewModel : PropertyChangedBase, IDisposable
  {
    private readonly List<MapMember> _members;
    private readonly ObservableCollection<RangeLayer> _rangeLayers = new ObservableCollection<RangeLayer>();
    private CancellationTokenSource _calculateCancellation = new CancellationTokenSource();
    private bool _rangeWasEdited;
    private bool _isEditing;

    public RangeSliderFieldInfoViewModel(List<MapMember> members)
    {
      _members = members ?? new List<MapMember>();
      CancelCalculateCmd = new RelayCommand(() => _calculateCancellation?.Cancel(), false);
    }

    public ObservableCollection<RangeLayer> RangeLayers => _rangeLayers;

    /// <summary>True once a range was changed on the page; the page takes it as its modified state.</summary>
    public bool RangeWasEdited
    {
      get { return _rangeWasEdited; }
      set { SetProperty(ref _rangeWasEdited, value, () => RangeWasEdited); }
    }

    /// <summary>True while a range's values are being typed in.</summary>
    public bool IsEditing
    {
      get { return _isEditing; }
      set { SetProperty(ref _isEditing, value, () => IsEditing); }
    }

    /// <summary>Stops reading the members' fields.</summary>
    public ICommand CancelCalculateCmd { get; }

    /// <summary>
    /// Reads the numeric fields of the members that have fields; each such member gets its range layer,
    /// with those fields as the ones a new range can use.
    /// </summary>
    public async Task Initialize()
    {
      var token = _calculateCancellation.Token;
      var layers = await QueuedTask.Run(() =>
      {
        var result = new List<RangeLayer>();
        foreach (var member in _members)
        {
          if (token.IsCancellationRequested)
            break;
          if (member is not IDisplayTable displayTable)
            continue;
          var fields = displayTable.GetFieldDescriptions()?.Where(f => IsNumeric(f.Type)).ToList();
          if (fields == null || fields.Count == 0)
            continue;
          var rangeLayer = new RangeLayer { URI = member.URI, Name = member.Name };
          foreach (var field in fields)
            rangeLayer.OtherFields.Add(new RangeField { FieldName = field.Name });
          result.Add(rangeLayer);
        }
        return result;
      });
      foreach (var rangeLayer in layers)
        _rangeLayers.Add(rangeLayer);
    }

    private static bool IsNumeric(FieldType type) =>
      type == FieldType.SmallInteger || type == FieldType.Integer || type == FieldType.BigInteger ||
      type == FieldType.Single || type == FieldType.Double;

    /// <summary>
    /// Takes the ranges a member's definition holds (a feature layer's table, a raster, mosaic or scene
    /// layer, a standalone table) and its active range; a member with ranges and no range layer yet gets one.
    /// </summary>
    public void UpdateFromLayerDefinition(CIMDefinition definition, string uri)
    {
      if (definition == null)
        return;
      CIMRangeDefinition[] rangeDefinitions = null;
      string activeRangeName = null;
      switch (definition)
      {
        case ICIMBasicFeatureLayer featureLayer when featureLayer.FeatureTable is CIMDisplayTable table:
          rangeDefinitions = table.RangeDefinitions;
          activeRangeName = table.ActiveRangeName;
          break;
        case CIMRasterLayer rasterLayer:
          rangeDefinitions = rasterLayer.RangeDefinitions;
          activeRangeName = rasterLayer.ActiveRangeName;
          break;
        case CIMMosaicLayer mosaicLayer:
          rangeDefinitions = mosaicLayer.RangeDefinitions;
          activeRangeName = mosaicLayer.ActiveRangeName;
          break;
        case CIMStandaloneTable standaloneTable:
          rangeDefinitions = standaloneTable.RangeDefinitions;
          activeRangeName = standaloneTable.ActiveRangeName;
          break;
        case CIMIndexedSceneLayer sceneLayer:
          rangeDefinitions = sceneLayer.RangeDefinitions;
          activeRangeName = sceneLayer.ActiveRangeName;
          break;
      }

      var rangeLayer = _rangeLayers.FirstOrDefault(l => l.URI == uri);
      if (rangeLayer == null)
      {
        if (rangeDefinitions == null || rangeDefinitions.Length == 0)
          return;
        rangeLayer = new RangeLayer { URI = uri, Name = definition.Name };
        _rangeLayers.Add(rangeLayer);
      }

      rangeLayer.RangeFields.Clear();
      foreach (var rangeDefinition in rangeDefinitions ?? new CIMRangeDefinition[0])
      {
        if (rangeDefinition == null)
          continue;
        rangeLayer.RangeFields.Add(new RangeField
        {
          RangeName = rangeDefinition.Name,
          FieldName = rangeDefinition.FieldName,
          EndField = string.IsNullOrEmpty(rangeDefinition.EndFieldName) ? null : new RangeField { FieldName = rangeDefinition.EndFieldName },
          IsExclusion = rangeDefinition.IsExclusion,
          IrregularStep = rangeDefinition.UniqueValues != null,
          StepUniqueValues = rangeDefinition.UniqueValues,
          RangeMin = rangeDefinition.CurrentRange?.Min ?? double.NaN,
          RangeMax = rangeDefinition.CurrentRange?.Max ?? double.NaN,
          ExtentMin = rangeDefinition.CustomFullExtent?.Min ?? double.NaN,
          ExtentMax = rangeDefinition.CustomFullExtent?.Max ?? double.NaN,
          AliasExpression = rangeDefinition.AliasExpressionInfo,
        });
      }
      rangeLayer.ActiveRangeName = activeRangeName ?? string.Empty;
    }

    /// <summary>
    /// Takes the current ranges the map view shows for the members' ranges; a range the view has a current
    /// range for becomes its layer's active range.
    /// </summary>
    public void UpdateFromLayerRanges(CIMLayerRange[] ranges)
    {
      if (ranges == null)
        return;
      foreach (var range in ranges.Where(r => r != null))
      {
        var rangeLayer = _rangeLayers.FirstOrDefault(l => l.URI == range.LayerURI);
        var rangeField = rangeLayer?.RangeFields.FirstOrDefault(f => string.Compare(f.RangeName, range.RangeName, true) == 0);
        if (rangeField == null)
          continue;
        rangeField.IsExclusion = range.IsExclusion;
        if (range.CurrentRange != null)
        {
          rangeField.RangeMin = range.CurrentRange.Min;
          rangeField.RangeMax = range.CurrentRange.Max;
          rangeLayer.ActiveRangeName = rangeField.RangeName;
        }
      }
    }

    /// <summary>
    /// A range over an alias expression is named by the expression's title where it names no field.
    /// </summary>
    public Task SetAliasExpressionFields()
    {
      foreach (var rangeField in _rangeLayers.SelectMany(l => l.RangeFields))
      {
        if (string.IsNullOrEmpty(rangeField.FieldName) && rangeField.AliasExpression != null)
          rangeField.FieldName = rangeField.AliasExpression.Title;
      }
      return Task.CompletedTask;
    }

    /// <summary>
    /// Hands the edited ranges to the active map view: each of its layer ranges that a range layer holds
    /// takes that range's current values and exclusion, and the layers' active ranges become its active ones.
    /// </summary>
    public Task SetRangesToView()
    {
      var infos = MappingModule.ActiveMapViewInternal?.Controls?.FieldRangeInfos;
      if (infos == null)
        return Task.CompletedTask;
      foreach (var info in infos.Where(i => i?.LayerRange != null))
      {
        var rangeLayer = _rangeLayers.FirstOrDefault(l => l.URI == info.LayerURI);
        var rangeField = rangeLayer?.RangeFields.FirstOrDefault(f => string.Compare(f.RangeName, info.RangeName, true) == 0);
        if (rangeField == null)
          continue;
        info.IsExclusion = rangeField.IsExclusion;
        info.RangeMin = rangeField.RangeMin;
        info.RangeMax = rangeField.RangeMax;
        info.IsActiveRange = rangeField.IsActiveRange;
      }
      return Task.CompletedTask;
    }

    public void Dispose()
    {
      _calculateCancellation?.Dispose();
      _calculateCancellation = null;
    }
  }
}
