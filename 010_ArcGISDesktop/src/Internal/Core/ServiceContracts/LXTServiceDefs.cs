/*
 * Declares the public value types that configure the native coordinate and date scanner: a
 * date-order preference, the ListTerm and XYUnit term records, and RegExOptions. RegExOptions
 * carries per-format on/off switches, UInt32 flag words, logging switches, file names and year
 * bounds. It names its word lists by Int32 start-index and count pairs instead of holding the
 * terms, which keeps it a flat struct that marshals as one block. Every bool is marked I1 and
 * every string BStr, so field order and these attributes have to match the native definitions.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Core.ServiceContracts
{
    /// <summary>
    /// The values 0 to 2 are fixed because RegExOptions.preferMDY_DMY_YYMD carries them to native
    /// code as an int. A zero-initialized RegExOptions therefore prefers month-day-year.
    /// </summary>
    public enum LXTDateFormatPreference
    {
        /// <summary>
        /// Prefer Month-Day-Year format if ambiguous
        /// </summary>
        lxtdfpMDY = 0,
        /// <summary>
        /// Prefer Day-Month-Year format if ambiguous
        /// </summary>
        lxtdfpDMY = 1,
        /// <summary>
        /// Prefer Year-Month-Day if ambiguous
        /// </summary>
        lxtdfpYYMD = 2,
    };

    /// <summary>
    /// One search term with its case rule. exactCase marshals as a single byte, and a null text
    /// marshals as a null BSTR.
    /// </summary>
    [ComVisible(true)]
    public struct ListTerm
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string text;
        [MarshalAs(UnmanagedType.I1)]
        public bool exactCase;
    }

    /// <summary>
    /// Like ListTerm, plus a Double factor carried with the unit. ILocateXTService.ExtractFeatures
    /// takes these as a pointer array with no length attached.
    /// </summary>
    [ComVisible(true)]
    public struct XYUnit
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string text;
        [MarshalAs(UnmanagedType.I1)]
        public bool exactCase;
        public Double conversionFactor;
    }

    /// <summary>
    /// Field order is the native layout, so inserting even a one-byte bool moves every later
    /// offset. Each format (XY, DD, DM, DMS, UTM, MGRS and Date) has a use_ switch and a UInt32
    /// flags_ word.
    /// </summary>
    [ComVisible(true)]
    public struct RegExOptions
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool use_Coords;
        public UInt32 flags_XY;
        [MarshalAs(UnmanagedType.I1)]
        public bool use_XY;
        [MarshalAs(UnmanagedType.I1)]
        public bool logInvalidXY;
        public Int32 xyUnitsCount;
        public Double xyPlainConversionFactor;
        public UInt32 flags_DD;
        [MarshalAs(UnmanagedType.I1)]
        public bool use_DD;
        [MarshalAs(UnmanagedType.I1)]
        public bool logInvalidDD;
        public UInt32 flags_DM;
        [MarshalAs(UnmanagedType.I1)]
        public bool use_DM;
        [MarshalAs(UnmanagedType.I1)]
        public bool logInvalidDM;
        public UInt32 flags_DMS;
        [MarshalAs(UnmanagedType.I1)]
        public bool use_DMS;
        [MarshalAs(UnmanagedType.I1)]
        public bool logInvalidDMS;
        public UInt32 flags_UTM;
        [MarshalAs(UnmanagedType.I1)]
        public bool use_UTM;
        public UInt32 flags_MGRS;
        [MarshalAs(UnmanagedType.I1)]
        public bool use_MGRS;
        [MarshalAs(UnmanagedType.I1)]
        public bool logInvalidMGRS;
        [MarshalAs(UnmanagedType.I1)]
        public bool commaDecimal;
        [MarshalAs(UnmanagedType.I1)]
        public bool preferLonLat;
        /// <summary>
        /// A null string here reaches native code as a null BSTR, not an empty one.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string coordSpatRefWkt;
        public UInt32 flags_Date;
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
        /// From here to the ordinals, each word list is a StartIndex and Count pair of Int32s.
        /// Adding a list means adding both fields together, at the position the native struct
        /// expects them.
        /// </summary>
        public Int32 northListStartIndex;
        public Int32 northListCount;
        public Int32 southListStartIndex;
        public Int32 southListCount;
        public Int32 eastListStartIndex;
        public Int32 eastListCount;
        public Int32 westListStartIndex;
        public Int32 westListCount;
        public Int32 preLatListStartIndex;
        public Int32 preLatListCount;
        public Int32 preLonListStartIndex;
        public Int32 preLonListCount;
        public Int32 preXListStartIndex;
        public Int32 preXListCount;
        public Int32 preYListStartIndex;
        public Int32 preYListCount;
        public Int32 degreesListStartIndex;
        public Int32 degreesListCount;
        public Int32 decimalDegreesListStartIndex;
        public Int32 decimalDegreesListCount;
        [MarshalAs(UnmanagedType.I1)]
        public bool useStandardDegreeSymbols;
        public Int32 minutesListStartIndex;
        public Int32 minutesListCount;
        [MarshalAs(UnmanagedType.I1)]
        public bool useStandardMinutesSymbols;
        public Int32 secondsListStartIndex;
        public Int32 secondsListCount;
        [MarshalAs(UnmanagedType.I1)]
        public bool useStandardSecondsSymbols;
        public Int32 decimalListStartIndex;
        public Int32 decimalListCount;
        [MarshalAs(UnmanagedType.I1)]
        public bool useStandardDecimalSymbols;
        public Int32 metersListStartIndex;
        public Int32 metersListCount;
        public Int32 betweenLatLonListStartIndex;
        public Int32 betweenLatLonListCount;
        [MarshalAs(UnmanagedType.I1)]
        public bool useStandardBetweenLatLonSymbols;
        public Int32 januaryListStartIndex;
        public Int32 januaryListCount;
        public Int32 februaryListStartIndex;
        public Int32 februaryListCount;
        public Int32 marchListStartIndex;
        public Int32 marchListCount;
        public Int32 aprilListStartIndex;
        public Int32 aprilListCount;
        public Int32 mayListStartIndex;
        public Int32 mayListCount;
        public Int32 juneListStartIndex;
        public Int32 juneListCount;
        public Int32 julyListStartIndex;
        public Int32 julyListCount;
        public Int32 augustListStartIndex;
        public Int32 augustListCount;
        public Int32 septemberListStartIndex;
        public Int32 septemberListCount;
        public Int32 octoberListStartIndex;
        public Int32 octoberListCount;
        public Int32 novemberListStartIndex;
        public Int32 novemberListCount;
        public Int32 decemberListStartIndex;
        public Int32 decemberListCount;
        public Int32 beforeMonthNameListStartIndex;
        public Int32 beforeMonthNameListCount;
        public Int32 beforeMonthListStartIndex;
        public Int32 beforeMonthListCount;
        public Int32 beforeDayListStartIndex;
        public Int32 beforeDayListCount;
        public Int32 beforeYearListStartIndex;
        public Int32 beforeYearListCount;
        public Int32 afterMonthListStartIndex;
        public Int32 afterMonthListCount;
        public Int32 afterDayListStartIndex;
        public Int32 afterDayListCount;
        public Int32 afterYearListStartIndex;
        public Int32 afterYearListCount;
        public Int32 ordinalsListStartIndex;
        public Int32 ordinalsListCount;
        /// <summary>
        /// The year bounds are UInt16, so nothing above 65535 can be set, and a zero-initialized
        /// struct has all three at 0.
        /// </summary>
        public UInt16 earliestTwoDigitYear;
        public UInt16 earliestFourDigitYear;
        public UInt16 latestFourDigitYear;
        /// <summary>
        /// There is one independent one-byte switch per numeral system, and nothing in the struct
        /// stops several from being on at once.
        /// </summary>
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
    }
}
