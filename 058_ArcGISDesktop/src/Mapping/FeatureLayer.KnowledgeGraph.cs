using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>The layer's label classes as its definition holds them now (on the worker thread).</summary>
    public IReadOnlyList<LabelClass> LabelClasses =>
      (GetDefinition() as CIMGeoFeatureLayerBase)?.LabelClasses?.Select(labelClass => new LabelClass(this, labelClass)).ToList()
      ?? new List<LabelClass>();
  }
}
