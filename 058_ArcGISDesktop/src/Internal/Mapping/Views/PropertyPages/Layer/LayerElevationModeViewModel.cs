using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Base of the elevation page's modes (on the ground, relative to a surface, ...): the mode's
  /// caption, description and image, and the feature heights the relative modes take from the
  /// geometries' Z values, a numeric field or an expression.
  /// </summary>
  internal abstract class LayerElevationModeViewModel : PropertyChangedBase
  {
    /// <summary>The expression that takes each feature's height from its geometry's Z values.</summary>
    internal const string GeometryZValuesExpression = "Shape.Z";

    /// <summary>False while the mode loads, so the values set then do not mark the page modified.</summary>
    protected bool _initialized;
    protected List<LayerElevationInfo> _layerElevationInfos;
    protected readonly string _differentValuesStr = LayerPropertyManagerRes.DifferentValues;
    protected ObservableCollection<string> _numericFieldsCollection = new ObservableCollection<string>();

    private bool _canUseGeometryZValues;
    private bool _canUseFieldOption;
    private bool _checkedGeometryZValues;
    private bool _checkedFieldOption;
    private string _selectedNumericField;
    private string _displayExpression = string.Empty;
    private double _verticalExaggeration;

    protected LayerElevationModeViewModel(string caption, string description, string imageName)
    {
      Caption = caption;
      Description = description;
      ImageName = imageName;
    }

    #region Properties

    public string Caption { get; }

    public string Description { get; }

    /// <summary>The key of the mode's image in the application's resources; empty for none.</summary>
    public string ImageName { get; }

    public ImageSource Image => string.IsNullOrEmpty(ImageName) ? null : ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.ImageResourceUtility.FindResourceImage(ImageName);

    internal abstract LayerElevationType ElevationType { get; }

    public ObservableCollection<string> NumericFieldsCollection => _numericFieldsCollection;

    public bool CanUseGeometryZValues
    {
      get => _canUseGeometryZValues;
      set => SetProperty(ref _canUseGeometryZValues, value, () => CanUseGeometryZValues);
    }

    public bool CanUseFieldOption
    {
      get => _canUseFieldOption;
      set => SetProperty(ref _canUseFieldOption, value, () => CanUseFieldOption);
    }

    /// <summary>Checking it gives every layer's features their Z values as heights.</summary>
    public bool CheckedGeometryZValues
    {
      get => _checkedGeometryZValues;
      set
      {
        if (SetProperty(ref _checkedGeometryZValues, value, () => CheckedGeometryZValues) && _initialized)
        {
          foreach (var info in _layerElevationInfos)
            ResetFeatureElevationExpressions(info, value);
          MarkPageModified();
        }
      }
    }

    public bool CheckedFieldOption
    {
      get => _checkedFieldOption;
      set
      {
        if (SetProperty(ref _checkedFieldOption, value, () => CheckedFieldOption) && _initialized && value && SelectedNumericField != null)
          SetFeatureElevationExpression(FieldExpression(SelectedNumericField));
      }
    }

    /// <summary>Picking a field gives the (single) layer's features that field's values as heights.</summary>
    public string SelectedNumericField
    {
      get => _selectedNumericField;
      set
      {
        if (SetProperty(ref _selectedNumericField, value, () => SelectedNumericField) && _initialized && value != null)
          SetFeatureElevationExpression(FieldExpression(value));
      }
    }

    public string DisplayExpression
    {
      get => _displayExpression;
      set
      {
        if (SetProperty(ref _displayExpression, value, () => DisplayExpression) && _initialized)
          SetFeatureElevationExpression(value);
      }
    }

    public double VerticalExaggeration
    {
      get => _verticalExaggeration;
      set
      {
        if (SetProperty(ref _verticalExaggeration, value, () => VerticalExaggeration) && _initialized)
        {
          foreach (var info in _layerElevationInfos)
            info.VerticalExaggeration = value;
          MarkPageModified();
        }
      }
    }

    #endregion

    /// <summary>Takes the infos of the layers the page edits.</summary>
    public virtual Task Initialize(List<LayerElevationInfo> infos, bool reset)
    {
      _layerElevationInfos = infos;
      return Task.CompletedTask;
    }

    /// <summary>
    /// Called when the mode is picked: it loads again from the infos, or, without initialize,
    /// first returns its values to their defaults.
    /// </summary>
    internal virtual Task ResetWhenSelected(bool initialize)
    {
      return Initialize(_layerElevationInfos, !initialize);
    }

    /// <summary>The layers' vertical exaggeration when they share one, else no exaggeration (1).</summary>
    protected void SetVerticalExaggeration()
    {
      if (_layerElevationInfos is null || _layerElevationInfos.Count == 0)
        return;
      var exaggerations = _layerElevationInfos.Select(x => x.VerticalExaggeration).Distinct().ToList();
      VerticalExaggeration = exaggerations.Count == 1 ? exaggerations[0] : 1;
    }

    /// <summary>The layer's features take their Z values as heights, or no heights of their own.</summary>
    protected void ResetFeatureElevationExpressions(LayerElevationInfo info, bool useGeometryZValues)
    {
      info.FeatureElevationExpression = useGeometryZValues ? GeometryZValuesExpression : string.Empty;
    }

    /// <summary>
    /// For a single layer: offers its Z values and numeric fields, and checks the option its
    /// expression names (after a reset, the Z values when the layer has them).
    /// </summary>
    protected Task InitExpressionsAndFieldOptions(bool reset)
    {
      var info = _layerElevationInfos.First();
      _numericFieldsCollection.Clear();
      foreach (var numericField in info.NumericFields)
        _numericFieldsCollection.Add(numericField);

      CanUseGeometryZValues = info.FeatureClassHasZ;
      CanUseFieldOption = _numericFieldsCollection.Count > 0;

      var expression = reset ? string.Empty : info.FeatureElevationExpression ?? string.Empty;
      if (expression.Length == 0)
      {
        CheckedGeometryZValues = CanUseGeometryZValues;
        ResetFeatureElevationExpressions(info, CheckedGeometryZValues);
        DisplayExpression = info.FeatureElevationExpression;
        return Task.CompletedTask;
      }

      DisplayExpression = expression;
      if (expression == GeometryZValuesExpression)
      {
        CheckedGeometryZValues = true;
        return Task.CompletedTask;
      }

      var field = _numericFieldsCollection.FirstOrDefault(x => FieldExpression(x) == expression);
      if (field != null)
      {
        CheckedFieldOption = true;
        SelectedNumericField = field;
      }
      return Task.CompletedTask;
    }

    private static string FieldExpression(string fieldName) => "[" + fieldName + "]";

    private void SetFeatureElevationExpression(string expression)
    {
      // A field or an expression gives heights to a single layer only.
      if (_layerElevationInfos is null || _layerElevationInfos.Count != 1)
        return;
      _layerElevationInfos[0].FeatureElevationExpression = expression;
      if (DisplayExpression != expression)
        DisplayExpression = expression;
      MarkPageModified();
    }

    private void MarkPageModified()
    {
      _layerElevationInfos?.FirstOrDefault()?.elevationViewModel?.SetPageModified();
    }
  }
}
