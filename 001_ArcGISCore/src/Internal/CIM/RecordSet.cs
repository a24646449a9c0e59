namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A set of records in the schema's XML form (as a raster function's table argument holds it):
  /// the fields and the records, each record's values in the fields' order.
  /// </summary>
  public class RecordSet
  {
    /// <summary>The fields of the records.</summary>
    public Fields Fields { get; set; }

    /// <summary>The records, in order.</summary>
    public Record[] Records { get; set; }
  }

  /// <summary>A record of a record set: its values, one a field.</summary>
  public class Record
  {
    public object[] Values { get; set; }
  }
}
