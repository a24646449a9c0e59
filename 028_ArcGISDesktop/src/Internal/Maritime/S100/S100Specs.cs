namespace ArcGIS.Desktop.Internal.Maritime.S100
{
  /// <summary>
  /// The S100 Product Specifications. This enum lists the S100 product specifications.
  /// </summary>
  internal enum S100Specs
  {
    /// <summary>
    /// S-101 - Electronic Navigation Chart (ENC)
    /// </summary>
    S101 = 0,
    /// <summary>
    /// S-401 - Marine Aids-to-navigation
    /// </summary>
    S401,
    /// <summary>
    /// S-122 - Marine Protected Areas
    /// </summary>
    S122,
    /// <summary>
    /// S-123 - Marine Radio Services
    /// </summary>
    S123,
    /// <summary>
    /// S-124 - Navigational Warnings
    /// </summary>
    S124,
    /// <summary>
    /// S-127 - Traffic Management
    /// </summary>
    S127,
    /// <summary>
    /// S-128 - Catalogue Of Nautical Products
    /// </summary>
    S128,
    /// <summary>
    /// S-129 - Under Keel Clearance Management (UKC Service)
    /// </summary>
    S129,
    /// <summary>
    /// S-130 - Polar Code
    /// </summary>
    S130,
    /// <summary>
    /// S-131 - Marine Harbour Infrastructure
    /// </summary>
    S131,
    /// <summary>
    /// S-201 - Aids to Navigation Information
    /// </summary>
    S201,
    /// <summary>
    /// S-211 - Port Call Message Format
    /// </summary>
    S211,
    /// <summary>
    /// S-412 - Weather Overlay
    /// </summary>
    S412,
    /// <summary>
    /// Unknown
    /// </summary>
    Unknown
  }
}
