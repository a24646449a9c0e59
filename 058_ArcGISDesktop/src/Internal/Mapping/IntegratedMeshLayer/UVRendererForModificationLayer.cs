using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.IntegratedMeshLayer
{
  /// <summary>
  /// The drawing of a mesh's modification layer: a unique value renderer on the modifier field, one class for each
  /// modification type.
  /// </summary>
  internal class UVRendererForModificationLayer : UniqueValueRendererDefinition
  {
    public UVRendererForModificationLayer() : base(new List<string> { IntegratedMeshRes.ModifierFieldName }) { }
  }
}
