/*
 * Contract for one geography level's data: the level info, overlay geographies in a DataTable,
 * existing geography IDs in a HashSet, and nullable load and pre-load check flags. Its async
 * methods set the input dataset with selected IDs, load existing and overlay geographies, and
 * clear existing ones under a cancelable progressor with a name checker.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Models
{
  internal interface IGeographyLevelInfoDataModel
  {
    GeographyLevelInfo LevelInfo { get; }
    DataTable OverlayGeographies { get; }
    HashSet<string> ExistingGeographiesIds { get; } 
    bool? IsLoaded { get; }
    bool? PreLoadCheckState { get; set; }

    Task SetInputDatasetAsync(InputDatasetBase inFeatures, IEnumerable<long> selectedIds);
    Task LoadExistingGeographiesAsync(string fcAbsolutePath = null);
    Task LoadOverlayGeographiesAsync();
    Task ClearExistingGeographiesAsync(CancelableProgressorSource cps, DatabaseNameChecker defaultGdbNameChecker, string fcName = null);
  }
}
