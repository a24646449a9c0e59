using System;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>The path of the table a feature layer shows; null for a layer without one. Must run on the MCT.</summary>
    public Uri GetPath()
    {
      using (var table = (this as BasicFeatureLayer)?.GetTable())
        return table?.GetPath();
    }
  }
}
