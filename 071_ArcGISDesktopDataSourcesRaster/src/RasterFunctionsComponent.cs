/*
 * Feeds raster function search results into customization. An empty or null search text becomes
 * the "*" wildcard. The results of the asynchronous search are mapped one to one onto
 * RFxCustomizationCommand wrappers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;



namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal sealed class RasterFunctionsComponent : ICustomizationComponent
  {
    #region ICustomizationComponent Members
    public bool HasCustomSearch { get { return true; } }

    public Task<IEnumerable<ICustomizeCommand>> GetCommandsList(string searchText)
    {
      if (string.IsNullOrEmpty(searchText))
        searchText = "*";

      return RasterFunctionsManager.SearchAsync(searchText).ContinueWith(task =>
      {
        // A faulted or canceled search yields an empty list, so callers never see its exception.
        if (task.Status != TaskStatus.RanToCompletion)
          return Enumerable.Empty<ICustomizeCommand>();

        // Select is lazy, so new commands are created each time the result is enumerated.
        return task.Result.Select(rfx => (ICustomizeCommand)new RFxCustomizationCommand(rfx));
      });
    }
    #endregion
  }
}
