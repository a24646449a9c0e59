using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  /// <summary>
  /// The engine's list of countries (the COM contracts of this file are as 041's copy of the contracts
  /// declares them: their GUIDs and member order fix the native layout).
  /// </summary>
  [ComImport, Guid("4C21AC67-AF23-4D95-9767-5857C232434E"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICountries
  {
    long Count { get; }

    string[] Names { get; }

    /// <summary>
    /// Index is a 64-bit position expected to lie from zero to Count minus one.
    /// </summary>
    ICountry GetCountry(long index);

    ICountry GetCountryById(string id);
  }

  [ComImport, Guid("F421BBC4-9782-4C80-A4FA-7D67CBAA522A"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICountry
  {
    CountryDescription Description { get; }
    string[] Datasets { get; }
    CountryExtent Extent { get; }

    /// <summary>
    /// Returns the hierarchy list for this country, which in turn offers a default hierarchy.
    /// </summary>
    IHierarchies Hierarchies { get; }

    string ID { get; }

    bool IsRegion { get; }
  }

  [ComImport, Guid("9F22FE9D-0BE7-47BC-97AF-2A7B76CCF0F1"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IHierarchies
  {
    long Count { get; }

    IHierarchy GetHierarchy(long index);

    /// <summary>
    /// Hands back the hierarchy to use when the caller does not pick one.
    /// </summary>
    IHierarchy GetDefaultHierarchy();
  }

  [ComImport, Guid("66ED3F57-441F-492C-B8FE-6FABF51C6D5C"), EditorBrowsable(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IHierarchy
  {
    Hierarchy Description { get; }
    string[] Datasets { get; }
    string[] GeographyLevels { get; }
    string[] VariablesInfo { get; }
    string[] SemanticCapabilityLanguages { get; }
    /// <summary>
    /// Tells whether the hierarchy carries margin of error data.
    /// </summary>
    bool HasMOEData { get; }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct Hierarchy
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string ID;
    [MarshalAs(UnmanagedType.BStr)]
    public string @alias;
    [MarshalAs(UnmanagedType.BStr)]
    public string shortDescription;
    [MarshalAs(UnmanagedType.BStr)]
    public string longDescription;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct CountryDescription
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string id;
    [MarshalAs(UnmanagedType.BStr)]
    public string name;
    [MarshalAs(UnmanagedType.BStr)]
    public string abbr3;
    [MarshalAs(UnmanagedType.BStr)]
    public string altName;
    [MarshalAs(UnmanagedType.BStr)]
    public string continent;
    /// <summary>
    /// Kept as a string, so the unit text is passed through as received.
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string distanceUnits;
    [MarshalAs(UnmanagedType.BStr)]
    public string defaultDatasetID;
    [MarshalAs(UnmanagedType.BStr)]
    public string defaultDataCollection;
    [MarshalAs(UnmanagedType.BStr)]
    public string defaultReportTemplate;
    [MarshalAs(UnmanagedType.BStr)]
    public string defaultInfographic;
    [MarshalAs(UnmanagedType.BStr)]
    public string defaultInfographicTemplate;
    [MarshalAs(UnmanagedType.BStr)]
    public string currencySymbol;
    [MarshalAs(UnmanagedType.BStr)]
    public string currencyFormat;
  }

  /// <summary>
  /// Four consecutive doubles in the order xmin, ymin, xmax, ymax fix the unmanaged layout.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public struct CountryExtent
  {
    [MarshalAs(UnmanagedType.R8)]
    private double xmin;
    [MarshalAs(UnmanagedType.R8)]
    private double ymin;
    [MarshalAs(UnmanagedType.R8)]
    private double xmax;
    [MarshalAs(UnmanagedType.R8)]
    private double ymax;
  }
}
