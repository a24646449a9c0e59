namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  /// <summary>
  /// Values are sparse codes, not indexes; default(PRSP) is 0, which names no member.
  /// </summary>
  internal enum PRSP
  {
    /// <summary>
    /// Electronic Navigational Chart
    /// </summary>
    ENC = 1,
    AML_IWC = 7,
    IENC = 10,
    AML_MFF = 51,
    AML_RAL = 52,
    AML_LBO = 53,
    AML_CLB = 54,
    AML_ESB = 55,
    AML_SBO = 56,
    /// <summary>
    /// AML3_0
    /// </summary>
    AML3_0 = 57,
    MIO = 60,
    BIENC = 200
  }
}
