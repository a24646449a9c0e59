namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// What the attribute editors show for a field holding the unknown marker (GdbDataSource.Unknown);
  /// set back, it writes the marker again.
  /// </summary>
  internal class UnknownValue
  {
    public override string ToString() => "Unknown";
  }
}
