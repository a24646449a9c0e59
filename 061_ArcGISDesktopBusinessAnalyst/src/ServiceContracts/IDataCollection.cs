using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// A data collection variable as the engine gives it (the COM contracts of this file are as 041's
  /// copy of the contracts declares them: their GUIDs and member order fix the native layout).
  /// </summary>
  [ComImport, Guid("DF9E0428-575F-4EF1-9C7B-010EF2F6EF8D"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDCField
  {
    DataCollectionField FieldInfo { get; }
    ITags Tags { get; }
    /// <summary>
    /// Meaningful for fields returned by GetRelatedFields, where it scores the match to the search term.
    /// </summary>
    double Similarity { get; }
  }

  [ComImport, Guid("744E79E8-E409-4FC4-BB31-BF093EACDD17"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDCFields
  {
    IDCField GetField(long index);
    long Count { get; }
  }

  [ComImport, Guid("D79A2178-482E-4626-BF61-EBE16BC46CC7"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IDataCollection
  {
    TDataCollection Description { get; }

    ICategories Categories { get; }

    IFilters Filters { get; }

    IDCFields Fields { get; }
    /// <summary>
    /// The second argument asks the service to fill in similarity details on the returned fields.
    /// </summary>
    IDCFields GetRelatedFields(string searchTerm, bool similarityDetails);
  }

  [ComImport, Guid("8376F6F4-A2E6-4355-8C5F-2942DFD3811B"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICategories
  {
    long Count { get; }

    Category GetCategory(long index);
  }

  [ComImport, Guid("659E4634-423D-49BF-90C9-ABC66A9F9D3E"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ITags
  {
    Tag GetTag(long index);
    long Count { get; }
  }

  /// <summary>
  /// Enum filters and range filters are indexed separately, each against its own count.
  /// </summary>
  [ComImport, Guid("E241330A-D32B-473C-B5B1-1CA3A4D958FA"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IFilters
  {
    EnumFilter GetEnumFilter(long index);
    RangeFilter GetRangeFilter(long index);

    long EnumFilterCount { get; }
    long RangeFilterCount { get; }
  }

  /// <summary>
  /// The numeric values (declaration order) cross the COM boundary.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum FilterType { Enum, Range }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct EnumFilter
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string id;
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.U4)]
    public FilterType type;
    [MarshalAs(UnmanagedType.BStr)]
    public string @alias;
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] enumvalues;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct RangeFilter
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string id;
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.U4)]
    public FilterType type;
    [MarshalAs(UnmanagedType.BStr)]
    public string alias;
    [MarshalAs(UnmanagedType.I4)]
    public int rangemax;
    [MarshalAs(UnmanagedType.I4)]
    public int rangemin;
  }

  /// <summary>
  /// The numeric values (declaration order) cross the COM boundary.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public enum FieldType { Image, Double, Integer, String, None }

  /// <summary>
  /// Describes one data collection variable and how it is shown, formatted and mapped.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct DataCollectionField
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.BStr)]
    public string alias;
    [MarshalAs(UnmanagedType.BStr)]
    public string description;
    [MarshalAs(UnmanagedType.BStr)]
    public string taldafen;
    [MarshalAs(UnmanagedType.BStr)]
    public string category;
    /// <summary>
    /// The field type enum is sent as an unsigned 32-bit value.
    /// </summary>
    [MarshalAs(UnmanagedType.U4)]
    public FieldType type;
    /// <summary>
    /// Number of digits after the decimal point used when formatting values of this field.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int decimals;
    [MarshalAs(UnmanagedType.BStr)]
    public string units;
    [MarshalAs(UnmanagedType.BStr)]
    public string vintage;
    /// <summary>
    /// percentbase and averagebase name the base fields; their aliases below are display names
    /// for them.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string percentbase;
    [MarshalAs(UnmanagedType.BStr)]
    public string averagebase;
    [MarshalAs(UnmanagedType.I4)]
    public int popularity;
    [MarshalAs(UnmanagedType.BStr)]
    public string indextype;
    [MarshalAs(UnmanagedType.R8)]
    public double indexbase;
    /// <summary>
    /// These flags use one-byte booleans, unlike the VARIANT_BOOL fields in other contracts.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public bool hideInDataBrowser;
    [MarshalAs(UnmanagedType.I1)]
    public bool hideForMapping;
    [MarshalAs(UnmanagedType.BStr)]
    public string definition;
    /// <summary>
    /// MoeField and ReliabilityField name companion fields, relevant when the data source has
    /// MOE.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string MoeField;
    [MarshalAs(UnmanagedType.BStr)]
    public string ReliabilityField;
    [MarshalAs(UnmanagedType.BStr)]
    public string percentBaseAlias;
    [MarshalAs(UnmanagedType.BStr)]
    public string averageBaseAlias;
    [MarshalAs(UnmanagedType.BStr)]
    public string sourceInfo;
    [MarshalAs(UnmanagedType.BStr)]
    public string longDescription;
    [MarshalAs(UnmanagedType.BStr)]
    public string variableType;
    [MarshalAs(UnmanagedType.I1)]
    public bool newAndNotable;
  }
}
