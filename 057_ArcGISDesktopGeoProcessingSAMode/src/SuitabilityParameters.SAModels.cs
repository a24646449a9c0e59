using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityParameters
  {
    /// <summary>The names of the raster layers of the map that the suitability query may read.</summary>
    public ObservableCollection<string> QueryLayerNames { get; set; } = new ObservableCollection<string>();

    /// <summary>The query's layers: one item a layer, with its connection and (once looked up) its fields.</summary>
    public ObservableCollection<QueryInfo> QueryItems { get; set; } = new ObservableCollection<QueryInfo>();

    /// <summary>The name of the suitability output layer, which the query lists leave out.</summary>
    public string SuitabilityQueryLayerName { get; set; }

    /// <summary>
    /// A layer the suitability query can read: its connection (and, for a joined table, the table's), whether it
    /// holds integers (it has an attribute table), and its fields and their types once they are looked up
    /// (CheckedFields).
    /// </summary>
    internal class QueryInfo
    {
      public bool CheckedFields { get; set; }
      public bool CheckedTable { get; set; }
      public bool HasJoin { get; set; }
      public string LyrConnect { get; set; }
      public string TblConnect { get; set; }
      public string ValueField { get; set; }
      public bool IsInteger { get; set; }
      public string[] Fields { get; set; }
      public int[] FieldTypes { get; set; }
      public string LayerName { get; set; }
      public string LayerURI { get; set; }
      public Layer LayerItem { get; set; }
    }
  }
}
