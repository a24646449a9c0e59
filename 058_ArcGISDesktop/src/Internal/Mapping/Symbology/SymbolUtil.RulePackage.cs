using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class SymbolUtil
  {
    /// <summary>
    /// The input geometry type and the attributes of the rule package behind a procedural symbol layer,
    /// as the style engine reads them (on the queued thread).
    /// </summary>
    public static Task<Tuple<mitaDorType, IRulePackageAttribute[]>> GetUIPropsFromProcSymLayerAsync(CIMProceduralSymbolLayer proceduralSymbolLayer) =>
      QueuedTask.Run(() =>
      {
        MappingModule.Current.StyleService.GetUIPropsFromProcSymLayer(
          MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(proceduralSymbolLayer), out var inputGeomType, out var attrs);
        return Tuple.Create(inputGeomType, attrs);
      });
  }
}
