using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public partial class StandaloneTable
  {
    /// <summary>Whether the table shows one subtype of a subtype group table, as the engine last reported it.</summary>
    public bool IsSubtypeTable => System.Convert.ToBoolean(GetProperty(LayerProperty.IsSubtypeTable) ?? false);
  }
}
