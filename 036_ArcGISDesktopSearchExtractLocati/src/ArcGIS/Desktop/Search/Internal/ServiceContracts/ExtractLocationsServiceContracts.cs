/*
 * Declares the COM contracts for an unmanaged location-extraction service and the structs and
 * enums that cross that boundary. ILocateXTService is an IUnknown-based interface, and most of its
 * calls take a single parameter struct by ref so that data can flow both in and out.
 * OpenConvertCoordEx takes a RegExOptions and returns a uint. ConvertCoordEx and
 * CloseConvertCoordEx both accept that uint as their cookie parameter. ILocateXTSync declares a
 * single callback that receives a string array. The layout of every struct and the order of every
 * interface method must stay in step with the native side, because interop matches them by
 * position, not by name.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Search.Internal.ServiceContracts
{
  #region Type definitions, etc.
  #region ILocateXTService

  /// <summary>
  /// ILocateXTService interface
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport, Guid("02DE6A70-D7D4-4FA4-817A-090CEB857C8C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ILocateXTService
  {
    /// <summary>
    /// For an InterfaceIsIUnknown interface, the order in which methods are declared fixes their
    /// vtable slots, so inserting or reordering methods here would make calls reach the wrong
    /// native method.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetFileText([MarshalAs(UnmanagedType.BStr)] /* in */ string filepath);

    /// <summary>
    /// The I1 marshaling makes this a one-byte bool, not the default four-byte Win32 BOOL.
    /// </summary>
    [return: MarshalAs(UnmanagedType.I1)]
    bool ConvertCoord([In, Out] ref ConvertCoordParams ccp);
    /// <summary>
    /// LPArray passes only a pointer to the first element and gives no length. The native side gets
    /// the array sizes through fields or other means, for example RegExOptions.xyUnitsCount for the
    /// XYUnit array.
    /// </summary>
    void ExtractFeatures([In, Out] ref ExtractParams ep, [MarshalAs(UnmanagedType.LPArray)] XYUnit[] xyUnits, [MarshalAs(UnmanagedType.LPArray)] ListTerm[] listTerms, [MarshalAs(UnmanagedType.LPArray)] EraListTerm[] eraListTerms);
    void AppendToExistingLayer([In, Out] ref ExtractParams ep);

    string[] GetAttribMatchingInfo([In, Out] ref ExtractParams ep);

    int FeaturesToLocations([In, Out] ref FeaturesToLocationsParams ftlp);

    /// <summary>
    /// The returned uint is passed as the cookie to ConvertCoordEx and CloseConvertCoordEx.
    /// RegExOptions is passed [In] only, so nothing the native side does to it is copied back.
    /// </summary>
    uint OpenConvertCoordEx([In] ref RegExOptions reo);

    void CloseConvertCoordEx([MarshalAs(UnmanagedType.U4)] uint cookie);

    [return: MarshalAs(UnmanagedType.I1)]
    bool ConvertCoordEx([In, Out] ref ConvertCoordParamsEx ccpEx, [MarshalAs(UnmanagedType.U4)] uint cookie);

    /// <summary>
    /// Unlike the I1 returns above, this result is marshaled as a two-byte VARIANT_BOOL.
    /// </summary>
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsLicensed();
  }
  #endregion ILocateXTService

  /// <summary>
  /// EditorBrowsable(Never) hides this interface from IntelliSense. It does not change how COM
  /// interop treats it.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport, Guid("04E4D40C-6964-4DC3-9A92-982D53C12A98"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ILocateXTSync
  {
    void OnContentsUpdated(string[] strAry);
  }

  #region Structs

  /// <summary>
  /// date format preference may help determine if a year is 1900 or 2000 when it is not four-digit
  /// </summary>
  public enum LXTDateFormatPreference
  {
    /// <summary>
    /// The values are implicit: lxtdfpMDY is 0, lxtdfpDMY is 1 and lxtdfpYYMD is 2.
    /// </summary>
    lxtdfpMDY = 0,
    lxtdfpDMY,
    lxtdfpYYMD
  };

  /// <summary>
  /// The field order sets the marshaled layout, so fields must not be reordered, inserted or
  /// removed unless the native struct changes the same way. Each bool carries I1 so that it takes
  /// one byte.
  /// </summary>
  [ComVisible(true)]
  public struct RegExOptions
  {
    [MarshalAs(UnmanagedType.I1)]
    public bool use_Coords;

    public uint flags_XY;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_XY;
    [MarshalAs(UnmanagedType.I1)]
    public bool logInvalidXY;
    /// <summary>
    /// Holds the length of the XYUnit array, because the LPArray marshaling used by ExtractFeatures
    /// does not carry one.
    /// </summary>
    public int xyUnitsCount;
    public double xyPlainConversionFactor;

    public uint flags_DD;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_DD;
    [MarshalAs(UnmanagedType.I1)]
    public bool logInvalidDD;

    public uint flags_DM;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_DM;
    [MarshalAs(UnmanagedType.I1)]
    public bool logInvalidDM;

    public uint flags_DMS;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_DMS;
    [MarshalAs(UnmanagedType.I1)]
    public bool logInvalidDMS;

    public uint flags_UTM;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_UTM;

    public uint flags_MGRS;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_MGRS;
    [MarshalAs(UnmanagedType.I1)]
    public bool logInvalidMGRS;

    [MarshalAs(UnmanagedType.I1)]
    public bool commaDecimal;
    [MarshalAs(UnmanagedType.I1)]
    public bool preferLonLat;
    [MarshalAs(UnmanagedType.BStr)]
    public string coordSpatRefWkt;

    public uint flags_Date;
    [MarshalAs(UnmanagedType.I1)]
    public bool use_Date;
    public LXTDateFormatPreference preferMDY_DMY_YYMD;

    [MarshalAs(UnmanagedType.I1)]
    public bool use_CA;
    [MarshalAs(UnmanagedType.BStr)]
    public string caFilename;

    [MarshalAs(UnmanagedType.I1)]
    public bool useGaz;
    [MarshalAs(UnmanagedType.BStr)]
    public string gazFilename;
    [MarshalAs(UnmanagedType.I1)]
    public bool useFuzzy;
    [MarshalAs(UnmanagedType.I1)]
    public bool requireWordBreaks;

    [MarshalAs(UnmanagedType.I1)]
    public bool useCustomizations;

    /// <summary>
    /// Each term category has a start index and count pair. Nothing here checks their values
    /// against any array length.
    /// </summary>
    public int northListStartIndex, northListCount;
    public int southListStartIndex, southListCount;
    public int eastListStartIndex, eastListCount;
    public int westListStartIndex, westListCount;
    public int preLatListStartIndex, preLatListCount;
    public int preLonListStartIndex, preLonListCount;
    public int preXListStartIndex, preXListCount;
    public int preYListStartIndex, preYListCount;
    public int degreesListStartIndex, degreesListCount;
    public int decimalDegreesListStartIndex, decimalDegreesListCount;
    [MarshalAs(UnmanagedType.I1)]
    public bool useStandardDegreeSymbols;

    public int minutesListStartIndex, minutesListCount;
    [MarshalAs(UnmanagedType.I1)]
    public bool useStandardMinutesSymbols;

    public int secondsListStartIndex, secondsListCount;
    [MarshalAs(UnmanagedType.I1)]
    public bool useStandardSecondsSymbols;

    public int decimalListStartIndex, decimalListCount;
    [MarshalAs(UnmanagedType.I1)]
    public bool useStandardDecimalSymbols;

    public int metersListStartIndex, metersListCount;

    public int betweenLatLonListStartIndex, betweenLatLonListCount;
    [MarshalAs(UnmanagedType.I1)]
    public bool useStandardBetweenLatLonSymbols;

    public int januaryListStartIndex, januaryListCount;
    public int februaryListStartIndex, februaryListCount;
    public int marchListStartIndex, marchListCount;
    public int aprilListStartIndex, aprilListCount;
    public int mayListStartIndex, mayListCount;
    public int juneListStartIndex, juneListCount;
    public int julyListStartIndex, julyListCount;
    public int augustListStartIndex, augustListCount;
    public int septemberListStartIndex, septemberListCount;
    public int octoberListStartIndex, octoberListCount;
    public int novemberListStartIndex, novemberListCount;
    public int decemberListStartIndex, decemberListCount;
    public int beforeMonthNameListStartIndex, beforeMonthNameListCount;
    public int beforeMonthListStartIndex, beforeMonthListCount;
    public int beforeDayListStartIndex, beforeDayListCount;
    public int beforeYearListStartIndex, beforeYearListCount;
    public int afterMonthListStartIndex, afterMonthListCount;
    public int afterDayListStartIndex, afterDayListCount;
    public int afterYearListStartIndex, afterYearListCount;
    public int ordinalsListStartIndex, ordinalsListCount;

    /// <summary>
    /// These are plain ushort values with no ordering or range check in this struct.
    /// </summary>
    public ushort earliestTwoDigitYear;
    public ushort earliestFourDigitYear;
    public ushort latestFourDigitYear;

    [MarshalAs(UnmanagedType.I1)]
    public bool useDateNumeralsStandardHinduArabic;
    [MarshalAs(UnmanagedType.I1)]
    public bool useDateNumeralsFullwidthHinduArabic;
    [MarshalAs(UnmanagedType.I1)]
    public bool useDateNumeralsEasternArabic;
    [MarshalAs(UnmanagedType.I1)]
    public bool useDateNumeralsPersoArabic;
    [MarshalAs(UnmanagedType.I1)]
    public bool useDateNumeralsChinese;
  };

  /// <summary>
  /// A match text with a case-sensitivity flag and a numeric conversion factor. The element layout
  /// matters because arrays of these structs are passed as LPArray.
  /// </summary>
  [ComVisible(true)]
  public struct XYUnit
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string text;
    [MarshalAs(UnmanagedType.I1)]
    public bool exactCase;
    public double conversionFactor;
  };

  [ComVisible(true)]
  public struct ListTerm
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string text;
    [MarshalAs(UnmanagedType.I1)]
    public bool exactCase;
  };

  [ComVisible(true)]
  public struct EraListTerm
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string text;
    [MarshalAs(UnmanagedType.I1)]
    public bool exactCase;
    [MarshalAs(UnmanagedType.I1)]
    public bool useEraYear;
    /// <summary>
    /// The era year is a ushort, so it can hold values from 0 to 65535.
    /// </summary>
    public ushort eraYear;
  };

  /// <summary>
  /// Types of new layers
  /// </summary>
  internal enum LXTNewLayerTypes
  {
    NotNewLayer,
    NewFeatureClass,
    NewFileGeodatabase,
    NewShapefile
  };

  /// <summary>
  /// Passed [In, Out] by ref, so any field the native side changes, such as the counts or logs, is
  /// copied back into the caller's struct. RegExOptions is embedded inline, so its layout becomes
  /// part of this struct's layout.
  /// </summary>
  [ComVisible(true)]
  internal struct ExtractParams
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string layerName;
    [MarshalAs(UnmanagedType.BStr)]
    public string layerStoragePath;
    /// <summary>
    /// Marshaled as the enum's underlying int, from NotNewLayer (0) up to NewShapefile (3).
    /// </summary>
    public LXTNewLayerTypes newLayerType;
    [MarshalAs(UnmanagedType.BStr)]
    public string newLayerSpatRefWkt;
    [MarshalAs(UnmanagedType.BStr)]
    public string mapDef;
    [MarshalAs(UnmanagedType.BStr)]
    public string mapURI;
    public int repoID;
    [MarshalAs(UnmanagedType.BStr)]
    public string editOpName;

    public string[] filesFolders;
    [MarshalAs(UnmanagedType.BStr)]
    public string text;
    [MarshalAs(UnmanagedType.BStr)]
    public string textSource;

    public int[] layerAttribToReqAttrib;

    public RegExOptions regExOptions;

    [MarshalAs(UnmanagedType.I1)]
    public bool limitFeatures;
    public uint featureLimit;
    [MarshalAs(UnmanagedType.I1)]
    public bool ignoreFeatures;

    public uint featuresIgnored;

    [MarshalAs(UnmanagedType.I1)]
    public bool limitDates;
    public uint dateLimit;
    [MarshalAs(UnmanagedType.I1)]
    public bool ignoreDates;

    public uint datesIgnored;

    [MarshalAs(UnmanagedType.I1)]
    public bool useDateRange;
    /// <summary>
    /// The early and late dates are stored as separate year, month and day ushorts rather than as a
    /// DateTime. Nothing here checks that they form valid dates.
    /// </summary>
    public ushort earlyDate_year;
    public ushort earlyDate_month;
    public ushort earlyDate_day;
    public ushort lateDate_year;
    public ushort lateDate_month;
    public ushort lateDate_day;

    public uint preTextLimit;
    public uint postTextLimit;
    public uint nameLimit;
    public uint extTextLimit;
    public uint extTypeLimit;
    public uint allDatesLimit;
    public uint exDateTextLimit;
    public uint filenameLimit;
    public uint fileTypeLimit;

    [MarshalAs(UnmanagedType.I1)]
    public bool skipHidden;
    [MarshalAs(UnmanagedType.I1)]
    public bool skipSystem;
    public string[] skipFiles;
    [MarshalAs(UnmanagedType.I1)]
    public bool includeTypes;
    public string[] fileTypes;

    public LXTCoordFormatType format;

    [MarshalAs(UnmanagedType.I1)]
    public bool editErrors;
    [MarshalAs(UnmanagedType.I1)]
    public bool attributeErrors;
    [MarshalAs(UnmanagedType.I1)]
    public bool dataExceedsTotalLimit;
    [MarshalAs(UnmanagedType.I1)]
    public bool dataExceedsLimit;

    [MarshalAs(UnmanagedType.BStr)]
    public string scanLog;
    [MarshalAs(UnmanagedType.BStr)]
    public string badCoordLog;

    public uint storedDataID;
  };

  [ComVisible(true)]
  internal struct FeaturesToLocationsParams
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string fullFilePath;
    public int repoID;
    [MarshalAs(UnmanagedType.BStr)]
    public string mapURI;
    [MarshalAs(UnmanagedType.BStr)]
    public string layerURI;
    [MarshalAs(UnmanagedType.BStr)]
    public string fieldName;
  };

  /// <summary>
  /// Used by ConvertCoord. It carries the parsing options commaDecimal, preferLonLat and
  /// coordSpatRefWkt on each call.
  /// </summary>
  [ComVisible(true)]
  internal struct ConvertCoordParams
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string coordText;
    [MarshalAs(UnmanagedType.I1)]
    public bool commaDecimal;
    [MarshalAs(UnmanagedType.I1)]
    public bool preferLonLat;
    [MarshalAs(UnmanagedType.BStr)]
    public string coordSpatRefWkt;
    public double lat;
    public double lon;
    public uint precision;
  };

  /// <summary>
  /// Holds only the coordinate text and the result fields. The parsing options that
  /// ConvertCoordParams carries are given once through the RegExOptions passed to
  /// OpenConvertCoordEx.
  /// </summary>
  [ComVisible(true)]
  internal struct ConvertCoordParamsEx
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string coordText;
    public double lat;
    public double lon;
    public uint precision;
  };

  /// <summary>
  /// Aliased members keep the bounds in step with the real formats. lxtcfFIRST_VALUE and lxtcfDD
  /// are both 0, then DM is 1, DMS is 2, UTM is 3 and MGRS is 4, and lxtcfLAST_VALUE is set to 4. A
  /// new format added after MGRS would also need lxtcfLAST_VALUE raised.
  /// </summary>
  internal enum LXTCoordFormatType
  {
    lxtcfFIRST_VALUE = 0,
    lxtcfDD = 0,
    lxtcfDM,
    lxtcfDMS,
    lxtcfUTM,
    lxtcfMGRS,
    lxtcfLAST_VALUE = 4
  }

  /// <summary>
  /// Every member has an explicit negative int value, so reordering or adding members does not
  /// shift the existing ones.
  /// </summary>
  internal enum LXTServiceErrorCode : int
  {
    Abort = -2147467260,
    GeneralFailure = -2147220992,
    FeatureClass = -2147160063,
    GDB = -2147160062,
    Shapefile = -2147160061,
    RetrievingFC = -2147160060,
    Editing = -2147160059
  };

  #endregion Structs
  #endregion Type definitions, etc.
}
