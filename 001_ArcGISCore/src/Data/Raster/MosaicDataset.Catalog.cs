namespace ArcGIS.Core.Data.Raster
{
  public sealed partial class MosaicDataset
  {
    /// <summary>
    /// The mosaic dataset's catalog: the feature class of its rasters' footprints and attributes, the table
    /// AMD_&lt;mosaic&gt;_CAT under the mosaic's database and owner. Null when the mosaic is not in a geodatabase.
    /// </summary>
    public FeatureClass GetCatalog()
    {
      ValidateCall();
      if (!(GetDatastore() is Geodatabase gdb))
        return null;
      var syntax = gdb.GetSQLSyntax();
      var parts = syntax.ParseTableName(GetName());
      return gdb.OpenDataset<FeatureClass>(syntax.QualifyTableName(parts.Item1, parts.Item2, "AMD_" + parts.Item3 + "_CAT"));
    }
  }
}
