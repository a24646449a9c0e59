namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The fields of a query, as the CIM data connections hold them and write them to their streams.
  /// </summary>
  public sealed class Fields
  {
    /// <summary>The fields, in order.</summary>
    public Field[] FieldArray { get; set; }
  }
}
