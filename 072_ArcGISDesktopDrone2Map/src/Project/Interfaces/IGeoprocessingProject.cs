/*
 * Declares how a project runs geoprocessing tools: one tool with an optional cancellation token,
 * returning a response, or a list of tools, returning only success.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Interfaces
{
  internal interface IGeoprocessingProject
  {
    string Name { get; }

    Task<GeoprocessingResponse> ExecuteGPToolAsync(GPToolInfo toolInfo, CancellationToken? token = null);

    /// <summary>
    /// By default the run uses RefreshProjectItems.
    /// </summary>
    Task<bool> ExecuteGPToolsAsync(IEnumerable<GPToolInfo> toolsList, GPExecuteToolFlags flags = GPExecuteToolFlags.RefreshProjectItems);
  }
}
