/*
 * Supplies terrain-layer renderers and the show-resolution flag from the layer's CIMTerrainLayer
 * definition. It fills the base class's renderer and XML caches the same way the LAS dataset layer
 * does, and those caches back later renderer updates and undo.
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
  internal class TerrainLayer : SurfaceLayer
  {
    public TerrainLayer()
    {
      var module = FrameworkApplication.FindModule("esri_analyst3D_module");
    }

    /// <summary>
    /// Throws when the definition is missing or not a terrain layer, and returns null without
    /// touching the caches when it has no renderers. Outside test mode the first successful result
    /// is cached in _renderers and returned on later calls. In test mode every call re-reads the
    /// definition.
    /// </summary>
    public override async Task<CIMTinRenderer[]> QueryRenderers()
    {
      if (FrameworkApplication.TestMode)
      {
        var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
        if (cimDef == null)
          throw new Exception("Error querying renderer");

        CIMTerrainLayer terrainLayer = cimDef as CIMTerrainLayer;
        if (terrainLayer == null)
          throw new Exception("Error querying renderer");

        if (terrainLayer.Renderers == null)
          return null;

        // init renderer xmls for undo
        List<string> rendererXMLList = new List<string>();
        foreach (var renderer in terrainLayer.Renderers)
        {
          string xml = await Util.SerializeCIMObjectAsync(renderer);
          rendererXMLList.Add(xml);
        }

        if (rendererXMLList.Count > 0)
          this._rendererXMLs = rendererXMLList.ToArray();

        return terrainLayer.Renderers;
      }
      else
      {
        if(this._renderers != null)
          return _renderers;

        var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
        if (cimDef == null)
          throw new Exception("Error querying renderer");

        CIMTerrainLayer terrainLayer = cimDef as CIMTerrainLayer;
        if (terrainLayer == null)
          throw new Exception("Error querying renderer");

        if (terrainLayer.Renderers == null)
          return null;

        // init renderer xmls for undo
        List<string> rendererXMLList = new List<string>();
        foreach (var renderer in terrainLayer.Renderers)
        {
          string xml = await Util.SerializeCIMObjectAsync(renderer);
          rendererXMLList.Add(xml);
        }

        if(rendererXMLList.Count > 0)
          this._rendererXMLs = rendererXMLList.ToArray();

        this._renderers = terrainLayer.Renderers;
        return terrainLayer.Renderers;
      }
    }

    /// <summary>
    /// Gives false when the definition is null or not a terrain layer.
    /// </summary>
    public override async Task<bool> QueryShowResolution()
    {
      bool showResolution = false;
      var cimDef = await (this as IInternalLayer).QueryCIMDefinitionAsync();
      CIMTerrainLayer terrainLayer = cimDef as CIMTerrainLayer;
      if (terrainLayer != null)
      {
        showResolution = terrainLayer.ShowResolution;
      }

      return showResolution;
    }
  }
}
