using System;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Bathymetry
{
  internal static partial class BathymetryUtilities
  {
    /// <summary>
    /// The BDI mosaic dataset of the BIS whose catalog the layer shows: the mosaic beside the
    /// catalog in its geodatabase, under the catalog's database and owner. Null where the layer's
    /// dataset is no BIS catalog or the geodatabase has no BDI. Must run on the MCT.
    /// </summary>
    internal static MosaicDataset GetBisBDI(CatalogLayer catalogLayer)
    {
      using (var catalog = catalogLayer?.GetCatalogDataset())
      {
        if (catalog == null || !(catalog.GetDatastore() is Geodatabase gdb))
          return null;
        return OpenBisDataset<MosaicDataset>(gdb, catalog.GetName(), "BisCatalog", "BisBDI");
      }
    }

    /// <summary>
    /// The BIS catalog beside the BDI mosaic that the layer shows, found through the mosaic's
    /// footprint table (AMD_BisBDI_CAT, under the BIS's database and owner). Null where there is
    /// none. Must run on the MCT.
    /// </summary>
    internal static CatalogDataset GetBisCatalog(MosaicLayer mosaicLayer)
    {
      using (var footprints = mosaicLayer?.GetFootprintLayer()?.GetTable())
      {
        if (footprints == null || !(footprints.GetDatastore() is Geodatabase gdb))
          return null;
        return OpenBisDataset<CatalogDataset>(gdb, footprints.GetName(), "AMD_BisBDI_CAT", "BisCatalog");
      }
    }

    /// <summary>
    /// Opens the dataset named as <paramref name="knownName"/> with its last part
    /// <paramref name="knownPart"/> replaced by <paramref name="wantedPart"/>.
    /// </summary>
    private static T OpenBisDataset<T>(Geodatabase gdb, string knownName, string knownPart, string wantedPart) where T : Dataset
    {
      var syntax = gdb.GetSQLSyntax();
      var parts = syntax.ParseTableName(knownName);
      if (!parts.Item3.Equals(knownPart, StringComparison.OrdinalIgnoreCase))
        return null;
      try
      {
        return gdb.OpenDataset<T>(syntax.QualifyTableName(parts.Item1, parts.Item2, wantedPart));
      }
      catch (GeodatabaseException)
      {
        return null;
      }
    }
  }
}
