using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A property of an entity or relationship type as the load table caches the data model: its name, field
  /// type (field type codes, as the graph gives them), geometry type, and whether the load adds it or
  /// shows it as the type's display property.
  /// </summary>
  public class GraphPropertyInfoModel : PropertyChangedBase
  {
    private string _name;
    private SupportedEsriFieldType _type;
    private SupportedMitaDorType _geometry;
    private bool _isNewProperty;
    private bool _isDisplayProperty;

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public SupportedEsriFieldType Type
    {
      get => _type;
      set => SetProperty(ref _type, value);
    }

    /// <summary>The geometry type of a geometry property; None for the others.</summary>
    public SupportedMitaDorType Geometry
    {
      get => _geometry;
      set => SetProperty(ref _geometry, value);
    }

    /// <summary>A property the load adds to the type; the schema's own properties are not.</summary>
    public bool IsNewProperty
    {
      get => _isNewProperty;
      set => SetProperty(ref _isNewProperty, value);
    }

    public bool IsDisplayProperty
    {
      get => _isDisplayProperty;
      set => SetProperty(ref _isDisplayProperty, value);
    }
  }
}
