using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Observable holder for one count column; each public setter goes through SetProperty so bound
  /// views get a change notification.
  /// </summary>
  internal class TemplateFeatureCountField: PropertyChangedBase
  {
    private string _featureClassName = string.Empty;
    private string _nameInTable = string.Empty;
    private string _expressionText = string.Empty;
    private LrsLayerInfo _layer;
    private bool _hasError = false;

    /// <summary>
    /// Leaves Layer null and the three strings empty until they are set.
    /// </summary>
    internal TemplateFeatureCountField() { }

    internal TemplateFeatureCountField(LrsLayerInfo layer, string featureClass, string nameInTable, string expressionText)
    {
      // Assigns the fields directly, so building an instance raises no change notifications.
      _layer = layer;
      _featureClassName = featureClass;
      _nameInTable = nameInTable;
      _expressionText = expressionText;
    }
    internal LrsLayerInfo Layer
    {
      get { return _layer; }
      // Layer is internal, so only code inside this assembly can read or change it.
      set { SetProperty(ref _layer, value, nameof(Layer)); }
    }

    /// <summary>
    /// The feature class name that the route count will be calculated for.
    /// </summary>
    public string FeatureClassName
    {
      get { return _featureClassName; }
      set { SetProperty(ref _featureClassName, value, nameof(FeatureClassName)); }
    }

    /// <summary>
    /// The name of the field in the route templates table that will hold the route count
    /// </summary>
    public string NameInTable
    {
      get { return _nameInTable; }
      set { SetProperty(ref _nameInTable, value, nameof(NameInTable)); }
    }

    /// <summary>
    /// The expression that can be calculated by the calculation engine. This is one or more fields, 
    /// separated by a plus symbol. For example FIELD_X + FIELD_Y + FIELD_Z. 
    /// </summary>
    public string ExpressionText
    {
      get { return _expressionText; }
      set { SetProperty(ref _expressionText, value, nameof(ExpressionText)); }
    }
    /// <summary>
    /// Whether the combination of feature class, field and expression is invalid.
    /// </summary>
    public bool HasError
    {
      get { return _hasError; }
      // Nothing in this class computes the flag; callers set it after checking the feature class,
      // field and expression together.
      set { SetProperty(ref _hasError, value, nameof(HasError)); }
    }
  }
}
