/*
 * Declares the COM contract for a native service whose parameters describe scanning files or text
 * for coordinates and dates and placing the results in layers. It holds HRESULT error codes,
 * coordinate formats, target-layer kinds, two parameter structs and two IUnknown interfaces.
 * ExtractParams and FeaturesToLocationsParams go to the service by reference as [In, Out], so
 * their fields can come back changed. The value OpenConvertCoordEx returns is the cookie that
 * ConvertCoordEx and CloseConvertCoordEx take.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.Core.ServiceContracts
{
    /// <summary>
    /// Each value is a 32-bit HRESULT with the high bit set, so the literal exceeds int.MaxValue
    /// and needs unchecked((int)…) to wrap into a negative int. That lets it be compared directly
    /// with a COMException's HResult, which is also a signed int.
    /// </summary>
    enum LXTServiceErrorCode
    {
        GeneralFailure = unchecked((int)0x80040200),
        FeatureClass = unchecked((int)0x8004F001),
        GDB = unchecked((int)0x8004F002),
        Shapefile = unchecked((int)0x8004F003),
        RetrievingFC = unchecked((int)0x8004F004),
        Editing = unchecked((int)0x8004F005),
        Abort = unchecked((int)0x80004004),
    }

    /// <summary>
    /// FIRST_VALUE and LAST_VALUE alias DD (0) and MGRS (4) to mark the range 0 through 4. Because
    /// two names share each of those values, Enum.ToString or Enum.GetName on 0 or 4 may return
    /// either name. A format added after MGRS needs LAST_VALUE moved with it.
    /// </summary>
    enum LXTCoordFormatType
    {
        lxtcfFIRST_VALUE = 0,
        lxtcfDD = 0,
        lxtcfDM = 1,
        lxtcfDMS = 2,
        lxtcfUTM = 3,
        lxtcfMGRS = 4,
        lxtcfLAST_VALUE = 4,
    }

    enum LXTNewLayerTypes
    {
        NotNewLayer = 0,
        NewFeatureClass = 1,
        NewFileGeodatabase = 2,
        NewShapefile = 3,
    }

    /// <summary>
    /// Structs default to sequential layout, so fields sit in declaration order and reordering,
    /// inserting or removing one shifts every later offset the native side reads. Strings marked
    /// BStr travel as COM BSTRs, and bools marked I1 travel as single bytes instead of the
    /// four-byte default.
    /// </summary>
    [ComVisible(true)]
    internal struct ExtractParams
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String layerName;
        [MarshalAs(UnmanagedType.BStr)]
        public String layerStoragePath;
        public LXTNewLayerTypes newLayerType;
        [MarshalAs(UnmanagedType.BStr)]
        public String newLayerSpatRefWkt;
        [MarshalAs(UnmanagedType.BStr)]
        public string mapDef;
        [MarshalAs(UnmanagedType.BStr)]
        public string mapURI;
        public Int32 repoID;
        [MarshalAs(UnmanagedType.BStr)]
        public String editOpName;
        public String[] filesFolders;
        [MarshalAs(UnmanagedType.BStr)]
        public String text;
        [MarshalAs(UnmanagedType.BStr)]
        public String textSource;
        public Int32[] layerAttribToReqAttrib;
        public RegExOptions regExOptions;
        [MarshalAs(UnmanagedType.I1)]
        public bool limitFeatures;
        public UInt32 featureLimit;
        [MarshalAs(UnmanagedType.I1)]
        public bool ignoreFeatures;
        public UInt32 featuresIgnored;
        [MarshalAs(UnmanagedType.I1)]
        public bool limitDates;
        public UInt32 dateLimit;
        [MarshalAs(UnmanagedType.I1)]
        public bool ignoreDates;
        public UInt32 datesIgnored;
        [MarshalAs(UnmanagedType.I1)]
        public bool useDateRange;
        public UInt16 earlyDate_year;
        public UInt16 earlyDate_month;
        public UInt16 earlyDate_day;
        public UInt16 lateDate_year;
        public UInt16 lateDate_month;
        public UInt16 lateDate_day;
        public UInt32 preTextLimit;
        public UInt32 postTextLimit;
        public UInt32 nameLimit;
        public UInt32 extTextLimit;
        public UInt32 extTypeLimit;
        public UInt32 allDatesLimit;
        public UInt32 exDateTextLimit;
        public UInt32 filenameLimit;
        public UInt32 fileTypeLimit;
        [MarshalAs(UnmanagedType.I1)]
        public bool skipHidden;
        [MarshalAs(UnmanagedType.I1)]
        public bool skipSystem;
        public String[] skipFiles;
        [MarshalAs(UnmanagedType.I1)]
        public bool includeTypes;
        public String[] fileTypes;
        public LXTCoordFormatType format;
        [MarshalAs(UnmanagedType.I1)]
        public bool editErrors;
        [MarshalAs(UnmanagedType.I1)]
        public bool attributeErrors;
        /// <summary>
        /// Because ExtractParams is passed [In, Out], whatever the callee writes into these flags
        /// and log strings is copied back into the caller's struct when the call returns.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool dataExceedsTotalLimit;
        [MarshalAs(UnmanagedType.I1)]
        public bool dataExceedsLimit;
        [MarshalAs(UnmanagedType.BStr)]
        public String scanLog;
        [MarshalAs(UnmanagedType.BStr)]
        public String badCoordLog;
        public UInt32 storedDataID;
    } // struct ExtractParams

    #region ILocateXTService interface definition

    /// <summary>
    /// InterfaceIsIUnknown binds each method to a vtable slot in declaration order after the three
    /// IUnknown slots, so reordering or inserting members calls the wrong native function. The Guid
    /// must equal the native IID. With default PreserveSig, a failing HRESULT is thrown as an
    /// exception, and each declared return type is the native [out, retval] value.
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("02DE6A70-D7D4-4FA4-817A-090CEB857C8C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ILocateXTService
    {
        String GetFileText(string filepath);
        [return: MarshalAs(UnmanagedType.I1)]
        bool
        ConvertCoord([In, Out] ref ConvertCoordParams ccp);

        /// <summary>
        /// LPArray passes each array as a bare pointer to its first element with no length, so the
        /// callee has to learn each count some other way. A null array becomes a null pointer.
        /// </summary>
        void
        ExtractFeatures([In, Out] ref ExtractParams ep,
            [MarshalAs(UnmanagedType.LPArray)] XYUnit[] xyUnits,
            [MarshalAs(UnmanagedType.LPArray)] ListTerm[] listTerms,
            [MarshalAs(UnmanagedType.LPArray)] EraListTerm[] eraListTerms
        );

        void AppendToExistingLayer([In, Out] ref ExtractParams ep);

        string[]
        GetAttribMatchingInfo([In, Out] ref ExtractParams ep);

        int
        FeaturesToLocations([In, Out] ref FeaturesToLocationsParams ftlp);

        /// <summary>
        /// The RegExOptions is marked [In] only, so changes the callee makes to it are not copied
        /// back.
        /// </summary>
        uint OpenConvertCoordEx([In] ref RegExOptions reo);
        void CloseConvertCoordEx(uint cookie);
        [return: MarshalAs(UnmanagedType.I1)]
        bool ConvertCoordEx([In, Out] ref ConvertCoordParamsEx ccpEx, uint cookie);
    }
    #endregion // ILocateXTService interface definition

    [ComVisible(true)]
    internal struct FeaturesToLocationsParams
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string fullFilePath;
        public Int32 repoID;
        [MarshalAs(UnmanagedType.BStr)]
        public string mapURI;
        [MarshalAs(UnmanagedType.BStr)]
        public string layerURI;
        [MarshalAs(UnmanagedType.BStr)]
        public string fieldName;
    } // struct FeaturesToLocationsParams

    #region ILocateXTSync interface definition

    [ComImport]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("04E4D40C-6964-4DC3-9A92-982D53C12A98")]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ILocateXTSync
    {
        void OnContentsUpdated(String[] strAry);
    }
    #endregion // ILocateXTSync interface definition
}
