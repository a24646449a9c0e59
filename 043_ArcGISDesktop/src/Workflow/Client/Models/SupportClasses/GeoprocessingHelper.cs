/*
 * Prepares a table in the project's default geodatabase to hold a job location shape and returns
 * its full path. CreateFeatureClass opens the table named JobLocation plus the geometry type and
 * empties it, or, if the open fails, creates it with the management CreateFeatureClass
 * geoprocessing tool; it then inserts the given geometry. GeodatabaseFactory and ProjectPath can
 * be replaced so the workspace and path come from elsewhere.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    internal class GeoprocessingHelper : IGeoprocessingHelper
    {
        /// <summary>
        /// Returns null only when the geoprocessing tool fails; for example a Polygon geometry type
        /// gives a path ending in JobLocationPolygon. A null location leaves the table empty.
        /// </summary>
        public async Task<string> CreateFeatureClass(GeometryType geometryType, Geometry location, SpatialReference spatialReference)
        {
            var tableName = $"JobLocation{geometryType}";

            FeatureClass targetJobLocationFeatureClass = null;

            using (var projectWorkspace = GeodatabaseFactory())
            {
                try
                {
                    // The when filter catches only failures of the open itself; once the table is
                    // open, an exception from DeleteRows propagates to the caller.
                    try
                    {
                        targetJobLocationFeatureClass = projectWorkspace.OpenDataset<FeatureClass>(tableName);

                        var deleteQf = new QueryFilter();

                        targetJobLocationFeatureClass.DeleteRows(deleteQf);
                    }
                    catch (Exception ex) when (targetJobLocationFeatureClass == null)
                    {
                        //it doesn't exist
                        var parameters = Geoprocessing.MakeValueArray(ProjectPath(), tableName, geometryType.ToString(), null, null, null, spatialReference);

                        // The tool receives the geodatabase path, table name, geometry type and
                        // spatial reference, with the other parameters left null.
                        var result = await Geoprocessing.ExecuteToolAsync("management.CreateFeatureClass", parameters);

                        if (result.IsFailed)
                        {
                            Utilities.Logger.Log(() => $"Create Feature Class Failed", SystemMessageType.Debug, "CreateFeatureClass");
                            return null;
                        }

                        targetJobLocationFeatureClass = projectWorkspace.OpenDataset<FeatureClass>(tableName);
                    }

                    //insert job location feature / if we have one
                    if (location != null)
                    {
                        var definition = targetJobLocationFeatureClass.GetDefinition();

                        using (var rowBuffer = targetJobLocationFeatureClass.CreateRowBuffer())
                        {
                            rowBuffer[definition.GetShapeField()] = location;

                            targetJobLocationFeatureClass.CreateRow(rowBuffer);
                        }
                    }
                }
                finally
                {
                    // Disposes the feature class on every path, including the early return after a
                    // failed tool run.
                    targetJobLocationFeatureClass?.Dispose();
                }
            }

            return System.IO.Path.Combine(ProjectPath(), tableName);
        }

        /// <summary>
        /// By default opens the project's default file geodatabase; each CreateFeatureClass call
        /// gets a new Geodatabase and disposes it.
        /// </summary>
        public Func<Geodatabase> GeodatabaseFactory { private get; set; } = new Func<Geodatabase>(() => new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(Project.Current.DefaultGeodatabasePath))));

        public Func<string> ProjectPath { private get; set; } = new Func<string>(() => Project.Current.DefaultGeodatabasePath);
    }
}
