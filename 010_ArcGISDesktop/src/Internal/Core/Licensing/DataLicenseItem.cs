namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// One installed data licence as the data licence list and its details dialog show it: the
  /// fields of the licensing service's entry, ready for display.
  /// </summary>
  internal class DataLicenseItem
  {
    public string Name { get; set; }

    public string ProductName { get; set; }

    public string Description { get; set; }

    public string CreateDate { get; set; }

    public string ExpireDate { get; set; }

    public string Vendor { get; set; }

    public string Layers { get; set; }
  }
}
