/*
 * Declares the managed side of a native service boundary: COM interfaces imported by GUID for
 * coordinate systems, time zones, URI checks and a workspace factory, plus the structs and enums
 * that cross that boundary as arguments, results, statuses and error codes. Each interface derives
 * from IUnknown only, so the runtime calls its methods through vtable slots in declaration order.
 * Each struct is laid out field by field in declaration order, so reordering, inserting or
 * removing members shifts what the native side reads. None of the methods use PreserveSig, so a
 * failing HRESULT from native code reaches the caller as a thrown exception, whose HResult can be
 * compared with the error-code enums below.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Native object for a projected coordinate system, reached only through these get/set pairs.
    /// Because the interface is IUnknown-based, each method's position is its vtable slot; keep the
    /// order exactly as declared, including the SetProjectioFactoryCode spelling, which only the
    /// managed name depends on.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("112F5CD2-07D9-4CAC-B6C1-42DB88A7B1C7")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProjectedCoordinateSystemInterop
    {
        /// <summary>
        /// The returned BSTR is turned into a managed string and the native copy freed by the
        /// marshaller. Setter parameters carry no attribute, but the COM interop default for a
        /// string parameter is also BSTR, so both directions use the same wire form.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDisplayName();
        void SetDisplayName(string displayName);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetAuthority();
        void SetAuthority(string authority);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetProjection();
        void SetProjection(string projection);
        /// <summary>
        /// The factory code is a plain int and travels by value, with no conversion, as do the wkid
        /// and the double linear unit below.
        /// </summary>
        int GetProjectionFactoryCode();
        void SetProjectioFactoryCode(int factoryCode);
        /// <summary>
        /// Returns an interface pointer rather than a copy of values, so changes made through it
        /// act on the native property set it points to.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetProjectionParameters();
        void SetProjectionParameters(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet nativePropertySet);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLinearUnitName();
        void SetLinearUnitName(string linearUnitName);
        int GetWkid();
        void SetWkid(int wkid);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetWkt();
        void SetWkt(string wkt);
        double GetLinearUnit();
        void SetLinearUnit(double linearUnit);
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetProperties();
        void SetProperties(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet nativePropertySet);
        /// <summary>
        /// The geographic coordinate system comes back as another interop interface, so the caller
        /// holds a live native reference, not a snapshot.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.IGeographicCoordinateSystemInterop GetGeographicCoordinateSystem();
        void SetGeographicCoordinateSystem(ArcGIS.Desktop.Internal.DesktopService.IGeographicCoordinateSystemInterop geographicCoordinateSystem);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GenerateWkt();
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Time zone lookups and conversions run in native code. Dates cross as OLE Automation doubles,
    /// the form DateTime.ToOADate and DateTime.FromOADate use: whole days since 30 December 1899,
    /// with the time of day as the fraction, so 1.5 is noon on 31 December 1899.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("EB8D2508-EE37-40C5-A009-EBAAF815C181")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ITimeZoneService
    {
        /// <summary>
        /// Comes back as a SAFEARRAY of BSTRs, which the marshaller copies into a new managed
        /// string array.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetTimeZones();
        /// <summary>
        /// Both names are out parameters, each marshalled from a BSTR the callee allocates.
        /// </summary>
        void GetTimeZoneDisplayFromID(string timeZoneID, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string timeZoneDisplayName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string timeZoneLongDisplayName);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLocalTimeZone();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] GetIANATimeZones();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLocalIANATimeZone();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetWindowsIDFromIanaID(string ianaID);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetIanaIDFromWindowsID(string windowsID, bool respectDST);
        /// <summary>
        /// VARIANT_BOOL is a 16-bit value where true is -1 and false is 0; the marshaller maps it
        /// to a managed bool.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool IsWindowsID(string timeZoneID);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        bool HasDefaultDstOffset(string timeZoneID);
        /// <summary>
        /// The map and layer are named by URI strings plus the repository ID, and the same OA-date
        /// double goes in and comes out, so one call converts a single instant from layer time to
        /// display time.
        /// </summary>
        double ProjectTimeFromLayerToDisplay(int repositoryID, string mapURI, string layerURI, string fieldName, double oaDate);
        double ProjectTimeFromDisplayToLayer(int repositoryID, string mapURI, string layerURI, string fieldName, double oaDate);
        double ProjectTimeFromTimeReferenceToDisplay(int repositoryID, string mapURI, string timeRefXML, double oaDate);
        double ProjectTimeFromDisplayToTimeReference(int repositoryID, string mapURI, string timeRefXML, double oaDate);
        /// <summary>
        /// Offsets are in minutes and fit a short, which reaches ±32767 minutes; any real UTC
        /// offset, up to 14 hours or 840 minutes, is far inside that range.
        /// </summary>
        void ProjectTimeOffsetToDisplay(int repositoryID, string mapURI, double oaDate, short offsetInMinutes, out double newOADate, out short newOffsetInMinutes);
        void ProjectTimeOffsetToTimeReferenceOffset(double oaDate, short offsetInMinutes, string ianaID, string windowsID, out double newOADate, out short newOffsetInMinutes);
        /// <summary>
        /// In OA-date units one day is 1.0 and one minute is 1/1440, so the gap between offsets of
        /// +60 and -300 minutes, which is 360 minutes, equals 0.25 of a day.
        /// </summary>
        double ProjectTimeOffsetToOffset(double oaDate, short offsetInMinutes, short newOffsetInMinutes);
        /// <summary>
        /// The In and VariantBool attributes send allowDST as a one-way VARIANT_BOOL; the next two
        /// methods pass their DST flags the same way.
        /// </summary>
        double ProjectTimeOffsetToTimeReference(double oaDate, short offsetInMinutes, string ianaID, string windowsID, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool allowDST);
        double ProjectDateFromTimeReferenceToOffset(double oaDate, string ianaID, string windowsID, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool allowDST, short offsetInMinutes);
        /// <summary>
        /// Takes both the old and the new time reference, each as an IANA ID, a Windows ID and a
        /// DST flag, so the caller passes the full description of each side.
        /// </summary>
        double ProjectTimeToTimeReference(double oaDate, string oldIanaID, string oldWindowsID, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool oldAllowDST, string newIanaID, string newWindowsID, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool newAllowDST);
        /// <summary>
        /// No MarshalAs attribute here, but on a COM interface the return string still defaults to
        /// BSTR, the same as the attributed methods above.
        /// </summary>
        string QueryMapDisplayTimeReference(int repositoryID, string mapURI);
        string QueryLayerDisplayTimeReference(int repositoryID, string layerURI, string fieldName);
        /// <summary>
        /// Four outputs come back at once: the tracking flag as VARIANT_BOOL, two field names, and
        /// the time reference as XML text, all filled by the callee.
        /// </summary>
        void QueryEditorTrackingDateFieldInfo(int repositoryID, string layerPath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] out bool trackingEnabled, out string createdAtFieldName, out string editedAtFieldName, out string timeRefXML);
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Native checks and settings for URIs, with lists of file extensions and URI schemes kept on
    /// the native side.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("628176A7-086C-487B-A9C6-1DF840CC47C9")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IURISecurityService
    {
        /// <summary>
        /// The bool return has no attribute; on a COM interface it still marshals as VARIANT_BOOL.
        /// </summary>
        bool IsSafeUri(string uri);
        /// <summary>
        /// Takes five independent flags in one call. Callers must keep the argument order, since
        /// all five are bool and the compiler cannot catch a swap.
        /// </summary>
        void Setup(bool enabled, bool supportLinks, bool supportFiles, bool supportFolders, bool supportSchemes);
        /// <summary>
        /// An unattributed string array on a COM interface defaults to a SAFEARRAY of BSTR, the
        /// same wire form that ITimeZoneService spells out.
        /// </summary>
        string[] GetFileExtensions();
        void PutFileExtensions(string[] extensions);
        /// <summary>
        /// The @ prefix only makes the identifier verbatim; the parameter is still named extension.
        /// </summary>
        void AddFileExtension(string @extension);
        void RemoveFileExtension(string @extension);
        void ClearFileExtensions();
        string[] GetUriSchemes();
        void PutUriSchemes(string[] scheme);
        void AddUriScheme(string scheme);
        void RemoveUriScheme(string scheme);
        void ClearUriSchemes();
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Native object for a vertical coordinate system. It adds a datum and spheroid description to
    /// the name, wkid and unit members the projected interface also has, and the same rule applies:
    /// declaration order is vtable order.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("6B7DB7AA-999B-498A-9439-BB572845F70D")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVerticalCoordinateSystemInterop
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetName();
        void SetName(string name);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDisplayName();
        void SetDisplayName(string displayName);
        int GetWkid();
        void SetWkid(int wkid);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetWkt();
        void SetWkt(string wkt);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetAuthority();
        void SetAuthority(string authority);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetLinearUnitName();
        void SetLinearUnitName(string linearUnitName);
        double GetLinearUnit();
        void SetLinearUnit(double linearUnit);
        /// <summary>
        /// The direction is a plain int here. Its meaning is set by the native side, so callers
        /// should pass back values they read from it rather than ones they construct.
        /// </summary>
        int GetPositiveDirection();
        void SetPositiveDirection(int direction);
        double GetVerticalShift();
        void SetVerticalShift(double verticalShift);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetDatum();
        void SetDatum(string datum);
        /// <summary>
        /// DatumType crosses as its underlying integer, so its numbering must match the native
        /// enum.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.DatumType GetDatumType();
        void SetDatumType(ArcGIS.Desktop.Internal.DesktopService.DatumType datumType);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetSpheroid();
        void SetSpheroid(string spheroid);
        /// <summary>
        /// The three ellipsoid numbers have separate setters. Inverse flattening relates them as
        /// a/(a−b): for a = 100 and b = 99 it is 100/1 = 100.
        /// </summary>
        double GetSemimajorAxis();
        void SetSemimajorAxis(double semimajorAxis);
        double GetSemiminorAxis();
        void SetSemiminorAxis(double semiminorAxis);
        double GetInverseFlattening();
        void SetInverseFlattening(double inverseFlattening);
        ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetProperties();
        void SetProperties(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet nativePropertySet);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GenerateWkt();
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Declares a single method that returns an identifier as a BSTR.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.Guid("8A8A163D-81A4-44BB-8D6E-F2682B21493B")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IWorkspaceFactoryObserver
    {
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetWorkspaceFactoryID();
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Marshalled as a sequential struct: one BSTR followed by two doubles.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct InitDeviceLocationArgs
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SpatialReference;
        public double AntennaHeight;
        public double AccuracyThreshold;
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The lock owner, a 64-bit start time and a status. The enum field crosses as its underlying
    /// int, so esriProProjectLockStatus must keep the native numbering.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct LockStatusResult
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string owner;
        public long startTime;
        public ArcGIS.Desktop.Internal.DesktopService.esriProProjectLockStatus status;
    }
    /// <summary>
    /// Every value is given explicitly so it matches the native numbering. The locators run 0 to 17
    /// without gaps, and the layer and table kinds form a separate run from 3162 to 3165;
    /// renumbering either run breaks the native mapping.
    /// </summary>
    public enum MapFindProviderType
    {
        UnknownLocator = 0,
        PortalLocator = 1,
        LocalLocator = 2,
        LocalCompositeLocator = 3,
        LocalEagleLocator = 4,
        XYLocator = 5,
        RematchLocator = 6,
        RemoteLocator = 7,
        LayerLocator = 8,
        PortalItemLocator = 9,
        ServiceLayerLocator = 10,
        TableLocator = 11,
        ServiceTableLocator = 12,
        Locator93 = 13,
        ClientLocatorView = 14,
        PublicServiceLocator = 15,
        BatchGeocodeHelper = 16,
        RoutingLocator = 17,
        FeatureLayer = 3162,
        AGSFeatureLayer = 3163,
        StandaloneTable = 3164,
        AGSStandaloneTable = 3165,
    }
    /// <summary>
    /// Feature stands apart at 3160, below the provider run that starts at 3162.
    /// </summary>
    public enum MapFindResultType
    {
        CandidateLocations = 0,
        SearchSuggestions = 1,
        RematchCandidateLocations = 2,
        Feature = 3160,
    }
    /// <summary>
    /// CharSet.Auto affects only string fields without their own MarshalAs. The single string here
    /// is marked BStr, so the charset setting does not change how it is marshalled.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct MetadataInfo
    {
        /// <summary>
        /// In a struct an unattributed bool marshals as a 4-byte Win32 BOOL. VariantBool makes each
        /// of these a 2-byte VARIANT_BOOL, which changes the field offsets that come after it.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool isReadOnly;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool needUpgrade;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string xml;
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The project ID and status come first, then three BSTR paths and messages. The status is read
    /// as an int through OpenProjectStatus.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    internal struct OpenProjectResult
    {
        public int projectID;
        public ArcGIS.Desktop.Internal.DesktopService.OpenProjectStatus status;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string binaryReferencePath;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string localCachePath;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string errorMessage;
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The numbers are fixed at 0 to 2 to match the native status values in OpenProjectResult.
    /// </summary>
    internal enum OpenProjectStatus
    {
        Normal = 0,
        Autorepaired = 1,
        LockNotAcquired = 2,
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// These are failure HRESULTs; their high bit is set, which makes each one negative as an int.
    /// The 34 values rise by one, from -2147160063 to -2147160030. They are ordered by number, not
    /// by name, so the last Save code comes after the Open codes. Compare an exception's HResult
    /// with them by casting it to this enum.
    /// </summary>
    internal enum ProjectServiceErrorCode
    {
        RepositoryManagerUnavailable = -2147160063,
        RepositoryNotFound = -2147160062,
        RestoreFromBackupFailed = -2147160061,
        RepathProjectItemFailed = -2147160060,
        SaveProjectPathNotFound = -2147160059,
        SaveProjectDiskFull = -2147160058,
        SaveProjectCannotCopy = -2147160057,
        SaveProjectGeneralPortalIssue = -2147160056,
        SaveProjectNotActivePortal = -2147160055,
        SaveProjectNoPortalUrl = -2147160054,
        SaveProjectNotSignedOn = -2147160053,
        SaveProjectCannotGetToken = -2147160052,
        SaveProjectNotExist = -2147160051,
        SaveProjectNotAuthorized = -2147160050,
        SaveProjectExceedLimitPreCheck = -2147160049,
        SaveProjectExceedLimitPostCheck = -2147160048,
        SaveProjectFailedToConnect = -2147160047,
        SaveProjectSaveAsP2PNoImpl = -2147160046,
        SaveProjectAcquireLockFailed = -2147160045,
        SaveProjectFileSizeExceedLimit = -2147160044,
        SaveProjectCanceled = -2147160043,
        SaveProjectTimedOut = -2147160042,
        SaveProjectGeneralFailure = -2147160041,
        OpenProProjectNotLoggedIn = -2147160040,
        OpenProProjectGeneralFailure = -2147160039,
        OpenProProjectWriteCacheFailure = -2147160038,
        OpenProProjectPortalNotActive = -2147160037,
        OpenProProjectNotExist = -2147160036,
        OpenProProjectNotAuthorized = -2147160035,
        OpenProProjectNetworkNotAvailable = -2147160034,
        OpenProProjectIsLocked = -2147160033,
        OpenProProjectFailedMD5Check = -2147160032,
        OpenProProjectCorruptedProject = -2147160031,
        SaveProjectCloudDriveSaveAsFailure = -2147160030,
    }
}
namespace ArcGIS.Desktop.Internal.DesktopService
{
    public enum ProjectionPropertyType
    {
        EqualArea = 0,
        Conformal = 1,
        EquidistantFromOnePoint = 2,
        EquidistantAlongMeridians = 3,
        Compromise = 4,
    }
    /// <summary>
    /// E_ABORT and E_FAIL are the standard COM HRESULTs 0x80004004 and 0x80004005.
    /// E_GENERAL_FAILURE is listed only with the number shown.
    /// </summary>
    public enum ServiceErrorCodes
    {
        E_ABORT = -2147467260,
        E_FAIL = -2147467259,
        E_GENERAL_FAILURE = -2147220992,
    }
    public enum SortFieldOptions
    {
        relevance = 0,
        date = 1,
        title = 2,
        owner = 3,
        type = 4,
        featureType = 5,
        key = 6,
        category = 7,
        path = 8,
        size = 9,
        @alias = 10,
        created = 11,
        score = 12,
        numViews = 13,
        rating = 14,
        bbox = 15,
    }
    /// <summary>
    /// Holds only two doubles, so the struct is blittable: 16 bytes, copied as-is with no
    /// conversion, and arrays of it are contiguous.
    /// </summary>
    public struct WKSPoint
    {
        public double X;
        public double Y;
    }
    /// <summary>
    /// Adds Z to the two-coordinate point, making 24 bytes, also blittable.
    /// </summary>
    public struct WKSPointZ
    {
        public double X;
        public double Y;
        public double Z;
    }
    /// <summary>
    /// Many names share a value; 2 alone is named by Succeeded, esriHistoryItemStatusSuccess,
    /// esriHistoryItemStatusCompleted, esriHistoryItemStatusSucceed and esriJobSkipped. ToString on
    /// such a value may return any one of its names, so compare values, not strings.
    /// </summary>
    public enum esriHistoryItemStatus
    {
        Pending = 0,
        Executing = 1,
        Succeeded = 2,
        SucceededWithWarnings = 3,
        Failed = 4,
        TimedOut = 5,
        Canceled = 6,
        InvalidJob = 7,
        // The names the geoprocessing history gives the same states.
        esriHistoryItemStatusPending = Pending,
        esriHistoryItemStatusRunning = Executing,
        /// <summary>
        /// A switch may not list two aliases of the same value as separate cases, because the
        /// compiler rejects the duplicate label.
        /// </summary>
        esriHistoryItemStatusSuccess = Succeeded,
        esriHistoryItemStatusCompleted = Succeeded,
        esriHistoryItemStatusWarning = SucceededWithWarnings,
        esriHistoryItemStatusError = Failed,
        esriHistoryItemStatusCanceled = Canceled,
        esriHistoryItemStatusScheduledInvalid = InvalidJob,
        esriHistoryItemStatusExecuting = Executing,
        esriHistoryItemStatusSucceed = Succeeded,
        esriHistoryItemStatusCancel = Canceled,
        // A state outside the native numbers: an item whose state is not known yet.
        esriHistoryItemStatusUnknown = -1,
        // The names the raster function history gives them; it reads every state below
        // esriJobSkipped as still running, so that name stands on the first final state.
        esriJobPending = Pending,
        esriJobExecuting = Executing,
        esriJobSkipped = Succeeded,
    }
    /// <summary>
    /// No member is 0, so default(esriHistoryItemType) and an uninitialized field hold an unnamed
    /// value, and ToString on it prints "0".
    /// </summary>
    public enum esriHistoryItemType
    {
        Local = 1,
        Portal = 2,
        // The names the geoprocessing history gives them.
        esriHistoryItemTypeLocal = Local,
        esriHistoryItemTypeRemote = Portal,
        // The names the raster function history gives them.
        esriLocalRasterJob = Local,
        esriRemoteRasterJob = Portal,
    }
    /// <summary>
    /// The values keep the native numbering 0 to 4, since LockStatusResult carries this enum across
    /// as an int. The member spelled aquired is referred to by that spelling.
    /// </summary>
    internal enum esriProProjectLockStatus
    {
        available = 0,
        unavailable = 1,
        aquired = 2,
        in_use = 3,
        expired = 4,
    }
    /// <summary>
    /// The access kinds are 0 to 4, and each is repeated below under up to two more names. For
    /// example, 3 is esriReplicaBothReadWrite, esriReplicaTwoWay and esriReplicaAccessTwoWay. Only
    /// esriReplicaCheckOut adds a new number, 5.
    /// </summary>
    public enum esriReplicaAccessType
    {
        esriReplicaAccessNone = 0,
        esriReplicaChildReadOnly = 1,
        esriReplicaParentReadOnly = 2,
        esriReplicaBothReadWrite = 3,
        esriReplicaParentOrChildReadOnly = 4,
        // The replica kinds that the catalog's replica pages name: the one-way and two-way kinds are the access
        // types above (one way is parent to child, the child read-only); a check-out has a number of its own.
        esriReplicaOneWay = esriReplicaChildReadOnly,
        esriReplicaOneWayChildToParent = esriReplicaParentReadOnly,
        esriReplicaTwoWay = esriReplicaBothReadWrite,
        esriReplicaOneWayUsingArchiving = esriReplicaParentOrChildReadOnly,
        esriReplicaCheckOut = 5,
        esriReplicaAccessOneWayFromParent = esriReplicaOneWay,
        esriReplicaAccessOneWayToParent = esriReplicaOneWayChildToParent,
        esriReplicaAccessTwoWay = esriReplicaTwoWay,
        esriReplicaAccessOneWay = esriReplicaOneWayUsingArchiving,
        esriReplicaAccessCheckOut = esriReplicaCheckOut,
    }
    /// <summary>
    /// The values are separate bits, but the enum has no Flags attribute. ToString on a combination
    /// such as 1 | 2 therefore prints "3", and there is no member for 0.
    /// </summary>
    public enum esriReplicaState
    {
        esriReplicaStateSendingData = 1,
        esriReplicaStateWaitingForData = 2,
        esriReplicaStateSendingAcknowledgment = 4,
    }
    /// <summary>
    /// The four types are single bits, and esriReplicaTypeAny is 1 | 2 | 4 | 8 = 15, so test
    /// membership with a bitwise AND against a type rather than with equality. Because there is no
    /// Flags attribute, ToString names a combination only when it equals a member; 15 prints
    /// esriReplicaTypeAny and 3 prints "3".
    /// </summary>
    public enum esriReplicaType
    {
        esriReplicaTypeChild = 1,
        esriReplicaTypeParent = 2,
        esriCheckOutTypeChild = 4,
        esriCheckOutTypeParent = 8,
        esriReplicaTypeAny = 15,
        // A replica's role as the catalog's replica pages read it ("ROLE"): unknown, child or parent, and the
        // partial parent and second generation child, which take bits above the types.
        esriReplicaRoleUnknown = 0,
        esriReplicaRoleChild = esriReplicaTypeChild,
        esriReplicaRoleParent = esriReplicaTypeParent,
        esriReplicaRoleParent_Partial = 16,
        esriReplicaRoleDerived_2ndGen = 32,
    }
    /// <summary>
    /// A contiguous run from 0 to 6; default(esriSQLiteType) is esriSQLiteDatabase.
    /// </summary>
    public enum esriSQLiteType
    {
        esriSQLiteDatabase = 0,
        esriSQLiteDatabaseWithEsriSpatialType = 1,
        esriSpatiaLite = 2,
        esriGeopackage = 3,
        esriMobileGeodatabase = 4,
        esriOfflineMobileGeodatabase = 5,
        esriMapPackageMobileGeodatabase = 6,
    }
}
namespace ArcGIS.Desktop.Internal.Framework
{
    /// <summary>
    /// The values rise in the order listed, so a comparison such as mode &gt;= Normal selects both
    /// Normal and Best.
    /// </summary>
    internal enum AntialiasingMode
    {
        None = 0,
        Fast = 1,
        Normal = 2,
        Best = 3,
    }
    /// <summary>
    /// Two values; the default, 0, is PreserveColorValues.
    /// </summary>
    internal enum ColorConversionRule
    {
        PreserveColorValues = 0,
        PreserveColorAppearance = 1,
    }
    /// <summary>
    /// Marshalled in declaration order. Bools are VARIANT_BOOL, string lists are SAFEARRAYs of
    /// BSTR, and single strings are BSTR; content_length is one of the strings, not a number. The
    /// timeout is split across four int fields. A caller holding a TimeSpan can fill them from
    /// Days, Hours, Minutes and Seconds, so 1:30:00 gives 0, 1, 30 and 0.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct HttpParamInfo
    {
        public int buffer_size;
        public int timeout_days;
        public int timeout_hours;
        public int timeout_minutes;
        public int timeout_seconds;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool allow_redirect;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool allow_overwrite;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] accept_parameters;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] accept_charsets;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] accept_encodings;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] accept_languages;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string cache_control;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] accept_connections;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string host;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] pragmas;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] user_agents;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool show_dialogs;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string content_disposition;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] content_encoding;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        public string[] content_language;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string content_length;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string content_location;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string content_md5;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string content_range;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string content_type;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool allow_nonblockingrequest;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)]
        public bool HEAD_Request;
    }
    /// <summary>
    /// Three BSTR fields in declaration order. The struct has no bool or array fields, so no other
    /// marshalling attributes are needed.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct HttpPartInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string partName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string partValue;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string partPath;
    }
}
