using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class BasicFeatureLayer
  {
    /// <summary>Removes every definition query of the layer; none stays in force.</summary>
    public void RemoveAllDefinitionQueries() => MappingHelpers.SetDefinitionFilters(this, null, null);
  }
}
