using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// A report template as the engine describes it (041's copy of the contracts declares it so).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct ReportTemplate
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string Id;
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
    [MarshalAs(UnmanagedType.BStr)]
    public string CreationDate;
    [MarshalAs(UnmanagedType.BStr)]
    public string LastRevisionDate;
    [MarshalAs(UnmanagedType.BStr)]
    public string Title;
    [MarshalAs(UnmanagedType.BStr)]
    public string DataVintage;
    [MarshalAs(UnmanagedType.BStr)]
    public string DataDescription;
    [MarshalAs(UnmanagedType.BStr)]
    public string Dataset;
    [MarshalAs(UnmanagedType.BStr)]
    public string Author;
    [MarshalAs(UnmanagedType.BStr)]
    public string Category;
    [MarshalAs(UnmanagedType.BStr)]
    public string CountryId;
    /// <summary>
    /// No MarshalAs here: the runtime's default array marshalling, unlike the SafeArray fields elsewhere.
    /// </summary>
    public string[] Keywords;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool IsInfographic;
    [MarshalAs(UnmanagedType.R8)]
    public double similarity;
  }
}
