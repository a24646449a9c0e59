namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// HRESULT-style codes with the high bit set, so the values are negative as ints.
  /// </summary>
  internal enum ExceptionType
  {
    /// <summary>
    /// Unknown exception, ie not anticipated
    /// </summary>
    Unknown = unchecked((int)0x80041000),
    /// <summary>
    /// Requested operation is not available
    /// </summary>
    NotSupported = unchecked((int)0x80041001),
    /// <summary>
    /// unchecked is required because the literals exceed int.MaxValue.
    /// </summary>
    InvalidArgument = unchecked((int)0x80041002),

    ResourceDownload = unchecked((int)0x80041003)
  }
}
