/*
 * A map tool that takes a point click and shows an HTML time-series popup for each space-time cube
 * feature under that point. On the QueuedTask thread it finds the features, then gets each layer's
 * view model from the module cache or builds and caches a new one. For each feature it reads the
 * LOCATION and ELEMENT fields, asks the view model for popup HTML and writes that to a temp_ file.
 * It then shows every file as one custom popup. The module deletes those temp files when the
 * project closes.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing.MapTool;
using MapTool = ArcGIS.Desktop.Internal.Editing.MapTool.MapTool;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal class TimeSeriesPopupFeatures : MapTool
    {
        public TimeSeriesPopupFeatures()
        {
            // A point sketch in map coordinates is what OnSketchCompleteAsync gets as the query
            // geometry.
            IsSketchTool = true;
            SketchType = SketchGeometryType.Point;
            SketchOutputMode = SketchOutputMode.Map;
        }

        protected override async Task<bool> OnSketchCompleteAsync(Geometry geometry)
        {
            var popups = await QueuedTask.Run(async () =>
            {
                // The result groups hit features by layer; each value is used below as a set of
                // object IDs.
                var popupForFlashing = ActiveMapView.GetFeatures(geometry, true, false);
                var list = new List<PopupContent>();
                foreach (var kvp in popupForFlashing.ToDictionary())
                { 
                    var layer = kvp.Key;
                    // The layer is used here without a type check, and a null view model from
                    // GetCurrentCubeVM makes the loop skip that layer.
                    var flyr = kvp.Key as Layer;

                    //Try to find the cached SpaceTimeCubeViewModel 
                    var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(flyr.URI);
                    //if it is not cached yet, create it and cache it
                    if (stcVM == null)
                    {
                        // Only a non-null view model is cached, so a layer that is not a cube is
                        // looked up again on the next click.
                        stcVM = await STCUtilities.GetCurrentCubeVM(flyr as FeatureLayer);
                        if (stcVM != null)
                        {
                            SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(flyr.URI, stcVM);
                        }
                    }
                    // A layer with no cube view model is skipped, and layers later in the
                    // dictionary are still processed.
                    if (stcVM == null)
                    {
                        continue;
                    }
                 
                    try
                    {

                        // A cube view model with no selected variable gives no popup for that
                        // layer.
                        if (stcVM.SelectedVariable == null)
                        {
                            continue;
                        }
                        var values = kvp.Value;

                        var fLayer = layer as FeatureLayer;
                        foreach (var f in values)
                        {
                            // The table is only needed to read the object ID field name, so it is
                            // disposed right after its definition is read.
                            var table = fLayer.GetTable();
                            var def = table.GetDefinition();
                            table.Dispose();
                            var fieldName = def.GetObjectIDField();
                            // Builds a clause such as OBJECTID = 5 and reads only the two fields
                            // that locate the feature's time series in the cube.
                            var queryFilter = new QueryFilter
                            {
                                WhereClause = $"{fieldName} = {f}",
                                SubFields = "LOCATION, ELEMENT"
                            };

                            long location_id, element_id;
                            // The using blocks release the cursor and row even when the loop moves
                            // on early with continue.
                            using (var cursor = fLayer.Search(queryFilter))
                            {
                                // If a feature cannot be found again, it is skipped and the
                                // remaining features are still processed.
                                if (!cursor.MoveNext())
                                {
                                    continue;
                                }
                                using (var current = cursor.Current)
                                {
                                    var locId = current["LOCATION"];
                                    location_id = System.Convert.ToInt64(locId);
                                    element_id = System.Convert.ToInt64(current["ELEMENT"]);
                                }
                            }
                            // The view model builds the HTML from the location and element pair,
                            // not from the object ID.
                            var htmlContent = await stcVM.GetPopupData(location_id, element_id);

                            // For a layer named Cube and location 12 the file is temp_Cube_12.html
                            // in the temp folder, so a second click on the same location
                            // overwrites the earlier file.
                            string htmlFileName = string.Format("temp_{0}_{1}.html", layer.Name, location_id);
                            string htmlPath = System.IO.Path.GetTempPath() + htmlFileName;
                            
                            System.IO.File.WriteAllText(htmlPath, htmlContent);
                            // Each feature gets its own popup entry, titled with the layer name
                            // and the location id.
                            list.Add(new PopupContent(new System.Uri(htmlPath), fLayer.Name + " " + location_id.ToString()));
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A failure stops the remaining features of this layer, shows the message
                        // on the UI thread and then goes on to the next layer.
                        ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() => MessageBox.Show(ex.Message));
                        string htmlFileName = string.Format("temp_{0}.html", layer.Name);
                        string htmlPath = System.IO.Path.GetTempPath() + htmlFileName;
                        if (System.IO.File.Exists(htmlPath))
                            System.IO.File.Delete(htmlPath);
                    }


                }

                // now flash the features that were found
                ActiveMapView.FlashFeature(popupForFlashing);

                // Flashing is done before the list is returned, so the features that were found
                // flash even if some of them produced no popup.
                return list;
            });

            // Runs after the QueuedTask completes and shows every popup collected from all layers
            // in one custom popup window.
            ActiveMapView.ShowCustomPopup(popups, null, true);
            return true;

        }

    }
}
