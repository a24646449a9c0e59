namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The fields of a query, as the CIM data connections hold them and write them to their streams.
  /// </summary>
  public sealed class Fields
  {
    /// <summary>The fields, in order.</summary>
    public ArcGIS.Core.Data.Field[] FieldArray { get; set; }
  }
}
