/*
 * Static helpers that write map property edits to the project and roll them back.
 * CommitUpdatedMapDefinitionsAsync writes layer definitions first and turns the camera of one view
 * per map whose 2D rotation changed. It then writes metadata, raises a metadata edit event, writes
 * the map definitions and returns the views it turned. CommitOriginalMapDefinitions takes that
 * list and the original XML and restores them, writing layer definitions last. Both take maps,
 * definitions, metadata and hints as parallel lists in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  public static class MapPropertyPageHelpers
  {
    /// <summary>The catalog's module, which writes the metadata of maps and map members.</summary>
    internal static Catalog.IInternalCatalogMetadata CatalogMetadata =>
      (Catalog.IInternalCatalogMetadata)ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_geodatabase_module");

    /// <summary>
    /// Does nothing for null or empty input; otherwise it builds parallel arrays in the
    /// dictionary's enumeration order, one entry per layer, taking the map path from the layer's
    /// own map and setting the override-removal flag to false for every layer.
    /// </summary>
    internal static async Task UpdateLayerDefinitions(int repositoryID, Dictionary<Layer, string> layerDefinitions)
    {
      if (layerDefinitions != null && layerDefinitions.Count > 0)
      {
        List<string> layerURIs = new List<string>();
        List<string> layerDefinitionsToModify = new List<string>();
        List<string> mapPaths = new List<string>();
        List<bool> removeCIMOverridesFlag = new List<bool>();

        foreach(KeyValuePair<Layer, string> layerDefinition in layerDefinitions)
        {
          layerURIs.Add(layerDefinition.Key.URI);
          layerDefinitionsToModify.Add(layerDefinition.Value);
          mapPaths.Add(layerDefinition.Key.Map.URI);
          removeCIMOverridesFlag.Add(false);
        }

        await MappingModule.Internal.UpdateLayerDefinitionsAsync(repositoryID, mapPaths.ToArray(), layerURIs.ToArray(), layerDefinitionsToModify.ToArray(), removeCIMOverridesFlag.ToArray(), Progressor.None);
      }
    }

    /// <summary>
    /// Null in, null out; otherwise each map's URI, in the same order.
    /// </summary>
    internal static string[] GetMapPaths(IList<Map> maps)
    {
      if (maps == null)
        return null;

      string[] mapPaths = new string[maps.Count];
      for (int i = 0; i < maps.Count; i++)
      {
        mapPaths[i] = maps[i].URI;
      }

      return mapPaths;
    }

    internal static async Task<List<MapViewInternal>> CommitUpdatedMapDefinitionsAsync(int repositoryID,
      Dictionary<Layer, string> layerDefinitions,
      List<Map> maps, List<ArcGIS.Core.CIM.CIMMap> mapDefs, List<string> metadataXMLs, Dictionary<string, double> mapRotations,
                                                                                       List<MapUpdateHint> mapUpdateHints)
    {
      // Returns null when there are no maps, and nothing is written in that case.
      if (maps != null && maps.Count > 0)
      {
        List<MapViewInternal> originalMapViews = new List<MapViewInternal>();
        try
        {
          await UpdateLayerDefinitions(repositoryID, layerDefinitions);

          string[] mapPaths = GetMapPaths(maps);

          string lastMDXML = string.Empty;
          string lastMDPath = string.Empty;

          // Without an active view this is false, so only non-layout views are considered below.
          bool isActiveLayoutView = MappingModule.ActiveMapViewInternal?.IsLayout ?? false;

          for (int i = 0; i < maps.Count; i++)
          {
            lastMDXML = metadataXMLs[i];
            lastMDPath = mapPaths[i];

            // The active view wins when it shows this map; otherwise the first ready view of the
            // same kind as the active one, layout or not, is used. Maps with no such view keep
            // their camera.
            MapViewInternal updateView = null;

            //Is the active map view?
            if(MappingModule.ActiveMapViewInternal?.Map == maps[i])
              updateView = MappingModule.ActiveMapViewInternal;

            //Is a non-active map view
            if (updateView == null)
              updateView = MappingModule.GetMapViewsInternal(maps[i]).FirstOrDefault(x => x.IsReady && x.IsLayout == isActiveLayoutView);

            if (updateView != null)
            {
              // Scene maps are skipped, and so are maps whose edited rotation equals the one
              // recorded at initialization; mapRotations must contain every map's URI or this
              // lookup throws.
              if (mapDefs[i].DefaultViewingMode != ArcGIS.Core.CIM.MapViewingMode.SceneGlobal &&
                  mapDefs[i].DefaultViewingMode != ArcGIS.Core.CIM.MapViewingMode.SceneLocal &&
                  mapDefs[i].DefaultRotation != mapRotations[maps[i].URI])
              {
                MapViewInternal view = updateView;

                var camera = view.Camera;
                // The heading is the negated rotation: a DefaultRotation of 45 sets a heading of
                // -45, the reverse of how InitializeAsync derived rotation from heading.
                camera.Heading = mapDefs[i].DefaultRotation * -1;
                view.Camera = camera;

                originalMapViews.Add(view);
              }
            }
          }
          
          // All metadata is written in one call; the event then carries only the last map's path
          // and XML.
          await CatalogMetadata.UpdateMetadatasAysnc(repositoryID, mapPaths, metadataXMLs.ToArray(), Progressor.None);
          MetadataEditEvent.Publish(new MetadataEditEventArgs(MetadataEditEventAction.Update) {Path = lastMDPath, Metadata = lastMDXML, IsFromEditor = true, Sender = MetadataEditEventArgs.SenderEnum.MapPropertyPage});

          // Map definitions are written last, with one hint per map.
          await MappingModule.Current.UpdateMapDefinitionsAsync(repositoryID, mapPaths, mapDefs.ToArray(), mapUpdateHints.ToArray(), Progressor.None);
        }
        catch (Exception)
        {
          throw;
        }

        // Only views whose camera was changed are in the returned list.
        return originalMapViews;
      }

      return null;
    }

    internal static async Task CommitOriginalMapDefinitions(int repositoryID, Dictionary<Layer, string> layerDefinitions,
                                                     List<Map> maps, List<string> mapXMLs, List<string> metadataXMLs, 
                                                     List<MapViewInternal> originalMapViews,
                                                     Dictionary<string, double> originalMapRotations, Dictionary<string, double> updatedMapRotations,
                                                     List<MapUpdateHint> mapUpdateHints)
    {
      if (maps != null && maps.Count > 0)
      {
        try
        {
          string[] mapPaths = GetMapPaths(maps);

          List<ArcGIS.Core.CIM.CIMMap> mapDefs = new List<ArcGIS.Core.CIM.CIMMap>();

          // The original XML is deserialized on the queued thread before any write.
          await QueuedTask.Run(() =>
          {
            foreach (string mapXML in mapXMLs)
            { 
              mapDefs.Add(ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.CIM.CIMMap>(mapXML, false));
            }
          });

          for (int i = 0; i < maps.Count; i++)
          {
            // A map gets its camera back only when its edited rotation differs from the original
            // and the earlier commit turned a view for that map.
            if (updatedMapRotations[maps[i].URI] != originalMapRotations[maps[i].URI])
            {
              MapViewInternal originalView = originalMapViews?.FirstOrDefault(x => x != null && x.Map == maps[i]);
              if (originalView != null)
              {
                if (originalView.Map == maps[i])
                {
                  var view = originalView;

                  var camera = view.Camera;
                  // Restores the heading from the original rotation: a rotation of 10 becomes a
                  // heading of -10.
                  camera.Heading = originalMapRotations[maps[i].URI] * -1;
                  view.Camera = camera;
                }
              }
            }
          }

          await CatalogMetadata.UpdateMetadatasAysnc(repositoryID, mapPaths, metadataXMLs.ToArray(), Progressor.None);
          // This event carries no path or metadata, unlike the one raised on commit.
          MetadataEditEvent.Publish(new MetadataEditEventArgs(MetadataEditEventAction.Update));

          await MappingModule.Current.UpdateMapDefinitionsAsync(repositoryID, mapPaths, mapDefs.ToArray(), mapUpdateHints.ToArray(), Progressor.None);

          // Layer definitions are restored after the maps, the reverse of the commit order.
          await UpdateLayerDefinitions(repositoryID, layerDefinitions);
        }
        catch (Exception)
        {
          throw;
        }
      }
    }
  }
}
