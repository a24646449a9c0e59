using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Linq;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses
{
  internal class MapLOIHelper
  {
    /// <summary>
    /// Returns the ID of the new layer, or -1 when there is no job, no LOI, or the added layer
    /// cannot be found by name.
    /// </summary>
    public static async Task<int> AddLOIToMapAsync(String path, String jobID, ArcGIS.Desktop.Mapping.Map map)
    {
      Job job = await WorkflowModule.GetManager<JobsManager>(path).GetJobAsync(jobID);
      Geometry jobLOI = null;

      //We want to show a view in all cases, so we return the LOI if it exists
      //and the job envelope if not.  If there are neither, we do not draw a layer at all.
      if (job != null)
      {
        //get aoi
        jobLOI = await job.GetJobLOIAsync(); //default to in meters
      }
      int jobLOIID = -1;

      if (jobLOI != null)
      {
        //Write as a temp FC
        string loiLayerCatalogPath = await job.CreateLOIFeatureClassAsync(Project.Current.DefaultGeodatabasePath);

        //Add shapefile as new Layer ("File Geodatabase Feature Class")
        ItemInfoValue info = new ItemInfoValue();
        string aoiName = string.Format(Resources.AOIMapName, job.Name);
        info.catalogPath = loiLayerCatalogPath;
        info.title = aoiName;
        string layerName = System.IO.Path.GetFileName(loiLayerCatalogPath);
        info.name = layerName;
        // Anything not multipoint is treated as a polygon layer here.
        var geomType = jobLOI.GeometryType;
        if (geomType == GeometryType.Multipoint)
        {
          //Legacy layer type
          info.type = "File Geodatabase Feature Class";
          info.typeID = "fgdb_fc_multipoint";
        }
        //Should be a Polygon
        else
        {
          //Legacy layer type
          info.type = "File Geodatabase Feature Class";
          info.typeID = "fgdb_fc_polygon";
        }

        //Send the add call to Pro
        await ((IInternalMap)map).AddItemInfosAsync(new ItemInfoValue[] { info }, -1);

        //Find the new layer and rename it to the custom name
        var newLayer = map.Layers.FirstOrDefault((l) => l.Name == layerName);
        if (newLayer != null)
        {
          //Override the rename check that will rename the underlying FC for a temp layer
          await ((IInternalMapMember)newLayer).RenameAsync(aoiName, Progressor.None);

          //Set the LOI Renderer
          var loiLayer = newLayer as FeatureLayer;
          if (loiLayer != null)
          {
            var renderer = GetRenderer(geomType);
            await ((IInternalFeatureRendererInfo)loiLayer).SetRendererAsync(renderer);
            // SetEditable has to run on the QueuedTask thread, so it is queued there.
            await QueuedTask.Run(() => { loiLayer.SetEditable(false); });
          }
          // This ID is what RemoveLOIAsync takes as layerID.
          return ((IInternalMapMember)newLayer).ID;
        }
      }
      return jobLOIID;
    }

    public static async Task RemoveLOIAsync(String path, String jobID, int layerID)
    {
      try
      {
        //Remove the temporary layer shapefile
        var jobsManager = WorkflowModule.GetManager<JobsManager>(path);
        // Failures are only logged, so a leftover temporary layer never stops the caller.
        await jobsManager.DeleteTemporaryLOIAsync(jobID, layerID);
      }
      catch (Exception ex)
      {
        Logger.Log(() => { return "Failed to delete temporary LOI FC: " + ex.ToString(); });
      }
    }

    //Helper to return a specific renderer based on geometry
    private static CIMSimpleRenderer GetRenderer(GeometryType geomType)
    {
      //Legacy colors (from LayerFile)
      CIMRGBColor color_RedPin = new CIMRGBColor() { R = 199, G = 85, B = 46 };
      // Same color as the border, with Alpha 50 for a translucent fill.
      CIMRGBColor color_RedBoundaryShadeBlueFill = new CIMRGBColor() { R = 199, G = 85, B = 46, Alpha = 50 };

      var blueFill = new CIMSolidFill()
      {  
        Enable = true,
        ColorLocked = false,
        Color = color_RedBoundaryShadeBlueFill
      };
      var redBorderStroke = new CIMSolidStroke()
      { 
        Enable = true,
        ColorLocked = false,
        Color = color_RedPin,
        Width = 2
      };
      //Draw the diagonal lines
      var fill = SymbolUtil.DefaultHatchFill(color_RedBoundaryShadeBlueFill, rotation: 45, spacing: 4);
      
      //Construct the symbol
      CIMSymbol lineSymbol = null;
      if(geomType == GeometryType.Polygon)
      {
        lineSymbol = new CIMPolygonSymbol { SymbolLayers = new CIMSymbolLayer[] { redBorderStroke, fill } };
      }
      // A plain if, not else-if, so polygons fall through; a polygon keeps its symbol because none
      // of the later branches match it.
      if (geomType == GeometryType.Point || geomType == GeometryType.Multipoint)
      { 
        // .Result blocks the calling thread until the queued task finishes.
        lineSymbol = QueuedTask.Run(()=> SymbolFactory.Instance.ConstructPointSymbol(color_RedPin, 10, SimpleMarkerStyle.Circle)).Result;
      }
      else if (geomType == GeometryType.Polyline)
      {
        lineSymbol = new CIMLineSymbol { SymbolLayers = new CIMSymbolLayer[] { redBorderStroke } };
      }
      // For any other geometry type the symbol stays null.
      CIMSymbolReference symbolRef = new CIMSymbolReference() { Symbol = lineSymbol };
      var renderer = new CIMSimpleRenderer() { Symbol = symbolRef };

      return renderer;
    }
  }
}
