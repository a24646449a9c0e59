using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using esriSpatialRelEnum = ArcGIS.Core.CIM.esriSpatialRelEnum;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// The feature on feature rule's members its constructor calls: the commands, the primary (the rules pane's table) and the
  /// secondary feature class (chosen among the workspace's feature classes), and the error number and message looked up
  /// for the two geometry types, the spatial relation, the tolerance and the inversion of its check parameters.
  /// </summary>
  internal partial class FeatureOnFeatureRuleViewModel
  {
    private RelayCommand _listDatasetsCmd;
    private RelayCommand _selectionChangedCmd;
    private RelayCommand _paneLoadedCmd;
    private GeometryType _primaryGeometryType;
    private GeometryType _secondaryGeometryType;
    private readonly System.Collections.Generic.Dictionary<string, GeometryType> _featureClassGeometryTypes = new System.Collections.Generic.Dictionary<string, GeometryType>();
    private string _scriptExpression;
    private bool _isInitialized;

    public ICommand ListDatasetsCommand => _listDatasetsCmd;
    public ICommand SelectionChangedCommand => _selectionChangedCmd;
    public ICommand PaneLoadedCommand => _paneLoadedCmd;

    /// <summary>The names of the workspace's feature classes the rule can compare with (filled by the list command).</summary>
    public System.Collections.Generic.IEnumerable<string> FeatureClassesToCompare => _dataConnections.Keys;

    /// <summary>Base properties other than the name, the filter and the triggers don't mark the rule modified.</summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != "Name" && e.PropertyName != "Filter" && e.PropertyName != "Insert" && e.PropertyName != "Update" &&
          e.PropertyName != "Delete" && this.IsBaseProperty(e.PropertyName))
        return;
      if (e.PropertyName is "Name" or "Filter" or "Insert" or "Update" or "Delete")
        NotifyPropertyChanged("IsRuleValid");
      if (EditState == DesignViewEditState.Unmodified)
        EditState = DesignViewEditState.Modified;
    }

    /// <summary>
    /// The error number and message of the primary and secondary geometry types under the check parameters' spatial relation
    /// (its name as the parameters keep it), tolerance (a search distance above 0 gives the envelope errors) and inversion;
    /// nothing changes while no error stands for them (no secondary feature class chosen yet).
    /// </summary>
    private void SetErrorDescriptionAndNumber()
    {
      var parameters = CheckParameters.Parameters;
      var relation = (parameters.TryGetValue(_checkParameterKeys[4], out var value) ? value?.ToString() : null) switch
      {
        "contains" => esriSpatialRelEnum.esriSpatialRelContains,
        "crosses" => esriSpatialRelEnum.esriSpatialRelCrosses,
        "intersects" => esriSpatialRelEnum.esriSpatialRelIntersects,
        "overlaps" => esriSpatialRelEnum.esriSpatialRelOverlaps,
        "touches" => esriSpatialRelEnum.esriSpatialRelTouches,
        "within" => esriSpatialRelEnum.esriSpatialRelWithin,
        "relation" => esriSpatialRelEnum.esriSpatialRelRelation,
        _ => esriSpatialRelEnum.esriSpatialRelUndefined,
      };
      double.TryParse(parameters.TryGetValue(_checkParameterKeys[6], out value) ? value?.ToString() : null, out double tolerance);
      bool.TryParse(parameters.TryGetValue(_checkParameterKeys[8], out value) ? value?.ToString() : null, out bool invert);
      int toleranceFlag = relation == esriSpatialRelEnum.esriSpatialRelIntersects && tolerance > 0 ? 0 : -1;
      if (_errorInfo.TryGetValue(new Tuple<GeometryType, GeometryType, esriSpatialRelEnum, int, bool>(_primaryGeometryType, _secondaryGeometryType, relation, toleranceFlag, invert), out var error))
      {
        ErrorNumber = error.Item1;
        ErrorMessage = error.Item2;
      }
    }

    /// <summary>The primary feature class is the rules pane's table: its geometry type and tolerance unit.</summary>
    private void SetPrimaryFeatureClassProperties()
    {
      var design = RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key);
      if (design == null)
        return;
      var tableProperties = design.SourceTableProperties;
      _primaryGeometryType = tableProperties.GeometryType;
      _toleranceUnits.Clear();
      if (tableProperties.ToleranceUnit != null)
        _toleranceUnits.Add(tableProperties.ToleranceUnit);
    }

    /// <summary>The workspace's feature classes (not the validation error tables) with their data connections.</summary>
    private async Task PopulateFeatureClassesToCompare()
    {
      var workspace = RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key)?.ParentWorkspace.WorkspaceConnection;
      if (workspace == null)
        return;
      var datasets = await ((IDesignViewItem)MappingModule.Current).QueryWorkspaceDEDatasetsAsync(workspace, false);
      _dataConnections.Clear();
      _featureClassGeometryTypes.Clear();
      foreach (var dataset in datasets.Where(dataset => dataset.GeometryType != mitaDorType.mitaDorNull && !RevUtils.IsValidationErrorTable(dataset)))
      {
        _dataConnections[dataset.Name] = await DesignViewUtil.GetDataConnectionFromWorkspaceByNameAsync(workspace, dataset.Name);
        _featureClassGeometryTypes[dataset.Name] = dataset.GeometryType switch
        {
          mitaDorType.mitaDorPoint => GeometryType.Point,
          mitaDorType.mitaDorMultipoint => GeometryType.Multipoint,
          mitaDorType.mitaDorPolyline => GeometryType.Polyline,
          mitaDorType.mitaDorPolygon => GeometryType.Polygon,
          _ => GeometryType.Unknown,
        };
      }
      NotifyPropertyChanged("FeatureClassesToCompare");
    }

    /// <summary>A feature class to compare was chosen (by name): it becomes the rule's secondary feature class.</summary>
    private Task SelectionChanged(object eventArgs)
    {
      var name = (eventArgs as SelectionChangedEventArgs)?.AddedItems.OfType<string>().FirstOrDefault();
      if (name == null || !_dataConnections.TryGetValue(name, out var dataConnection))
        return Task.CompletedTask;
      _secondaryDataConnectionXML = dataConnection;
      _featureClassGeometryTypes.TryGetValue(name, out _secondaryGeometryType);
      CheckParameters.Parameters[_checkParameterKeys[1]] = dataConnection;
      SetErrorDescriptionAndNumber();
      if (EditState == DesignViewEditState.Unmodified)
        EditState = DesignViewEditState.Modified;
      return Task.CompletedTask;
    }

    private async Task InitializeAsync()
    {
      if (_isInitialized)
        return;
      if (string.IsNullOrEmpty(_scriptExpression))
        _scriptExpression = await DesignViewUtil.GetReviewerArcadeScriptExpressionAsync(ArcGIS.Desktop.Internal.Mapping.ReviewerRuleType.FeatureOnFeatureRule, Type);
      if (string.Compare(Expression, _scriptExpression, StringComparison.CurrentCultureIgnoreCase) != 0)
      {
        Expression = _scriptExpression;
        _isInitialized = true;
      }
    }

    public string Error => IsRuleValid ? null : InvalidValidationError;

    public string this[string columnName] => columnName == "Name" && string.IsNullOrEmpty(Name) ? DesignViewRes.AttributeRuleNameRequired : null;
  }
}
