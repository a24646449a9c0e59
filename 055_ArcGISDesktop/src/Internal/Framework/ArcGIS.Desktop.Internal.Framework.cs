/*
 * Declares the contracts this framework shares with native and managed callers: COM interfaces
 * imported by IID, public and internal interfaces, enums, a marshaled struct and a delegate,
 * spread across several namespaces, with no method bodies anywhere. The COM interfaces are bound
 * purely by attribute, so their member order and signatures decide how calls land on the native
 * side. Many enums give several names to one value, and their numeric values are what cross
 * process or language boundaries, so renumbering changes meaning even where names stay. The struct
 * and the protobuf-backed enum carry marshaling and wire-format metadata through attributes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ArcGIS.Core.Licensing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Representations;
using ArcGIS.Desktop.Framework.Contracts;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;

namespace ArcGIS.Desktop.Internal.Framework
{
    //
    //^^^^^^^^^^^^^^ UI INTERNAL CONSUMPTION ^^^^^^^^^^^^^^
    //

    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("6BC17FEE-6998-4318-8D93-9B5C54946B5D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IManagedHost
    {
        /// <summary>
        /// Because the interface is IUnknown-based and imported with ComImport, calls bind by
        /// vtable slot in declaration order, so reordering or inserting members here sends calls to
        /// different native methods.
        /// </summary>
        void LoadModule(string moduleID);
        /// <summary>
        /// The function arrives as a pointer-sized integer rather than a delegate, so no delegate
        /// marshaling happens and the caller must pass a pointer the native side can call.
        /// </summary>
        void InvokeOnGUI(nint funcPtr);
        nint GetMainWindow();
        void Shutdown(bool restart);
    }

    #region PlugIn LicenseLevel and Framework Visibility

    public interface IShortcutService
    {
        string[] ShortcutTableRefIDs { get; }
    }

    public interface IPlugInWrapper2
    {
        LicenseLevels LicenseLevel { get; }
        bool IsLicensed { get; }
        bool FlipImageRTL { get; }
        string VisibilityCondition { get; }
    }

    #endregion

    /// <summary>
    /// Only the first member is numbered, so the rest count up from it: warningNotification is 1
    /// and warningModal is 4; these integers are what HandleWarning passes across COM, so
    /// reordering members changes the severity the native side receives.
    /// </summary>
    internal enum SystemWarningSeverity
    {
        warningToast = 0,
        warningNotification,
        warningNotificationWithToast,
        warningCriticalModal,
        warningModal,
    };

    /// <summary>
    /// Manages the display of pending messages. Responsible for coordinating
    /// the different modes in which we can display messages: Modal, Dialog, Log.
    /// </summary>
    [Guid("E50A92B0-C8F7-41D4-B162-42E62CDA4153")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface ISystemWarningHandler
    {
        /// <summary>
        /// Same vtable-order rule as the other imported interfaces: these three members must keep
        /// this order and these signatures.
        /// </summary>
        void HandleWarning(string id, string message, SystemWarningSeverity severity, uint helpContext);
        void ShowToast(string title, string message, uint helpContext);
        void AddNotification(string id, string message, string details, bool showInfo, uint helpContext);
    }

    /// <summary>
    /// Several names share one value here, and with duplicate values Enum.ToString or Enum.GetName
    /// may return any of the sharing names, so code should compare values, not the formatted names.
    /// </summary>
    public enum ProProductType
    {
        ProductElraVo = 0,
        ProductDrone2Map = 1,
        ProductArcGISSure = 2,
        ProductArcGISAllSource = 3,
        // The names the callers use for the same products.
        Pro = ProductElraVo,
        ElraVo = ProductElraVo,
        Drone2Map = ProductDrone2Map,
        DroneToMap = ProductDrone2Map,
        ArcGISSure = ProductArcGISSure,
        ArcGISAllSource = ProductArcGISAllSource,
        ArcGISRealityForCivilEngineering = 4,
        // Licence levels of the main product (the licensing's level codes).
        ProBasic = 100,
        ProStandard = 200,
    }

    /// <summary>
    /// Default and the other aliases reuse earlier values, so default(SecondaryPaneDockBehavior),
    /// which is 0, reads as both DockedBelow and Default.
    /// </summary>
    public enum SecondaryPaneDockBehavior
    {
        DockedBelow = 0,
        Stacked = 1,
        Floating = 2,
        DockedRight = 3,
        // Opened in the tab group of the pane it goes with (the model builder's first choice).
        InParentPane = 4,
        // Docked where it stays in view beside the pane it goes with (the video player's first choice).
        AlwaysVisible = 5,
        Default = DockedBelow,
        StackTabGroup = Stacked,
        SeparateWindow = Floating,
    }

    internal interface SynonymEngine
    {
        string[] getSynonyms(string word);
    }

    #region Event Logging
    /// <summary>
    /// Values cross to logging as plain integers, so existing numbers must not change; new
    /// product-defined types go above UserDefined.
    /// </summary>
    public enum UserExperienceEventType
    {
        Custom = 0,

        // The base event types supported for *all* products
        Startup = 1,
        Shutdown = 2,
        Crash = 3,
        LoadExtension = 4,
        EventClick = 5,
        EventActivate = 6,
        StartupCompleted = 7,
        ShutdownInitiated = 8,
        ActivateRibbonTab = 9,
        LicenseEvent = 10,
        DatabaseEvent = 11,
        BAEvent = 12,

        // This is the base value for event types that
        // a product can define.
        GPEvent = 100,
        UserDefined = 1000,

        // The event types that the parts log beyond these (product-defined, after UserDefined).
        AddingSpectralIndexLayer = 1001,
        /// <summary>
        /// These two aliases point back to the base values 2 and 1, which is why 1002 and 1003 have
        /// no member and the run continues at 1004.
        /// </summary>
        AppShutdown = Shutdown,
        AppStartup = Startup,
        Change = 1004,
        Clicked = 1005,
        Command = 1006,
        Discretionary = 1007,
        ExecuteCommand = 1008,
        Feature = 1009,
        General = 1010,
        GenericSearchFilterDatasetTypes = 1011,
        HelpViewed = 1012,
        InvokeTool = 1013,
        Log = 1014,
        OpenProject = 1015,
        Park = 1016,
        STARTUP_BEHAVIORAL_DATA = 1017,
        StartPage_ChooseCommand = 1018,
        StartPage_FilterType = 1019,
        UIClick = 1020,
        UsageLog = 1021,
        UserInterfaceAction = 1022,
        Uwo_UserAction = 1023,
        VL_SAVE = 1024,
        Workflow = 1025,
    }
    #endregion
}

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
    internal interface IRepresentation
    {
        CommandRepresentation Representation { get; set; }
    }

    #region Shared (UI interface)
    /// <summary>
    /// Internal interface to be used by classes which are responsible
    /// for managing the sort priority property in each sort item.
    /// </summary>
    public interface ICustomSortItemController
    {
        void OnFieldSelectionChanged(CustomSortItemViewModel sortItem);

        void OnSortDirectionChanged(CustomSortItemViewModel sortItem);
    }
    #endregion


    #region Auto Generated Form (UI interface)
    /// <summary>
    /// Numbering starts at 1, so eAscCase is 2, eDesc is 3 and eDescCase is 4; the default value 0
    /// matches no member.
    /// </summary>
    public enum FieldSortProperty
    {
        eAsc = 1,
        eAscCase,
        eDesc,
        eDescCase
    }

    /// <summary>
    /// Members count up from 0, so Alias is 0 and None is 17; default(ArcadeProfile) is therefore
    /// Alias, not None.
    /// </summary>
    public enum ArcadeProfile
    {
        Alias,
        AttributeRuleCalculation,
        AttributeRuleConstraint,
        AttributeRuleValidation,
        CalculateField,
        Charts,
        FieldMapping,
        GeoAnalytics,
        Labeling,
        Layout,
        MeasureVisualization,
        ModelBuilder,
        Popup,
        PopupElementVoxel,
        PopupVoxel,
        Tasks,
        Visualization,
        None
    }

    #endregion
}

namespace ArcGIS.Desktop.Internal.Framework.Diagnostics
{
    /// <summary>
    /// None is 0, so an unset IndicatorStatus reads as None.
    /// </summary>
    public enum IndicatorStatus
    {
        None = 0,
        Busy,
        Warning,
        Error
    }
    public interface IArcMonIndicator
    {
        /// <summary>
        /// Each call returns the status as of that refresh; the interface keeps no state of its
        /// own.
        /// </summary>
        IndicatorStatus OnRefresh();
    }

    #region HTTP request struct placeholder

    /// <summary>
    /// Change this if we have a change in struct ActiveHTTPRequest
    /// it's annotated with MarshalAs, the UnmanagedMemoryStream
    /// tlbimp will take the annotations for marshaling
    /// </summary>
    public struct ActiveHTTPRequest
    {
        /// <summary>
        /// Struct fields use sequential layout by default, so declaration order is the memory
        /// layout handed to native code; adding, removing or reordering fields breaks the match
        /// with the native struct.
        /// </summary>
        public long sequenceID;
        /// <summary>
        /// Each string field marked this way crosses as a BSTR rather than a character pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string url;
        public long runTime;
        public long startTime;
        /// <summary>
        /// These 32-bit members sit between 64-bit fields, so sequential layout inserts alignment
        /// padding, which the native definition must match.
        /// </summary>
        public uint tid;
        public long taskSeqID;
        public int status;
        [MarshalAs(UnmanagedType.BStr)]
        public string contentType;
        [MarshalAs(UnmanagedType.BStr)]
        public string response;
    }
    #endregion
}

namespace ArcGIS.Desktop.Internal.Framework.SmartForms
{
    public enum TextFormatType
    {
        PlainText,
        Markdown,
    }

    /// <summary>
    /// Members count up from 0, so Unknown is 15 and default(FormElementType) is Attachment, not
    /// Unknown.
    /// </summary>
    public enum FormElementType
    {
        Attachment,
        BarcodeSanner,
        CheckBox,
        ComboBox,
        DatePicker,
        Field,
        Group,
        RadioButtons,
        Relationship,
        Switch,
        Text,
        TextArea,
        TextBox,
        TimePicker,
        TimestampOffsetPicker,
        Unknown,
        UtilityNetworkAssociations,
    }

    /// <summary>
    /// newValue is typed object, so value-type field values arrive boxed and may be null.
    /// </summary>
    public delegate void FieldChangedHandler(string fieldName, object newValue);
}

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
    #region Threadsafe perf meter
    /// <summary>
    /// Values 0 through 7 carry the same names and numbers as System.Threading.Tasks.TaskStatus, so
    /// a numeric cast between the two keeps the name; Canceling (8) has no counterpart there.
    /// </summary>
    public enum esriTaskStatus
    {
        Created = 0,
        WaitingForActivation = 1,
        WaitingToRun = 2,
        Running = 3,
        WaitingForChildrenToComplete = 4,
        RanToCompletion = 5,
        Canceled = 6,
        Faulted = 7,
        Canceling = 8
    }

    [ComImport, Guid("B20547C0-C4FC-48CE-A3F4-E3DC1274C022")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IProtoBufDecodeCallback
    {
        /// <summary>
        /// The result returns as a BSTR, and the buffer arrives as a SAFEARRAY of bytes rather than
        /// a raw pointer and length.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string Decode(pbfDecodeType type, [MarshalAs(UnmanagedType.SafeArray)] byte[] pbfBuf);
    }

    /// <summary>
    /// The type value chosen here goes to Decode with each buffer; pbfNone is 0, so an unset value
    /// reads as pbfNone.
    /// </summary>
    internal enum pbfDecodeType
    {
        pbfNone = 0,
        pbfShared = 1,
        pbfNetwork = 2,
        pbfFeature = 3,
        pbfVectorTile = 4,
    }
    #endregion
}

namespace ArcGIS.Desktop.Internal.Framework.EsriPBuffer.EsriExtendedTypes
{
    /// <summary>
    /// OriginalName holds the name as written in the protobuf schema, which Google.Protobuf uses
    /// when formatting or parsing JSON; proto3 requires the zero value first, so an unset field
    /// reads as EsriFieldTypeUnspecified.
    /// </summary>
    public enum FieldType
    {
        [OriginalName("esriFieldType_UNSPECIFIED")] EsriFieldTypeUnspecified = 0,
        [OriginalName("esriFieldTypeSmallInteger")] EsriFieldTypeSmallInteger = 1,
        [OriginalName("esriFieldTypeInteger")] EsriFieldTypeInteger = 2,
        [OriginalName("esriFieldTypeSingle")] EsriFieldTypeSingle = 3,
        [OriginalName("esriFieldTypeDouble")] EsriFieldTypeDouble = 4,
        [OriginalName("esriFieldTypeString")] EsriFieldTypeString = 5,
        [OriginalName("esriFieldTypeDate")] EsriFieldTypeDate = 6,
        [OriginalName("esriFieldTypeOID")] EsriFieldTypeOid = 7,
        [OriginalName("esriFieldTypeGeometry")] EsriFieldTypeGeometry = 8,
        [OriginalName("esriFieldTypeBlob")] EsriFieldTypeBlob = 9,
        [OriginalName("esriFieldTypeRaster")] EsriFieldTypeRaster = 10,
        [OriginalName("esriFieldTypeGUID")] EsriFieldTypeGuid = 11,
        [OriginalName("esriFieldTypeGlobalID")] EsriFieldTypeGlobalId = 12,
        [OriginalName("esriFieldTypeXML")] EsriFieldTypeXml = 13,
        [OriginalName("esriFieldTypeBigInteger")] EsriFieldTypeBigInteger = 14,
        [OriginalName("esriFieldTypeDateOnly")] EsriFieldTypeDateOnly = 15,
        [OriginalName("esriFieldTypeTimeOnly")] EsriFieldTypeTimeOnly = 16,
        [OriginalName("esriFieldTypeTimestampOffset")] EsriFieldTypeTimestampOffset = 17,
    }
}
