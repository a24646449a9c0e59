using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Values cross the native boundary as integers, so existing numbers must stay as they are.
    /// </summary>
    public enum VersionAccessLevel
    {
        Private = 0,
        Public = 1,
        Protected = 2
    }

    /// <summary>
    /// Field order fixes the marshaled layout the native side reads, so fields must not be
    /// reordered, inserted or removed.
    /// </summary>
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct VersionInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
        public VersionAccessLevel VersionAccess;
        /// <summary>
        /// VARIANT_BOOL is two bytes, with true as -1 and false as 0, not a one-byte bool.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsOwner;
        [MarshalAs(UnmanagedType.BStr)]
        public string ParentVersionName;
    }

    /// <summary>
    /// Fields marshal in declared order. Each string crosses as a BSTR, and tableType as the enum's
    /// integer code.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    struct RevTableInfo
    {
        public Int32 tableId;
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        [MarshalAs(UnmanagedType.BStr)]
        public string path;
        [MarshalAs(UnmanagedType.BStr)]
        public string fieldsInfoXML;
        public revTableType tableType;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    struct LRSRouteTableInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string RouteIDFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string FromDateFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ToDateFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string TableConnectionXML;
        [MarshalAs(UnmanagedType.BStr)]
        public string GapCalibrationType;
        [MarshalAs(UnmanagedType.BStr)]
        public string GapCalibrationOffset;
        [MarshalAs(UnmanagedType.BStr)]
        public string UnitsOfMeasure;
        /// <summary>
        /// This is a COM SAFEARRAY of BSTRs, not a C-style pointer array. A null array and an empty
        /// one can reach the native side differently.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public string[] EventNamesArray;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    struct LRSEventTableInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string FromMeasureFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ToMeasureFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string FromRouteIDFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ToRouteIDFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string FromDateFieldName;
        [MarshalAs(UnmanagedType.BStr)]
        public string ToDateFieldName;

        /// <summary>The route id field of an event on one route: the from route's.</summary>
        public string RouteIDFieldName { get => FromRouteIDFieldName; set => FromRouteIDFieldName = value; }
    }

    /// <summary>
    /// Arrives by value in the execution callbacks. Layout is declaration order, so keep it aligned
    /// with the native definition.
    /// </summary>
    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal struct RuleExecutionInfo
    {
        /// <summary>
        /// Pointer-sized opaque value that is passed through, not dereferenced here. It lets
        /// callbacks be matched to the run that raised them.
        /// </summary>
        public IntPtr Handle;
        public validationResultItemStatus Status;
        public Int32 TotalResultsCount;
        [MarshalAs(UnmanagedType.BStr)]
        public string ExecutionStartTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string ExecutionEndTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string TotalExecutionTime;
        public Int32 TotalRecordsValidated;
        [MarshalAs(UnmanagedType.BStr)]
        public string ExecutionID;
        public Int32 SessionID;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool Cancelled;
    }

    [ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    struct RunRulesProgressInfo
    {
        public IntPtr Handle;
        /// <summary>
        /// Plain integer as sent by the native side. No clamping to 0..100 is done here.
        /// </summary>
        public Int32 PercentComplete;
        // The execution the progress is of (the validation results gallery finds its item by it).
        [MarshalAs(UnmanagedType.BStr)]
        public string ExecutionID;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComVisible(true)]
    struct MapMemberInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Uri;
        [MarshalAs(UnmanagedType.BStr)]
        public string DataConnectionXML;
        [MarshalAs(UnmanagedType.BStr)]
        public string DefQuery;
        /// <summary>
        /// SAFEARRAY of 64-bit feature ids; it may be empty when nothing is selected.
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        public Int64[] selectedFIDs;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    struct SymbolizationLayersURIInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string PointLayerURI;
        [MarshalAs(UnmanagedType.BStr)]
        public string LineLayerURI;
        [MarshalAs(UnmanagedType.BStr)]
        public string PolygonLayerURI;
    }

    /// <summary>
    /// Values step by two (2, 4, 6, 8), so they are not contiguous indexes.
    /// </summary>
    enum reviewerResultPhase
    {
        reviewerRPReview = 2,
        reviewerRPCorrection = 4,
        reviewerRPVerification = 6,
        reviewerRPUnknown = 8
    }

    /// <summary>
    /// Members are sequential codes rather than single bits. Or-ing two of them yields another
    /// member, e.g. revTableAdminLocation | revTableMain == 0x3 == revTableCheckRun. Compare with
    /// == rather than testing bits.
    /// </summary>
    [Flags]
    enum revTableType
    {
        revTableSession = 0,
        revTableAdminLocation = 0x1,
        revTableMain = 0x2,
        revTableCheckRun = 0x3,
        revTablePoint = 0x4,
        revTableLine = 0x5,
        revTablePolygon = 0x6,
        revTableBitMap = 0x7,
        revTableConfig = 0x8,
        revTableAdminCustomFields = 0x9,
        revTableAdminDescriptions = 0xa,
        revTableGUIProperties = 0xb,
        revTableBatchMetadata = 0xc,
        revSessionTableProps = 0xd,
        revTableLocation = 0xe,
        revTableBatchRun = 0xf,
        revTableWorkspaceVersion = 0x10,
        /// <summary>
        /// Marks the end of the known codes at 0x11, which equals revTableWorkspaceVersion |
        /// revTableAdminLocation.
        /// </summary>
        revTableUnknown = 0x11
    }

    enum revSortOrder
    {
        revAscending = 1,
        revAscendingNoCase = 2,
        revDescending = 3,
        revDescendingNoCase = 4
    }

    enum reviewerLifeCycleStatus
    {
        /// <summary>
        /// Zero is the default of an unset field, so an uninitialized status reads as Unknown.
        /// </summary>
        reviewerLCSUnknown = 0,
        reviewerLCSReviewed = 1,
        reviewerLCSResolved = 2,
        reviewerLCSMarkAsException = 3,
        reviewerLCSResolvedAcceptable = 4,
        reviewerLCSUnresolvedException = 5,
        reviewerLCSResolvedUnacceptable = 6,
        reviewerLCSUnresolvedUnacceptable = 7,
        reviewerLCSUnresolvedAcceptable = 8,
        reviewerLCSResolvedException = 9,
        reviewerLCSNew = 10,
        reviewerLCSPass = 11,
        reviewerLCSFail = 12
    }

    enum reviewerDescriptionType
    {
        reviewerDTCommitReviewerTable = 0,
        reviewerDTCorrectionEvaluation = 1,
        reviewerDTCorrectionExplanation = 2,
        reviewerDTFlagMissingFeatures = 3,
        reviewerDTVerificationStatus = 4,
        reviewerDTBatchJobStatus = 5,
        reviewerDTBatchJobRunContext = 6,
        reviewerDTLifeCycleStatus = 7,
        reviewerDTLifeCyclePhase = 8
    }

    [Flags]
    /// <summary>
    /// Different options for which rules to run.
    /// </summary>
    /// <since>1.1</since>
    public enum runRuleTypes
    {
        /// <summary>
        /// Attribute rules run fast and independently per feature.
        /// </summary>
        /// <since>1.1</since>
        Attribute = 1,
        /// <summary>
        /// Spatial rules may be defined to be independent per feature like GridRelationship or may be dependent with all features processed together like DuplicateFeature
        /// </summary>
        /// <since>1.1</since>
        Spatial = 2,
        /// <summary>
        /// Future spatial rule types (for example network connectivity rules) may not fit the independent or dependent buckets
        /// </summary>
        /// <since>1.1</since>
        UnknownRuleType = 4,
    }

    //ReviewerConstants
    enum reviewerErrors
    {
        /// <summary>
        /// These are failure HRESULTs with the sign bit set. They run consecutively from
        /// 0x80045300, each one above the last.
        /// </summary>
        E_REV_MISSINGTABLES = -2147200256,
        E_REV_OUTOFDATEWORKSPACE = -2147200255,
        E_REV_INVALIDWORKSPACE = -2147200254,
        E_REV_MISSINGSESSIONFIELD = -2147200253,
        E_REV_MISSINGWORKSPACE = -2147200252,
        E_REV_NOFEATUREEXTENT = -2147200251
    }

    /// <summary>
    /// Values are implicit, 0 for NotStarted through 8 for Error. Inserting or reordering members
    /// shifts every later code the native side sends.
    /// </summary>
    enum validationResultItemStatus
    {
        NotStarted,
        InProgress,
        Cancelled,
        Queued,
        Completed,
        CompletedWithResults,
        CompletedWithWarnings,
        Cancelling,
        Error
    }

    [Flags]
    /// <summary>
    /// Different options for what features are used as input for rules.
    /// </summary>
    /// <since>1.1</since>
    public enum runRulesMode
    {
        /// <summary>
        /// Rules will run on all features from selected layers
        /// </summary>
        /// <since>1.1</since>
        FullDatabase = 1,
        /// <summary>
        /// Rules will only run on features from the selected layers which are also selected in CybeRix
        /// </summary>
        /// <since>1.1</since>
        SelectionSet = 2,
        /// <summary>
        /// Rules will only run on features from selected layers currently visible in the CybeRix extent.
        /// </summary>
        /// <since>1.1</since>
        CurrentExtent = 4,
        /// <summary>
        /// Rules will only run on features from selected layers which have been changed since the last time reconcile was used.
        /// </summary>
        /// <since>1.1</since>
        ChangedFeatures = 8,
        /// <summary>
        /// Rules will only run on visible layers.
        /// </summary>
        /// <since>1.1</since>
        VisibleLayers = 16
    }
}
