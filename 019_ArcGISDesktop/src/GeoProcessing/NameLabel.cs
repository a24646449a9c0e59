namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>A name with its label, as the engine lists tools, environments and data types.</summary>
  internal readonly record struct NameLabel<TName, TLabel>(TName name, TLabel label);
}
