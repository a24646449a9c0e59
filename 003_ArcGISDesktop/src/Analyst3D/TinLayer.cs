/*
 * Loads renderers for a TIN layer from its CIMTinLayer definition into the base class's renderer
 * and XML caches. It has no show-resolution override, so QueryShowResolution gives the base's
 * false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq.Expressions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  internal class TinLayer : SurfaceLayer
  {
    /// <summary>
    /// Throws when the definition is missing or not a TIN layer, and returns null when it has no
    /// renderers. An empty renderer array leaves the earlier XML snapshot unchanged. Outside test
    /// mode, later calls return the cached array without querying.
    /// </summary>
    public override async Task<CIMTinRenderer[]> QueryRenderers()
    {
      if (FrameworkApplication.TestMode)
      {
        var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
        if (cimDef == null)
          throw new Exception("Error querying renderer");

        CIMTinLayer tinLayer = cimDef as CIMTinLayer;
        if (tinLayer == null)
          throw new Exception("Error querying renderer");

        if (tinLayer.Renderers == null)
          return null;

        // init renderer xmls for undo
        List<string> rendererXMLList = new List<string>();
        foreach (var renderer in tinLayer.Renderers)
        {
          string xml = await Util.SerializeCIMObjectAsync(renderer);
          rendererXMLList.Add(xml);
        }

        if (rendererXMLList.Count > 0)
          this._rendererXMLs = rendererXMLList.ToArray();

        return tinLayer.Renderers;
      }
      else
      {
        if (this._renderers != null)
          return _renderers;

        var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
        if (cimDef == null)
          throw new Exception("Error querying renderer");

        CIMTinLayer tinLayer = cimDef as CIMTinLayer;
        if (tinLayer == null)
          throw new Exception("Error querying renderer");

        if (tinLayer.Renderers == null)
          return null;

        // init renderer xmls for undo
        List<string> rendererXMLList = new List<string>();
        foreach (var renderer in tinLayer.Renderers)
        {
          string xml = await Util.SerializeCIMObjectAsync(renderer);
          rendererXMLList.Add(xml);
        }

        if (rendererXMLList.Count > 0)
          this._rendererXMLs = rendererXMLList.ToArray();

        this._renderers = tinLayer.Renderers;
        return tinLayer.Renderers;
      }
    }
  }
}
