namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>A name with its label, as the engine lists tools, environments and data types.</summary>
  internal readonly record struct ar<TName, TLabel>(TName name, TLabel label);
}
