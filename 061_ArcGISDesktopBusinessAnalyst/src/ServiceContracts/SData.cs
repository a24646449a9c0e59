using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// Where a calculation runs (041's copy of the contracts gives the first three, in this order; the part's
  /// colour-coded layer also names Supplemental and BIGS, which follow them).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum CalcSource { Local, Online, CustomData, Supplemental, BIGS }

  /// <summary>
  /// Identifies the data source used for calculations: where it runs, the vintage, country and dataset
  /// (the fields and their marshalling as 041's copy of the contracts declares them).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct DataSourceInfo
  {
    [MarshalAs(UnmanagedType.U4)]
    public CalcSource source;
    [MarshalAs(UnmanagedType.BStr)]
    public string vintage;
    [MarshalAs(UnmanagedType.BStr)]
    public string countryID;
    [MarshalAs(UnmanagedType.BStr)]
    public string countryHierarchy;
    [MarshalAs(UnmanagedType.BStr)]
    public string datasetID;
    [MarshalAs(UnmanagedType.BStr)]
    public string alias;
    [MarshalAs(UnmanagedType.I1)]
    public bool hasMOE;
    [MarshalAs(UnmanagedType.BStr)]
    public string businessDataset;
    [MarshalAs(UnmanagedType.I1)]
    public bool isLicensed;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isStreetMapLicensed;
  }

  /// <summary>
  /// A category of data collections (041's copy of the contracts declares it so).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct Category
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string Alias;
    [MarshalAs(UnmanagedType.BStr)]
    public string Description;
    [MarshalAs(UnmanagedType.I4)]
    public int DisplayOrder;
    [MarshalAs(UnmanagedType.BStr)]
    public string Id;
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
  }

  /// <summary>
  /// A geography level of a country's hierarchy (041's copy of the contracts declares it so).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct GeographyLevelInfo
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string ID;
    [MarshalAs(UnmanagedType.BStr)]
    public string Name;
    /// <summary>
    /// The 4-byte Win32 BOOL, which keeps the offsets of the fields that follow.
    /// </summary>
    [MarshalAs(UnmanagedType.Bool)]
    public bool IsWholeCountry;
    [MarshalAs(UnmanagedType.BStr)]
    public string AdminLevel;
    [MarshalAs(UnmanagedType.BStr)]
    public string SingularName;
    [MarshalAs(UnmanagedType.BStr)]
    public string PluralName;
  }
}
