/*
 * Holds the editable schema state behind the network dataset property pages. The constructor
 * stores capability flags and traffic settings, then InternalInitialize builds four things in
 * order: the combined source list, the attribute list (adding placeholder time zone and hierarchy
 * attributes), any missing element-type and per-source evaluator assignments, and one schema
 * package per assignment tagged with a reference type. Privilege-status bit flags decide what may
 * be edited, with a mask of states that still allow partial edits. Later calls add or remove
 * attributes, travel modes and sources by rebuilding arrays, and then tell
 * NetworkDatasetSchemaPropertiesUpdateManager to refresh the derived flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    #region Class NetworkDatasetSchemaProps
    internal sealed partial class NetworkDatasetSchemaProps : GeoDatasetSchemaPropsBase
    {
        #region Public Properties

        /// <summary>
        /// Uses an `as` cast of the base DEGDS, so the value is null when the dataset element is
        /// missing or of another type. Most members below reach it through ?. and fall back to
        /// empty arrays or default models.
        /// </summary>
        public DENetworkDataset DENDS => DEGDS as DENetworkDataset;

        /// <summary>
        /// Fixed at construction; an empty array when no types were passed. It decides which
        /// element-type default assignments are built and is one of the checks that can prohibit a
        /// class from becoming a source.
        /// </summary>
        public esriNetworkElementType[] SupportedElementTypes { get; }

        public short DatasetVersionType { get; }

        /// <summary>
        /// Bit flags describing why schema edits are limited. After construction, only
        /// RepairedUnsupportedEvaluatorAssignments changes it, by clearing one bit.
        /// </summary>
        public NetworkPrivilegeStatusEnumFlag PrivilegeStatusEnumFlag { get; private set; }

        /// <summary>
        /// The bits that still permit partial schema editing. CanUpdateSchema ignores them, and
        /// QueryPrivilegeStatusEnumFlagMessage reports them only when no blocking bit is set.
        /// </summary>
        public static NetworkPrivilegeStatusEnumFlag PrivilegeStatusPartialEditSupportEnumMask
        {
            get
            {
                return (NetworkPrivilegeStatusEnumFlag.TransportationNetwork |
                        NetworkPrivilegeStatusEnumFlag.Compressed |
                        NetworkPrivilegeStatusEnumFlag.UnsupportedEvaluatorAssignments);
            }
        }

        /// <summary>
        /// True only when no bit at all is set, including the partial-edit bits, so a compressed
        /// dataset is not unrestricted even though CanUpdateSchema may be true.
        /// </summary>
        public bool IsSchemaUpdateUnrestricted { get { return (PrivilegeStatusEnumFlag == NetworkPrivilegeStatusEnumFlag.None); } }

        /// <summary>
        /// Example: flags TransportationNetwork|Compressed leave None once the mask bits are
        /// cleared, giving true; flags Compressed|ReadOnly leave ReadOnly, giving false.
        /// </summary>
        private bool CanUpdateSchema
        {
            get
            {
                //ignore the definite state limitations and then assert none left over
                NetworkPrivilegeStatusEnumFlag mask = PrivilegeStatusPartialEditSupportEnumMask;

                // Clears the partial-edit bits so that only blocking bits remain to be tested.
                NetworkPrivilegeStatusEnumFlag value = (PrivilegeStatusEnumFlag & (~mask));

                return (value == NetworkPrivilegeStatusEnumFlag.None);
            }
        }

        public bool IsDatasetTransportationNetwork { get { return PrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.TransportationNetwork); } }

        public bool IsDatasetCompressed { get { return PrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.Compressed); } }

        public bool HasUnsupportedEvaluatorAssignments { get { return PrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.UnsupportedEvaluatorAssignments); } }

        /// <summary>
        /// True only when UnsupportedEvaluatorAssignments is set, no blocking bit is set, and
        /// neither TransportationNetwork nor Compressed is set. Example:
        /// UnsupportedEvaluatorAssignments alone gives true; adding Compressed gives false.
        /// </summary>
        public bool CanRepairUnsupportedEvaluatorAssignments
        {
            get
            {
                // The partial-edit mask without the UnsupportedEvaluatorAssignments bit, leaving
                // TransportationNetwork and Compressed as the bits that forbid the repair.
                NetworkPrivilegeStatusEnumFlag mask = (PrivilegeStatusPartialEditSupportEnumMask & (~NetworkPrivilegeStatusEnumFlag.UnsupportedEvaluatorAssignments));

                return (CanUpdateSchema && HasUnsupportedEvaluatorAssignments && ((PrivilegeStatusEnumFlag & mask) == NetworkPrivilegeStatusEnumFlag.None));
            }
        }

        public bool CanSupportEditTravelModes { get { return CanUpdateSchema; } }

        /// <summary>
        /// Needs both an editable schema and the Traffic usage bit; because AuxiliaryUsageTypesFlag
        /// is settable, this can change after construction.
        /// </summary>
        public bool CanSupportUpdateTrafficFeed { get { return CanUpdateSchema && UsesTraffic; } }

        public bool IsUsedByOpenedLayers { get; }

        /// <summary>
        /// Filled at construction and again after a repair from
        /// QueryPrivilegeStatusEnumFlagMessage; it is empty when no flag has a message.
        /// </summary>
        public string DefaultDatasetNotEditableMessage { get; set; }

        /// <summary>
        /// Any set privilege bit gives Error when DENDS exists and Warning when it is null; with no
        /// bits set the result is Info.
        /// </summary>
        public MessageType MessageType
        {
            get
            {
                if (IsSchemaUpdateUnrestricted == false)
                    return (this.DENDS != null) ? MessageType.Error : MessageType.Warning;
                else
                    return MessageType.Info;
            }
        }

        public bool SupportsChangeVerticalConnectivityPolicy { get; }

        public bool SupportsTimeZone { get; }

        public bool SupportsParameterUsageType { get; }

        /// <summary>
        /// Read live from AuxiliaryUsageTypesFlag rather than stored, so toggling that flag updates
        /// this value and CanSupportUpdateTrafficFeed.
        /// </summary>
        public bool UsesTraffic { get { return AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Traffic); } }

        public bool SupportsToggleTrafficUse { get; }

        public bool IsHistoricalConfigurationAnOptionalTrafficComponent { get; }

        public bool SupportsSpeedUnitsDomain { get; }

        public bool SupportsTransit { get; }

        public NetworkDatasetType NetworkDatasetType { get; }

        /// <summary>
        /// Candidate classes for network sources, kept in the order passed in; an empty array when
        /// none were given. FindSchemaSourceItemStruct returns indexes into this array.
        /// </summary>
        public NDSchemaSource[] SchemaSourceItemStructs { get; }

        /// <summary>
        /// Stored exactly as passed, so it can be null.
        /// </summary>
        public Dictionary<Guid, string> SupportedEvaluatorTypeGuidValuesToInternalDisplayNames { get; }

        public NetworkTravelMode[] TravelModeModels { get; set; }

        /// <summary>
        /// Null input is stored as an empty string.
        /// </summary>
        public string NameOfDefaultTravelMode { get; set; }

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Bit flags for auxiliary usages such as Traffic, TimeZone and Hierarchy;
        /// QueryActiveAssignmentModelsSubset reads the TimeZone and Hierarchy bits.
        /// </summary>
        internal AuxiliaryUsageTypesFlag AuxiliaryUsageTypesFlag { get; set; }

        /// <summary>
        /// Working traffic model. The constructor sets it to the dataset's own TrafficData object,
        /// or to a new default model when there is none.
        /// </summary>
        private TrafficData _trafficDataModel;
        internal TrafficData TrafficDataModel
        {
            get { return _trafficDataModel; }
            set
            {
                _trafficDataModel = value;
            }
        }

        /// <summary>
        /// Separate copy made by an XML round trip in SetPersistedTrafficDataModel, so edits
        /// through the working model leave it unchanged; null when there was nothing to copy or the
        /// copy failed.
        /// </summary>
        private TrafficData _persistedTrafficDataModel;
        public TrafficData PersistedTrafficDataModel => _persistedTrafficDataModel;

        /// <summary>
        /// Working OpenLR settings; null when the constructor received blank JSON.
        /// </summary>
        private OpenLRTraffic _openLRTraffic;
        public OpenLRTraffic OpenLRTraffic
        {
            get
            {
                return _openLRTraffic;
            }
            internal set
            {
                _openLRTraffic = value;
            }
        }

        /// <summary>
        /// Built by a second Deserialize call on the same JSON as the working instance, so the two
        /// are separate results.
        /// </summary>
        private OpenLRTraffic _peristedOpenLRTraffic;
        public OpenLRTraffic PeristedOpenLRTraffic => _peristedOpenLRTraffic;

        public Customization Customization { get; set; }

        public AuxiliaryNetworkAttributesSchemaProps AuxiliaryNetworkAttributesSchemaProps { get; set; }

        /// <summary>
        /// Null when the constructor received blank JSON.
        /// </summary>
        private AuxiliaryTrafficProperties _auxiliaryTrafficProperties;
        public AuxiliaryTrafficProperties AuxiliaryTrafficProperties => _auxiliaryTrafficProperties;

        internal TrafficFlagsContext TrafficFlagsContext { get; set; }

        /// <summary>
        /// Created in the constructor from TrafficDataModel, so it is bound to whichever working
        /// traffic model existed at that moment.
        /// </summary>
        internal TMCLiveTrafficFeedManager TMCLiveTrafficFeedManager { get; }

        internal bool ServiceAreaSolverIndexExists { get; set; }

        /// <summary>
        /// Working policy; InternalInitialize sets it to the same value as
        /// PersistedVerticalConnectivityPolicy, from the dataset's NetworkElevationModel or None.
        /// </summary>
        internal VerticalConnectivityPolicy VerticalConnectivityPolicy { get; set; }

        internal VerticalConnectivityPolicy PersistedVerticalConnectivityPolicy { get; set; }

        /// <summary>
        /// True once the working policy differs from the value read at initialization.
        /// </summary>
        internal bool ModifiedVerticalConnectivityPolicy => (VerticalConnectivityPolicy != PersistedVerticalConnectivityPolicy);

        /// <summary>
        /// Order after initialization: edge sources, junction sources, at most one system junction
        /// source, then turn sources. QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel
        /// appends new sources at the end.
        /// </summary>
        internal NetworkSource[] NetworkSourceModels { get; set; }

        /// <summary>
        /// Highest group position in use among active packages that have a group connectivity
        /// source, after GroupConnectivityNetworkSource.ValidateGroupPos.
        /// </summary>
        internal int MaxUsedConnectivityGroupPos { get; set; }

        /// <summary>
        /// One package per entry of SchemaSourceItemStructs, in the same order, each built with a
        /// reference to this instance.
        /// </summary>
        internal DataSchemaSourceInfoPackage[] DataSchemaSourceInfoPackageArray { get; set; }

        public NetworkAttribute[] NetworkAttributeModels { get; set; }

        public NetworkAssignment[] NetworkAssignmentModels { get; set; }

        /// <summary>
        /// Computed at initialization from the full assignment list; the instance overload of
        /// QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlag uses the active subset
        /// instead.
        /// </summary>
        public QueryValueUsagesEnumFlag UnsupportedScriptingLanguageQueryValueUsagesEnumFlag { get; set; }

        /// <summary>
        /// May be null: the static query returns null when it is given no assignments.
        /// </summary>
        public HashSet<string> TrafficEvaluatorAssignmentUsages { get; set; }

        /// <summary>
        /// Every attribute in NetworkAttributeModels gets an entry at initialization. Element-type
        /// packages come first, then per-source packages in the order of the network sources and
        /// their directions.
        /// </summary>
        public Dictionary<NetworkAttribute, List<EvaluatorAssignmentSchemaPackage>> NetworkAttributeToEvaluatorAssignmentSchemaPackages { get; set; }

        /// <summary>
        /// All supported evaluator GUIDs plus each GUID parsed from the current assignments. A
        /// CLSID that fails to parse in braces format adds Guid.Empty.
        /// </summary>
        public HashSet<Guid> EvaluatorGuidValueSet { get; set; }

        internal NetworkDirections DirectionsGeneralModel { get; set; }

        /// <summary>
        /// The directions accessors below read this through QueryNormalized and write back the
        /// normalized instance when they change a key.
        /// </summary>
        internal PropertySet DirectionsGeneralPropertySet { get; set; }

        internal DirectionsAttributePropertyAssignment[] DirectionsAttributePropertyAssignmentArray { get; set; }

        internal DirectionsAuxiliaryDataSourcePropertyAssignment[] DirectionsAuxiliaryDataSourcePropertyAssignmentArray { get; set; }

        internal SpatialLandmarksPropertyAssignmentSet[] SpatialLandmarksPropertyAssignmentSetArray { get; set; }

        internal MergedSpatialLandmarksAssignment[] MergedSpatialLandmarksAssignmentArray { get; set; }

        /// <summary>
        /// Table names kept under the key named after ReferenceLandmarkSourceNames in the
        /// directions property set.
        /// </summary>
        internal string[] ReferenceLandmarksTableNameArray
        {
            get
            {
                string[] value = null;

                string propKey = QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.ReferenceLandmarkSourceNames);

                // Keys are compared with ordinal equality, so a key with different casing is not
                // found.
                PropertySetProperty kvp = PropertySetExtensions.QueryNormalized(DirectionsGeneralPropertySet).PropertyArray.FirstOrDefault(kvp => (kvp.Key == propKey));

                if (kvp != null)
                {
                    object objValue = kvp.Value;

                    // The value may arrive as string[] or as an XmlNode[]; for the XmlNode[] form
                    // only element nodes are kept, and their inner text becomes the name. Any
                    // other value type gives an empty array.
                    if (objValue is string[] stringArray)
                        value = stringArray;
                    else if ((objValue is XmlNode[] xmlNodeArray))
                        value = xmlNodeArray.Where(nd => (nd.NodeType == XmlNodeType.Element)).Select(nd => nd.InnerText).ToArray();
                }

                // Collection expression for an empty array, so callers never receive null from
                // this getter.
                return value ?? [];
            }
            // Non-empty input adds or replaces the key; null or empty input removes it. The
            // property set is written back only when one of these branches ran.
            set
            {
                string[] tableNames = value;

                bool modified = false;

                string propKey = QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.ReferenceLandmarkSourceNames);

                PropertySet propsModel = PropertySetExtensions.QueryNormalized(DirectionsGeneralPropertySet);

                List<PropertySetProperty> propList = propsModel.PropertyArray.ToList();

                PropertySetProperty kvpTarget = propList.FirstOrDefault(kvp => (kvp.Key == propKey));

                if ((tableNames != null) && tableNames.Any())
                {
                    if (kvpTarget == null)
                    {
                        modified = true;
                        propList.Add(new PropertySetProperty() { Key = propKey, Value = tableNames });
                    }
                    else
                    {
                        // Marked modified even when the new array equals the stored one, so the
                        // normalized set is still written back.
                        modified = true;
                        kvpTarget.Value = tableNames;
                    }
                }
                else if (kvpTarget != null)
                {
                    modified = true;
                    propList.Remove(kvpTarget);
                }

                if (modified == true)
                {
                    // Both steps are needed: the array goes into the normalized copy, and that
                    // copy is then stored, replacing the earlier property set.
                    propsModel.PropertyArray = propList.ToArray();

                    DirectionsGeneralPropertySet = propsModel;
                }
            }
        }

        internal string[] ImportPrintTemplateNameArray { get; set; }

        internal int LargestManeuverTableOID { get; set; }

        /// <summary>
        /// Created in the constructor before InternalInitialize, which calls
        /// UpdateSpatialLandmarksValidationData on it.
        /// </summary>
        internal DirectionsValidationData DirectionsValidationData { get; }

        /// <summary>
        /// Becomes true only in RepairedUnsupportedEvaluatorAssignments; nothing here resets it.
        /// </summary>
        public bool RequireCommitOfRepairedUnsupportedEvaluatorAssignments { get; private set; }

        #endregion Internal Properties

        #region Constructors

        /// <summary>
        /// Every argument is optional, and null collections become empty arrays. The order of
        /// assignments matters: TrafficDataModel must be set before the TMC manager is built, and
        /// DirectionsValidationData must exist before InternalInitialize runs.
        /// </summary>
        public NetworkDatasetSchemaProps(ItemInfoValue? iivSchemaDataset = null,
                                         DEGeoDataset degds = null,
                                         INativePropertySet psDisplayProperties = null,
                                         string networkDatasetTypeName = "",
                                         short datasetVersionType = 0,
                                         NetworkPrivilegeStatusEnumFlag ndsPrivilegeStatusEnumFlag = NetworkPrivilegeStatusEnumFlag.UnknownSchema,
                                         bool isUsedByOpenedLayers = false,
                                         IEnumerable<esriNetworkElementType> supportedElementTypes = null,
                                         bool supportsChangeVerticalConnectivityPolicy = false,
                                         bool supportsTimeZone = false,
                                         bool supportsParameterUsageType = false,
                                         bool supportsSpeedUnitsDomain = false,
                                         bool supportsTransit = false,
                                         bool supportsToggleTrafficUse = false,
                                         bool isHistoricalConfigurationAnOptionalTrafficComponent = false,
                                         string openLRTrafficJson = "",
                                         string auxiliaryTrafficJson = "",
                                         string tmcLiveTrafficFeedGPServiceTaskNameHint = "",
                                         TrafficFlagsContext trafficFlagsContext = null,
                                         IEnumerable<NDSchemaSource> ndSchemaSourceItemStructs = null,
                                         Dictionary<Guid, string> supportedEvaluatorTypeGuidValuesToInternalDisplayNames = null,
                                         IEnumerable<NetworkTravelMode> travelModeModels = null,
                                         string nameOfDefaultTravelMode = "",
                                         AuxiliaryUsageTypesFlag auxiliaryUsageTypesFlag = AuxiliaryUsageTypesFlag.None,
                                         AuxiliaryNetworkAttributesSchemaProps auxiliaryNetworkAttributesSchemaProps = null,
                                         bool saSolverIndexExists = false) : base(iivSchemaDataset, degds, psDisplayProperties)
        {
            // Maps the type name case-insensitively; blank or unrecognized names give None.
            this.NetworkDatasetType = QueryNetworkDatasetType(networkDatasetTypeName);

            this.DatasetVersionType = datasetVersionType;

            this.PrivilegeStatusEnumFlag = ndsPrivilegeStatusEnumFlag;

            this.IsUsedByOpenedLayers = isUsedByOpenedLayers;

            // An empty array instead of null lets the Contains and IndexOf checks below run
            // without null tests.
            this.SupportedElementTypes = (supportedElementTypes != null) ? supportedElementTypes.ToArray() : Array.Empty<esriNetworkElementType>();

            this.SupportsChangeVerticalConnectivityPolicy = supportsChangeVerticalConnectivityPolicy;

            this.SupportsTimeZone = supportsTimeZone;

            this.SupportsParameterUsageType = supportsParameterUsageType;

            this.SupportsSpeedUnitsDomain = supportsSpeedUnitsDomain;

            this.SupportsTransit = supportsTransit;

            this.SupportsToggleTrafficUse = supportsToggleTrafficUse;

            this.IsHistoricalConfigurationAnOptionalTrafficComponent = isHistoricalConfigurationAnOptionalTrafficComponent;

            // Uses the dataset's TrafficData object itself when one exists; otherwise the defaults
            // from DefaultTrafficDataFactory are used.
            this.TrafficDataModel = this.DENDS?.TrafficData ?? DefaultTrafficDataFactory();

            // Copies DENDS.TrafficData rather than the working model, so when there is no dataset
            // model the persisted model stays null while the working model holds defaults.
            SetPersistedTrafficDataModel();

            // Deserialize exceptions are not caught in SetOpenLRTraffic, so malformed JSON ends
            // construction with an exception.
            SetOpenLRTraffic(openLRTrafficJson);

            SetAuxiliaryTrafficProperties(auxiliaryTrafficJson);

            // Receives the working model assigned just above; moving this line earlier would pass
            // a null model.
            this.TMCLiveTrafficFeedManager = new TMCLiveTrafficFeedManager(this.TrafficDataModel, tmcLiveTrafficFeedGPServiceTaskNameHint);

            // A null context is replaced with a new default context.
            this.TrafficFlagsContext = trafficFlagsContext ?? new TrafficFlagsContext();

            this.SchemaSourceItemStructs = (ndSchemaSourceItemStructs != null) ? ndSchemaSourceItemStructs.ToArray() : Array.Empty<NDSchemaSource>();

            this.SupportedEvaluatorTypeGuidValuesToInternalDisplayNames = supportedEvaluatorTypeGuidValuesToInternalDisplayNames;

            this.TravelModeModels = (travelModeModels != null) ? travelModeModels.ToArray() : Array.Empty<NetworkTravelMode>();

            this.NameOfDefaultTravelMode = nameOfDefaultTravelMode ?? string.Empty;

            this.AuxiliaryUsageTypesFlag = auxiliaryUsageTypesFlag;

            this.AuxiliaryNetworkAttributesSchemaProps = auxiliaryNetworkAttributesSchemaProps;

            this.ServiceAreaSolverIndexExists = saSolverIndexExists;

            this.DirectionsValidationData = new DirectionsValidationData();

            // Its boolean result is ignored. If a step throws, the exception is logged, and every
            // property assigned after that step keeps its default; NetworkAttributeModels, for
            // example, stays null.
            InternalInitialize();
        }

        /// <summary>
        /// Builds the derived schema model in a fixed order: sources, then attributes, then
        /// assignments, then schema packages, then directions. Each section reads results stored by
        /// the ones before it, and later methods assume all of them are filled in. The whole body
        /// runs inside one try block, so a failure returns false after logging.
        /// </summary>
        private bool InternalInitialize()
        {
            try
            {
                #region Basic Schema Properties

                this.DefaultDatasetNotEditableMessage = QueryPrivilegeStatusEnumFlagMessage(this.PrivilegeStatusEnumFlag);

                // Each source kind falls back to an empty array when DENDS or its collection is
                // null.
                NetworkSource[] edgeNetworkSourceModels = this.DENDS?.EdgeFeatureSources?.ToArray() ?? Array.Empty<NetworkSource>();

                NetworkSource[] junctionNetworkSourceModels = this.DENDS?.JunctionFeatureSources?.ToArray() ?? Array.Empty<NetworkSource>();

                // Only the first system junction source is taken; any others are ignored.
                SystemJunctionSource systemNetworkSourceModel = this.DENDS?.SystemJunctionSources?.FirstOrDefault();

                NetworkSource[] turnNetworkSourceModels = this.DENDS?.TurnFeatureSources?.ToArray() ?? Array.Empty<NetworkSource>();

                List<NetworkSource> compoundNetworkSourceModelList = [];

                compoundNetworkSourceModelList.AddRange(edgeNetworkSourceModels);

                compoundNetworkSourceModelList.AddRange(junctionNetworkSourceModels);

                if (systemNetworkSourceModel != null)
                    compoundNetworkSourceModelList.Add(systemNetworkSourceModel);

                compoundNetworkSourceModelList.AddRange(turnNetworkSourceModels);

                NetworkSource[] compoundNetworkSourceModelArray = compoundNetworkSourceModelList.ToArray();

                VerticalConnectivityPolicy verticalConnectivityPolicy = VerticalConnectivityPolicy.None;

                if (this.DENDS != null)
                    verticalConnectivityPolicy = (VerticalConnectivityPolicy)this.DENDS.NetworkElevationModel;

                this.VerticalConnectivityPolicy = verticalConnectivityPolicy;

                // Working and persisted policies start out equal, so
                // ModifiedVerticalConnectivityPolicy is false right after initialization.
                this.PersistedVerticalConnectivityPolicy = verticalConnectivityPolicy;

                this.NetworkSourceModels = compoundNetworkSourceModelArray;

                #endregion Basic Schema Properties

                #region Source Packages

                // Each package receives this instance, so package constructors can read properties
                // stored earlier, such as NetworkSourceModels.
                DataSchemaSourceInfoPackage[] dataSchemaSourceInfoPackageArray = this.SchemaSourceItemStructs.Select(
                                                                                        ndSchemaSourceItemStruct => new DataSchemaSourceInfoPackage(ndSchemaSourceItemStruct, this)
                                                                                    ).ToArray();

                // Only active packages count toward group positions and spatial landmarks.
                DataSchemaSourceInfoPackage[] activeDataSchemaSourceInfoPackageArray = dataSchemaSourceInfoPackageArray.Where(
                                                                                        pkg => (pkg.IsActive == true)
                                                                                    ).ToArray();

                // Packages without a group connectivity source are skipped before the maximum
                // position is taken.
                this.MaxUsedConnectivityGroupPos = GroupConnectivityNetworkSource.ValidateGroupPos(
                                                        GroupConnectivityNetworkSource.GetSourcesMaxUsedGroupPos(
                                                            activeDataSchemaSourceInfoPackageArray.Where(pkg => (pkg.GroupConnectivitySource != null)).Select(pkg => pkg.GroupConnectivitySource).ToArray()
                                                        )
                                                    );

                this.DataSchemaSourceInfoPackageArray = dataSchemaSourceInfoPackageArray;

                #endregion Source Packages

                #region Network Attributes

                NetworkAttribute[] networkAttributeModelArray = null;

                if (this.DENDS != null)
                {
                    // EvaluatedNetworkAttributes takes precedence; NetworkAttributes is used only
                    // when the evaluated list is null.
                    if (this.DENDS.EvaluatedNetworkAttributes != null)
                        networkAttributeModelArray = this.DENDS.EvaluatedNetworkAttributes?.Cast<NetworkAttribute>().ToArray();
                    else if (this.DENDS.NetworkAttributes != null)
                        networkAttributeModelArray = this.DENDS.NetworkAttributes;

                    // Clears XmlNode[] parameter values left over from deserialization before the
                    // attributes are used.
                    if (networkAttributeModelArray != null)
                        NormalizeNullAttributeParametersModelValues(networkAttributeModelArray);
                }

                if (networkAttributeModelArray == null)
                    networkAttributeModelArray = Array.Empty<NetworkAttribute>();

                List<NetworkAttribute> newEvalNetworkAttributeListForCore = [];

                // Blank when there are no auxiliary attribute props, which skips the time zone
                // placeholder.
                string tzAttributeName = this.AuxiliaryNetworkAttributesSchemaProps?.TimeZoneAttributeName ?? string.Empty;

                NetworkAttribute aModelAuxTzAttribute = null;

                if (!string.IsNullOrWhiteSpace(tzAttributeName))
                {
                    // The match needs Descriptor usage and a case-insensitive name match; a
                    // same-named attribute of another usage type does not count.
                    aModelAuxTzAttribute = networkAttributeModelArray.FirstOrDefault(a => ((a.UsageType == esriNetworkAttributeUsageType.esriNAUTDescriptor) && tzAttributeName.Equals(a.Name, StringComparison.OrdinalIgnoreCase)));
                }

                string timeZoneTableName = this.AuxiliaryNetworkAttributesSchemaProps?.TimeZoneTableName ?? string.Empty;

                bool actualTimeZoneTableNameFoundInDE = string.IsNullOrWhiteSpace(timeZoneTableName) == false && (this.AuxiliaryNetworkAttributesSchemaProps.TimeZoneTablesData.ContainsKey(timeZoneTableName));

                // When the named time zone attribute does not exist, an integer descriptor with ID
                // -1 and unknown units is made as a placeholder, so the pages can still assign
                // evaluators to it.
                if ((aModelAuxTzAttribute == null) && (string.IsNullOrWhiteSpace(tzAttributeName) == false))
                {
                    aModelAuxTzAttribute = new EvaluatedNetworkAttribute()
                    {
                        ID = -1,
                        Name = tzAttributeName,
                        UsageType = esriNetworkAttributeUsageType.esriNAUTDescriptor,
                        DataType = esriNetworkAttributeDataType.esriNADTInteger,
                        Units = esriNetworkAttributeUnits2.esriNAUUnknown
                    };

                    newEvalNetworkAttributeListForCore.Add(aModelAuxTzAttribute);
                }

                string hierarchyAttributeName = this.AuxiliaryNetworkAttributesSchemaProps?.HierarchyAttributeName ?? string.Empty;

                NetworkAttribute aModelAuxHierarchyAttribute = null;

                if (!string.IsNullOrWhiteSpace(hierarchyAttributeName))
                {
                    // Same lookup as for the time zone attribute, but the usage must be Hierarchy.
                    aModelAuxHierarchyAttribute = networkAttributeModelArray.FirstOrDefault(a => ((a.UsageType == esriNetworkAttributeUsageType.esriNAUTHierarchy) && hierarchyAttributeName.Equals(a.Name, StringComparison.OrdinalIgnoreCase)));
                }

                // Placeholder integer hierarchy attribute with ID -1 when the named attribute is
                // missing.
                if ((aModelAuxHierarchyAttribute == null) && (string.IsNullOrWhiteSpace(hierarchyAttributeName) == false))
                {
                    aModelAuxHierarchyAttribute = new EvaluatedNetworkAttribute()
                    {
                        ID = -1,
                        Name = hierarchyAttributeName,
                        UsageType = esriNetworkAttributeUsageType.esriNAUTHierarchy,
                        DataType = esriNetworkAttributeDataType.esriNADTInteger,
                        Units = esriNetworkAttributeUnits2.esriNAUUnknown
                    };

                    newEvalNetworkAttributeListForCore.Add(aModelAuxHierarchyAttribute);
                }

                // Placeholders go after the dataset's attributes, time zone first, then hierarchy.
                if (newEvalNetworkAttributeListForCore.Count > 0)
                {
                    List<NetworkAttribute> networkAttributeModelList = networkAttributeModelArray.ToList();

                    networkAttributeModelList.AddRange(newEvalNetworkAttributeListForCore);

                    networkAttributeModelArray = networkAttributeModelList.ToArray();
                }

                this.Customization = CustomizationPropertyDefinition.QueryCustomization(this.DENDS, this.SchemaItemInfoValue);

                #endregion Network Attribute Properties

                #region Network Evaluator Assignments

                // Starts from the dataset's assignments; every assignment made up below is
                // appended, giving the final NetworkAssignmentModels.
                NetworkAssignment[] networkAssignmentModelArray = this.DENDS?.NetworkAssignments?.ToArray() ?? Array.Empty<NetworkAssignment>();

                List<NetworkAssignment> creatingNetworkAssignmentModelList = networkAssignmentModelArray.ToList();

                // Edge sources get a forward and a reverse assignment; junction and turn sources
                // get one with direction None.
                esriNetworkEdgeDirection[] networkSourceEdgeDirectionTypes = { esriNetworkEdgeDirection.esriNEDForward, esriNetworkEdgeDirection.esriNEDReverse };
                esriNetworkEdgeDirection[] networkSourceNonEdgeDirectionTypes = { esriNetworkEdgeDirection.esriNEDNone };

                // Per attribute: element type to its default assignment, and source to direction
                // to its assignment. Both are read again when the schema packages are built.
                Dictionary<NetworkAttribute, Dictionary<esriNetworkElementType, NetworkAssignment>> networkAttributeModelToNetworkAssignmentModelOfTypeNetworkElementMap = [];
                Dictionary<NetworkAttribute, Dictionary<NetworkSource, Dictionary<esriNetworkEdgeDirection, NetworkAssignment>>> networkAttributeModelToNetworkAssignmentModelOfTypeNetworkSourceMap = [];

                // Per source assignment: whether it matches the element-type default, and, for
                // reverse edge directions, whether it matches the forward assignment.
                Dictionary<NetworkAssignment, bool> isActualAssignmentForAttributeAndNetworkSourceExplicitOrAsDefaultMap = [];
                Dictionary<NetworkAssignment, bool> isActualAssignmentForAttributeAndNetworkSourceAsAlongReferenceMap = [];

                // Element-type defaults: non-null, IsDefault, a named attribute, and an element
                // type that this dataset supports.
                var overlappingNetAssignmentsWithSupportedElementTypes = networkAssignmentModelArray.Where(assignment => ((assignment != null) && assignment.IsDefault && (string.IsNullOrWhiteSpace(assignment.NetworkAttributeName) == false) && assignment.NetworkElementType.HasValue && (Array.IndexOf(this.SupportedElementTypes, assignment.NetworkElementType.Value) >= 0))).ToArray();

                // Source-specific assignments: not default, with both an attribute name and a
                // source name.
                var elementTypeOrSourceNarrowdNetAssignments = networkAssignmentModelArray.Where(assignment => (assignment.IsDefault == false) && (string.IsNullOrWhiteSpace(assignment.NetworkAttributeName) == false) && (string.IsNullOrWhiteSpace(assignment.NetworkSourceName) == false)).ToArray();

                foreach (NetworkAttribute networkAttributeModel in networkAttributeModelArray)
                {
                    Dictionary<NetworkSource, Dictionary<esriNetworkEdgeDirection, NetworkAssignment>> networkAttributeModelToNetworkAssignmentModelOfTypeNetworkSourceSubMap = [];

                    networkAttributeModelToNetworkAssignmentModelOfTypeNetworkSourceMap[networkAttributeModel] = networkAttributeModelToNetworkAssignmentModelOfTypeNetworkSourceSubMap;

                    Dictionary<esriNetworkElementType, NetworkAssignment> networkElementTypeNetworkAssignmentModelMap = [];

                    networkAttributeModelToNetworkAssignmentModelOfTypeNetworkElementMap[networkAttributeModel] = networkElementTypeNetworkAssignmentModelMap;

                    // Attribute names are matched case-insensitively.
                    var netAssignmentsOfSameAttribute = overlappingNetAssignmentsWithSupportedElementTypes.Where(assignment => (assignment.NetworkAttributeName.Equals(networkAttributeModel.Name, StringComparison.OrdinalIgnoreCase))).ToArray();

                    // The item type (cost, restriction, descriptor, time zone, hierarchy) chooses
                    // the system default evaluator used when no element-type assignment exists.
                    var travelAttributeItemType = QueryAssociatedTravelAttributeItemType(networkAttributeModel, this.AuxiliaryNetworkAttributesSchemaProps);

                    foreach (var elementType in this.SupportedElementTypes)
                    {
                        // When several defaults exist for one element type, the first one wins.
                        var assignment = netAssignmentsOfSameAttribute.FirstOrDefault(a => ((a.IsDefault == true) && a.NetworkElementType.HasValue && (a.NetworkElementType.Value == elementType)));

                        // A missing default is made from the system default evaluator data for the
                        // attribute's item type and data type.
                        NetworkAssignment assignmentActual = (assignment != null) ? assignment : CreateDefaultElementTypeNetworkAssignmentModel(networkAttributeModel.Name, this.AuxiliaryNetworkAttributesSchemaProps, travelAttributeItemType, elementType, networkAttributeModel.DataType);

                        if (assignmentActual == null)
                            continue;

                        // Only made-up assignments are appended, so the dataset's own ones are not
                        // listed twice.
                        if (assignment == null)
                            creatingNetworkAssignmentModelList.Add(assignmentActual);

                        networkElementTypeNetworkAssignmentModelMap[elementType] = assignmentActual;
                    }

                    var netAssignmentsOfSameSource = elementTypeOrSourceNarrowdNetAssignments.Where(assignment => (assignment.NetworkAttributeName.Equals(networkAttributeModel.Name, StringComparison.OrdinalIgnoreCase))).ToArray();

                    foreach (var netSrcModel in this.NetworkSourceModels)
                    {
                        Dictionary<esriNetworkEdgeDirection, NetworkAssignment> netSrcEdgeDirectionToNetworkAssignmentMap = [];

                        networkAttributeModelToNetworkAssignmentModelOfTypeNetworkSourceSubMap[netSrcModel] = netSrcEdgeDirectionToNetworkAssignmentMap;

                        esriNetworkElementType netSrcElementType = netSrcModel.ElementType;

                        // Every source's element type must have an entry from the loop above;
                        // otherwise the indexer throws KeyNotFoundException and initialization
                        // ends in the catch block.
                        NetworkAssignment netAssignmentOfElementTypeActual = networkElementTypeNetworkAssignmentModelMap[netSrcElementType];

                        string guidString = netAssignmentOfElementTypeActual.NetworkEvaluatorCLSID;

                        // Format "B" expects the braces form of a GUID; anything else parses to
                        // Guid.Empty.
                        Guid netAssignElementTypeGuidValue = ParseGuidFromString(guidString, "B");

                        Dictionary<string, object> netAssignElementTypePropKVPDictionary = netAssignmentOfElementTypeActual.NetworkEvaluatorData.QueryDictionary();

                        // These two values carry the forward result from the forward pass to the
                        // reverse pass of the same edge source.
                        bool elementForwardIsActualAssignment = false;

                        NetworkAssignment assignmentOfForwardDirectionActual = null;

                        var netAssignmentsOfSameSourceSubset = netAssignmentsOfSameSource.Where(assignment => (assignment.NetworkSourceName.Equals(netSrcModel.Name, StringComparison.OrdinalIgnoreCase))).ToArray();

                        var effectiveDirectionTypes = (netSrcElementType == esriNetworkElementType.esriNETEdge) ? networkSourceEdgeDirectionTypes : networkSourceNonEdgeDirectionTypes;

                        foreach (var directionType in effectiveDirectionTypes)
                        {
                            bool actualExplicitOrAsDefaultAssignment = false;

                            // Non-edge sources have only the None direction, so the forward state
                            // is cleared and never reused.
                            if (netSrcElementType != esriNetworkElementType.esriNETEdge)
                            {
                                elementForwardIsActualAssignment = false;
                                assignmentOfForwardDirectionActual = null;
                            }

                            // First explicit assignment for this source and direction; duplicates
                            // after it are ignored.
                            NetworkAssignment assignment = netAssignmentsOfSameSourceSubset.FirstOrDefault(assignment => (assignment.NetworkEdgeDirection == directionType));

                            string guidStringSpecified = string.Empty;
                            Guid netAssignSourceSpecifiedGuidValue = Guid.Empty;

                            Dictionary<string, object> netAssignSourceSpecifiedPropKVPDictionary = null;

                            if (assignment == null)
                            {
                                //option of borrowing from forward assignment is available
                                //in all other cases the default is either explicitly or implicitly the one
                                //established by the element type.

                                actualExplicitOrAsDefaultAssignment = true;

                                // The made-up source assignment copies the element-type CLSID and
                                // evaluator data, so it is marked as matching the default.
                                assignment = CreateSourceNetworkAssignmentModel(networkAttributeModel.Name, netSrcModel.Name, directionType, netAssignmentOfElementTypeActual.NetworkEvaluatorCLSID, netAssignmentOfElementTypeActual.NetworkEvaluatorData);

                                if (assignment != null)
                                    creatingNetworkAssignmentModelList.Add(assignment);

                                netAssignSourceSpecifiedGuidValue = netAssignElementTypeGuidValue;
                                netAssignSourceSpecifiedPropKVPDictionary = netAssignElementTypePropKVPDictionary;
                            }
                            else
                            {
                                guidStringSpecified = assignment.NetworkEvaluatorCLSID;
                                netAssignSourceSpecifiedGuidValue = ParseGuidFromString(guidStringSpecified, "B");
                                netAssignSourceSpecifiedPropKVPDictionary = assignment.NetworkEvaluatorData.QueryDictionary();

                                if (netAssignSourceSpecifiedGuidValue == netAssignElementTypeGuidValue)
                                    actualExplicitOrAsDefaultAssignment = EvaluatorBase.AreEquivalent(netAssignSourceSpecifiedGuidValue, networkAttributeModel.DataType, netAssignSourceSpecifiedPropKVPDictionary, netAssignElementTypePropKVPDictionary);
                            }

                            if (assignment != null)
                            {
                                if (netSrcElementType == esriNetworkElementType.esriNETEdge)
                                {
                                    if (directionType == esriNetworkEdgeDirection.esriNEDForward)
                                    {
                                        elementForwardIsActualAssignment = actualExplicitOrAsDefaultAssignment;
                                        assignmentOfForwardDirectionActual = assignment;
                                    }
                                    else if (directionType == esriNetworkEdgeDirection.esriNEDReverse)
                                    {
                                        bool actualAlongReferenceAssignment = false;

                                        // Reverse matches forward when both match the element
                                        // default. When exactly one matches the default, they
                                        // differ. When neither matches the default, the reverse
                                        // one is compared with the forward one directly. Example:
                                        // forward explicit with a constant of 5, reverse explicit
                                        // with the same constant of 5, element default different;
                                        // both default flags are false, the GUIDs match and
                                        // AreEquivalent decides.
                                        if (actualExplicitOrAsDefaultAssignment && elementForwardIsActualAssignment)
                                            actualAlongReferenceAssignment = true;
                                        else if (actualExplicitOrAsDefaultAssignment != elementForwardIsActualAssignment)
                                            actualAlongReferenceAssignment = false;
                                        else if (assignmentOfForwardDirectionActual != null)
                                        {
                                            Guid forwardGuidValue = ParseGuidFromString(assignmentOfForwardDirectionActual.NetworkEvaluatorCLSID, "B");
                                            Dictionary<string, object> forwardPropKVPDictionary = assignmentOfForwardDirectionActual.NetworkEvaluatorData.QueryDictionary();

                                            if (netAssignSourceSpecifiedGuidValue == forwardGuidValue)
                                                actualAlongReferenceAssignment = EvaluatorBase.AreEquivalent(netAssignSourceSpecifiedGuidValue, networkAttributeModel.DataType, netAssignSourceSpecifiedPropKVPDictionary, forwardPropKVPDictionary);
                                        }

                                        isActualAssignmentForAttributeAndNetworkSourceAsAlongReferenceMap[assignment] = actualAlongReferenceAssignment;
                                    }
                                }

                                netSrcEdgeDirectionToNetworkAssignmentMap[directionType] = assignment;
                                // Every recorded source assignment also gets its default-match
                                // flag, which the package step reads back.
                                isActualAssignmentForAttributeAndNetworkSourceExplicitOrAsDefaultMap[assignment] = actualExplicitOrAsDefaultAssignment;
                            }
                        }
                    }
                }
                NetworkAssignment[] networkAssignmentModelArrayActual = creatingNetworkAssignmentModelList.ToArray();

                #endregion Network Evaluator Assignments
                #region Network Evaluator Assignment Schema Packages

                // Seeded with every supported GUID, so the set is never empty even when there are
                // no assignments.
                var evaluatorGuidValueSet = new HashSet<Guid>(SupportedEvaluatorGuidValuesToTypeEnums.Keys);

                evaluatorGuidValueSet.UnionWith(networkAssignmentModelArrayActual.Select(netAssign => ParseGuidFromString(netAssign.NetworkEvaluatorCLSID, "B")));

                Dictionary<NetworkAttribute, List<EvaluatorAssignmentSchemaPackage>> networkAttributeToEvaluatorAssignmentSchemaPackages = [];

                // Element-type packages have no source and the reference type RefNone; source
                // packages follow for every network source in NetworkSourceModels order.
                foreach (var networkAttributeModel in networkAttributeModelArray)
                {
                    List<EvaluatorAssignmentSchemaPackage> schemaPackageList = [];

                    networkAttributeToEvaluatorAssignmentSchemaPackages[networkAttributeModel] = schemaPackageList;

                    var elementTypeToNetworkModelMap = networkAttributeModelToNetworkAssignmentModelOfTypeNetworkElementMap[networkAttributeModel];

                    var sourceTypeToDirectionToNetworkModelMap = networkAttributeModelToNetworkAssignmentModelOfTypeNetworkSourceMap[networkAttributeModel];

                    foreach (var kvpPair in elementTypeToNetworkModelMap)
                    {
                        var netAssignModelOfElementType = kvpPair.Value;

                        EvaluatorAssignmentSchemaPackage schemaPackage = new(netAssignModelOfElementType, networkAttributeModel, null, EvaluatorRefType.RefNone);

                        schemaPackageList.Add(schemaPackage);
                    }

                    foreach (var netSrcModel in this.NetworkSourceModels)
                    {
                        // The indexer assumes the assignment loop made a sub-map for every source
                        // of every attribute.
                        var sourceDirectionTypeToNetworkModelMap = sourceTypeToDirectionToNetworkModelMap[netSrcModel];

                        foreach (var kvpPair in sourceDirectionTypeToNetworkModelMap)
                        {
                            var netAssignModelOfSource = kvpPair.Value;

                            bool isActualAssignmentForAttributeAndNetworkSourceExplicitOrAsDefault = false;

                            if (isActualAssignmentForAttributeAndNetworkSourceExplicitOrAsDefaultMap.TryGetValue(netAssignModelOfSource, out bool isActualACE) == true)
                            {
                                isActualAssignmentForAttributeAndNetworkSourceExplicitOrAsDefault = isActualACE;
                            }

                            bool isActualAssignmentForAttributeAndNetworkSourceAsAlongReference = false;

                            // RefAlong applies only to non-default reverse assignments on edge
                            // sources. It takes precedence over RefDefault, so a reverse
                            // assignment that matches both the forward assignment and the default
                            // becomes RefAlong.
                            if ((netAssignModelOfSource.IsDefault == false) &&
                                (netSrcModel.ElementType == esriNetworkElementType.esriNETEdge) &&
                                (netAssignModelOfSource.NetworkEdgeDirection == esriNetworkEdgeDirection.esriNEDReverse) &&
                                (isActualAssignmentForAttributeAndNetworkSourceAsAlongReferenceMap.TryGetValue(netAssignModelOfSource, out bool isActualAR) == true))
                            {
                                isActualAssignmentForAttributeAndNetworkSourceAsAlongReference = isActualAR;
                            }

                            EvaluatorRefType evalRefType = EvaluatorRefType.RefNone;

                            if (isActualAssignmentForAttributeAndNetworkSourceAsAlongReference == true) evalRefType = EvaluatorRefType.RefAlong;
                            else if (isActualAssignmentForAttributeAndNetworkSourceExplicitOrAsDefault == true) evalRefType = EvaluatorRefType.RefDefault;

                            EvaluatorAssignmentSchemaPackage schemaPackage = new(netAssignModelOfSource, networkAttributeModel, netSrcModel, evalRefType);

                            schemaPackageList.Add(schemaPackage);
                        }
                    }
                }

                this.NetworkAttributeModels = networkAttributeModelArray;

                this.NetworkAssignmentModels = networkAssignmentModelArrayActual;

                this.NetworkAttributeToEvaluatorAssignmentSchemaPackages = networkAttributeToEvaluatorAssignmentSchemaPackages;

                this.EvaluatorGuidValueSet = evaluatorGuidValueSet;

                // Both derived values are computed from the full list here, including assignments
                // for auxiliary attributes that QueryActiveAssignmentModelsSubset would leave out.
                this.UnsupportedScriptingLanguageQueryValueUsagesEnumFlag = QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlag(networkAssignmentModelArrayActual);

                this.TrafficEvaluatorAssignmentUsages = QueryTrafficEvaluatorAssignmentUsages(networkAssignmentModelArrayActual);

                #endregion Network Evaluator Assignment Schema Packages

                #region Directions

                NetworkDirections netDirectionsModel = this.DENDS?.NetworkDirections;

                // The property set is read from the dataset independently of whether a directions
                // model exists.
                PropertySet netDirectPropSet = DirectionsPropertyDefinitionBase.QueryDirectionsGeneralPropertySet(this.DENDS);

                // With no directions model, a new one with miles as the default output length unit
                // is used.
                if (netDirectionsModel == null)
                {
                    netDirectionsModel = new NetworkDirections
                    {
                        DefaultOutputLengthUnits = esriNetworkAttributeUnits.esriNAUMiles
                    };
                }

                this.DirectionsGeneralModel = netDirectionsModel;
                this.DirectionsGeneralPropertySet = netDirectPropSet;

                this.DirectionsAttributePropertyAssignmentArray = DirectionsAttributePropertyAssignment.EnumerableFactory(this.DirectionsGeneralModel).ToArray();

                this.DirectionsAuxiliaryDataSourcePropertyAssignmentArray = DirectionsAuxiliaryDataSourcePropertyAssignment.EnumerableFactory(this.DirectionsGeneralModel, this.DirectionsGeneralPropertySet).ToArray();

                // Runs only after the directions model and property set are stored on this
                // instance; inactive packages are included.
                foreach (var pkg in dataSchemaSourceInfoPackageArray)
                {
                    pkg.InitializeDirectionsFieldMappingNetworkSources();
                }

                // Active packages whose source model is an edge source; the same filter is used
                // again in RefreshMergedSpatialLandmarksAssignments.
                var edgeNetworkSourceSchemaPkgArray = activeDataSchemaSourceInfoPackageArray.Where(pkg => ((pkg.NetworkSourceModel != null) && (pkg.NetworkSourceModel.ElementType == esriNetworkElementType.esriNETEdge))).ToArray();

                this.SpatialLandmarksPropertyAssignmentSetArray = SpatialLandmarksPropertyAssignmentSet.EnumerableFactory(edgeNetworkSourceSchemaPkgArray).ToArray();

                #region Validation of Candidate Values

                // Validation data is updated from the new landmark sets before the merged
                // assignments are built from them.
                DirectionsValidationData.UpdateSpatialLandmarksValidationData(this);

                this.MergedSpatialLandmarksAssignmentArray = MergedSpatialLandmarksAssignment.EnumerableFactory(edgeNetworkSourceSchemaPkgArray, this.SpatialLandmarksPropertyAssignmentSetArray).ToArray();

                #endregion Validation of Candidate Values

                #endregion Directions
            }
            catch (Exception e)
            {
                // Logged and swallowed; the caller gets false, and the state built so far stays in
                // place.
                ExceptionLogger.Log(e);

                return false;
            }

            return true;
        }

        #endregion Constructors

        #region Internal Static Methods

        /// <summary>
        /// Case-insensitive match on four known names; "network_general" maps to Runtime, and blank
        /// or unknown names give None.
        /// </summary>
        internal static NetworkDatasetType QueryNetworkDatasetType(string networkDatasetTypeName)
        {
            if (string.IsNullOrWhiteSpace(networkDatasetTypeName))
                return NetworkDatasetType.None;

            if (string.Equals(networkDatasetTypeName, "fgdb_network", StringComparison.InvariantCultureIgnoreCase))
                return NetworkDatasetType.FGDB;

            if (string.Equals(networkDatasetTypeName, "egdb_network", StringComparison.InvariantCultureIgnoreCase))
                return NetworkDatasetType.EGDB;

            if (string.Equals(networkDatasetTypeName, "network_general", StringComparison.InvariantCultureIgnoreCase))
                return NetworkDatasetType.Runtime;

            if (string.Equals(networkDatasetTypeName, "shapefile_network", StringComparison.InvariantCultureIgnoreCase))
                return NetworkDatasetType.Shapefile;

            return NetworkDatasetType.None;
        }

        internal static bool IsGeoDatabase(NetworkDatasetType ndsType)
        {
            // Runtime counts as a geodatabase type here; Shapefile and None do not.
            return ((ndsType == NetworkDatasetType.FGDB) || (ndsType == NetworkDatasetType.EGDB) || (ndsType == NetworkDatasetType.Runtime));
        }

        #endregion Internal Static Methods

        #region Internal Methods

        /// <summary>
        /// Fixed key strings for the core schema properties; an enum value without a case gives an
        /// empty string.
        /// </summary>
        internal static string QueryPropKeyName(NetworkDatasetReadCoreSchemaPropKeyEnum propKeyEnum)
        {
            string value = string.Empty;

            switch (propKeyEnum)
            {
                case NetworkDatasetReadCoreSchemaPropKeyEnum.TravelModes:
                    value = "NetworkTravelModes";
                    break;
                case NetworkDatasetReadCoreSchemaPropKeyEnum.Directions:
                    value = "NetworkDirections";
                    break;
                case NetworkDatasetReadCoreSchemaPropKeyEnum.ServiceAreaSolverIndexInfo:
                    value = "ServiceAreaSolverIndex";
                    break;
                case NetworkDatasetReadCoreSchemaPropKeyEnum.OpenLRTrafficJson:
                    value = "OpenLRLiveTraffic";
                    break;
                case NetworkDatasetReadCoreSchemaPropKeyEnum.CustomizationsJson:
                    value = "Customization";
                    break;
            }

            return value;
        }

        /// <summary>
        /// Fixed key strings for the auxiliary schema properties; an enum value without a case
        /// gives an empty string.
        /// </summary>
        internal static string QueryPropKeyName(NetworkDatasetReadAuxiliarySchemaPropKeyEnum propKeyEnum)
        {
            string value = string.Empty;

            switch (propKeyEnum)
            {
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.NetworkTypeName:
                    value = "NETWORK_TYPE_NAME";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.Version:
                    value = "NETWORK_DATASET_VERSION";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.PrivilegeStatusFlag:
                    value = "NETWORK_PRIVILEGE_STATUS_FLAG";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.UsedByOpenedLayers:
                    value = "NETWORK_IS_USED_BY_OPENED_LAYERS";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.DisplayProperties:
                    value = "NETWORK_DISPLAY_PROPERTIES";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.TemplateTravelMode:
                    value = "NETWORK_TEMPLATE_TRAVEL_MODE";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.TMCLiveTrafficFeedGPServiceTaskNameHint:
                    value = "NETWORK_TMC_LIVE_TRAFFIC_FEED_GPSERVICE_TASK_NAME_HINT";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.SupportsTransit:
                    value = "NETWORK_SUPPORTS_TRANSIT";
                    break;
                case NetworkDatasetReadAuxiliarySchemaPropKeyEnum.AuxiliaryTrafficJson:
                    value = "NETWORK_AUXILIARY_TRAFFIC_PROPERTIES";
                    break;
            }

            return value;
        }

        internal static string QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum propKeyEnum)
        {
            // The key is the enum member name itself, for example LocalizedStreetNames; a value
            // that matches no member gives an empty string.
            return Enum.GetName(propKeyEnum) ?? string.Empty;
        }

        /// <summary>
        /// Returns the index of the first struct whose element type equals the argument and whose
        /// table name matches case-insensitively, or -1. The default argument is -1 cast to the
        /// enum, so a call without a type matches only structs holding that value.
        /// </summary>
        internal int FindSchemaSourceItemStruct(string searchDataSourceName, esriNetworkElementType searchNetworkElementType = (esriNetworkElementType)(-1))
        {
            if ((SchemaSourceItemStructs?.Any() != true))
                return -1;

            int index = -1;

            int currentIndex = -1;
            foreach (var ndSchemaSourceItemStruct in this.SchemaSourceItemStructs)
            {
                currentIndex++;

                if ((searchNetworkElementType == ndSchemaSourceItemStruct.NetworkElementTypeEnumValue) &&
                    (string.Equals(searchDataSourceName, ndSchemaSourceItemStruct.TableName, StringComparison.OrdinalIgnoreCase)))
                {
                    index = currentIndex;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns the first case-insensitive name match in NetworkSourceModels, or -1 for a blank
        /// name or no match.
        /// </summary>
        internal int FindNetworkSourceModel(string searchNetworkSourceName)
        {
            if (string.IsNullOrWhiteSpace(searchNetworkSourceName))
                return -1;

            int index = -1;

            int currentIndex = -1;
            foreach (var networkSourceModel in this.NetworkSourceModels)
            {
                currentIndex++;

                if (string.Equals(searchNetworkSourceName, networkSourceModel.Name, StringComparison.OrdinalIgnoreCase))
                {
                    index = currentIndex;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Reports whether a candidate class can serve as a network source and returns any existing
        /// source for it. An existing source with a matching name and element type is returned as
        /// is. Otherwise, if no prohibition bit was raised, a new source is created and appended to
        /// NetworkSourceModels. Required reasons are set only for an existing system junction
        /// source and for an existing shapefile edge source.
        /// </summary>
        internal void QueryExistingOrCreateNewIfValidCandidateNetworkSourceModel(NDSchemaSource ndSchemaSourceItemStruct, out NetworkSource networkSourceModel, out bool alreadyExisted, out ClassUseAsNetworkSourceRequiredReasonEnum classUseAsNetworkSourceRequiredReason, out ClassUseAsNetworkSourceProhibitedReasonEnumFlag classUseAsNetworkSourceProhibitedReasons)
        {
            networkSourceModel = null;
            alreadyExisted = false;
            classUseAsNetworkSourceRequiredReason = ClassUseAsNetworkSourceRequiredReasonEnum.None;
            classUseAsNetworkSourceProhibitedReasons = ClassUseAsNetworkSourceProhibitedReasonEnumFlag.None;

            string tableName = ndSchemaSourceItemStruct.TableName;
            var netElementTypeEnum = ndSchemaSourceItemStruct.NetworkElementTypeEnumValue;

            // A blank table name raises PartialProperties, which also skips the name lookup below.
            if (string.IsNullOrWhiteSpace(tableName))
                classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.PartialProperties;

            int index = ((int)classUseAsNetworkSourceProhibitedReasons == 0) ? FindNetworkSourceModel(tableName) : -1;

            if (index >= 0)
            {
                networkSourceModel = this.NetworkSourceModels[index];

                // A name match with a different element type is treated as no match and is flagged
                // as an unsupported element type.
                if (netElementTypeEnum != networkSourceModel.ElementType)
                {
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType;
                    index = -1;
                    networkSourceModel = null;
                }
            }

            alreadyExisted = (networkSourceModel != null);

            // Looks the candidate up again in this instance's list by name and type; when found,
            // that entry replaces the argument for the remaining checks and for naming a new
            // source.
            int indexSchemaSourceItemStruct = FindSchemaSourceItemStruct(tableName, netElementTypeEnum);

            if (indexSchemaSourceItemStruct < 0)
            {
                classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.PartialProperties;
            }
            else
            {
                ndSchemaSourceItemStruct = this.SchemaSourceItemStructs[indexSchemaSourceItemStruct];

                // The OID field must have exactly the byte length that DataSchemaSourceInfoPackage
                // requires.
                if (ndSchemaSourceItemStruct.OIDBytes != DataSchemaSourceInfoPackage.RequiredOIDFieldLength)
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedOIDFieldLength;

                if (string.IsNullOrWhiteSpace(ndSchemaSourceItemStruct.OtherControllerNetworkName) == false)
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.OtherControllerNetwork;

                if (this.SupportedElementTypes.Contains(netElementTypeEnum) == false)
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType;

                if (ndSchemaSourceItemStruct.IsSimpleFeatureType == false)
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.NotSimpleFeature;

                // A shapefile network accepts only turn classes as new sources; sources that
                // already exist are exempt from this check.
                if ((this.NetworkDatasetType == NetworkDatasetType.Shapefile) && (alreadyExisted == false) && (netElementTypeEnum != esriNetworkElementType.esriNETTurn))
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.NotClassOfExclusiveEdgeSource;

                NDSchemaSourceAuxiliaryTypesEnumFlag schemaSourceAuxiliaryTypeEnum = ndSchemaSourceItemStruct.SchemaSourceAuxiliaryTypesEnumFlag;

                if (schemaSourceAuxiliaryTypeEnum.HasFlag(NDSchemaSourceAuxiliaryTypesEnumFlag.DirectionsSignpostLineFeatures))
                    classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.ClassHasSchemaOfSignpostLineFeatures;
            }

            if (alreadyExisted == true)
            {
                // The early return leaves the output source set, so callers get both the existing
                // source and the reason it is required.
                if (networkSourceModel is SystemJunctionSource)
                {
                    classUseAsNetworkSourceRequiredReason = ClassUseAsNetworkSourceRequiredReasonEnum.SystemJunctionSource;
                    return;
                }

                if ((this.NetworkDatasetType == NetworkDatasetType.Shapefile) && (networkSourceModel is EdgeFeatureSource))
                {
                    classUseAsNetworkSourceRequiredReason = ClassUseAsNetworkSourceRequiredReasonEnum.ExclusiveEdgeSource;
                    return;
                }
            }
            else if ((alreadyExisted == false) && ((int)classUseAsNetworkSourceProhibitedReasons == 0))
            {
                switch (netElementTypeEnum)
                {
                    case esriNetworkElementType.esriNETEdge:
                        networkSourceModel = new EdgeFeatureSource() { ID = -1 };
                        break;
                    case esriNetworkElementType.esriNETJunction:
                        networkSourceModel = new JunctionFeatureSource() { ID = -1 };
                        break;
                    case esriNetworkElementType.esriNETTurn:
                        networkSourceModel = new TurnFeatureSource() { ID = -1 };
                        break;
                    default:
                        // Element types other than edge, junction or turn are flagged, and no
                        // source is created.
                        classUseAsNetworkSourceProhibitedReasons |= ClassUseAsNetworkSourceProhibitedReasonEnumFlag.UnsupportedElementType;
                        break;
                }

                if (networkSourceModel != null)
                {
                    networkSourceModel.Name = ndSchemaSourceItemStruct.TableName;
                    networkSourceModel.ElementType = netElementTypeEnum;
                    // New sources carry ID and ClassID -1, with no directions or properties; edge
                    // and junction sources get a default connectivity property set.
                    networkSourceModel.ID = -1;
                    networkSourceModel.ClassID = -1;
                    networkSourceModel.NetworkSourceDirections = null;
                    networkSourceModel.Properties = null;

                    switch (networkSourceModel)
                    {
                        case EdgeFeatureSource edgeFeatureNetworkSource:
                            edgeFeatureNetworkSource.Connectivity = PropertySetExtensions.QueryDefault();
                            break;
                        case JunctionFeatureSource junctionFeatureNetworkSource:
                            junctionFeatureNetworkSource.Connectivity = PropertySetExtensions.QueryDefault();
                            break;
                    }

                    // Only the source array changes here; no assignments, packages or landmark
                    // sets are added for the new source.
                    var compoundNetworkSourceModelList = this.NetworkSourceModels.ToList();

                    compoundNetworkSourceModelList.Add(networkSourceModel);

                    this.NetworkSourceModels = compoundNetworkSourceModelList.ToArray();
                }
            }
        }

        /// <summary>
        /// Matches on the package's struct table name, case-insensitively, not on its network
        /// source model; returns -1 for a blank name or no match.
        /// </summary>
        internal int FindDataSchemaSourceInfoPackage(string searchNetworkSourceName)
        {
            if (string.IsNullOrWhiteSpace(searchNetworkSourceName))
                return -1;

            int index = -1;

            int currentIndex = -1;
            foreach (var pkg in this.DataSchemaSourceInfoPackageArray)
            {
                currentIndex++;

                if (string.Equals(pkg.SchemaSourceItemStruct.TableName, searchNetworkSourceName, StringComparison.OrdinalIgnoreCase))
                {
                    index = currentIndex;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Clears the UnsupportedEvaluatorAssignments bit, rebuilds the message and marks the
        /// repair as needing a commit, then resets the edit status of loaded pages. Example: flags
        /// holding only that bit become None, so IsSchemaUpdateUnrestricted turns true and the
        /// message becomes empty.
        /// </summary>
        internal void RepairedUnsupportedEvaluatorAssignments()
        {
            this.PrivilegeStatusEnumFlag &= (~NetworkPrivilegeStatusEnumFlag.UnsupportedEvaluatorAssignments);

            this.DefaultDatasetNotEditableMessage = QueryPrivilegeStatusEnumFlagMessage(PrivilegeStatusEnumFlag);

            this.RequireCommitOfRepairedUnsupportedEvaluatorAssignments = true;

            NetworkDatasetSchemaPropertiesUpdateManager.ResetSchemaEditStatusOfLoadedPages();
        }

        /// <summary>
        /// Null is ignored and duplicates are allowed. A new array replaces the old one, so anyone
        /// holding the earlier array does not see the addition.
        /// </summary>
        internal void AddTravelMode(NetworkTravelMode tmModel)
        {
            if (tmModel is null)
                return;

            List<NetworkTravelMode> compoundTravelModeModelList = this.TravelModeModels?.ToList() ?? [];

            compoundTravelModeModelList.Add(tmModel);

            this.TravelModeModels = compoundTravelModeModelList.ToArray();
        }
        /// <summary>
        /// List.Remove drops only the first equal element; when there is none, the rebuilt array
        /// has the same content.
        /// </summary>
        internal void RemoveTravelMode(NetworkTravelMode tmModel)
        {
            if (tmModel is null)
                return;

            List<NetworkTravelMode> compoundTravelModeModelList = this.TravelModeModels?.ToList() ?? [];

            compoundTravelModeModelList.Remove(tmModel);

            this.TravelModeModels = compoundTravelModeModelList.ToArray();
        }

        /// <summary>
        /// Leaves out assignments for the auxiliary time zone or hierarchy attribute when the
        /// matching usage bit is off. Names are compared case-sensitively by the default HashSet
        /// comparer. Example: TimeZone bit off and attribute name "TZ" drops assignments named "TZ"
        /// but keeps "tz". AuxiliaryNetworkAttributesSchemaProps is read without a null check.
        /// </summary>
        internal NetworkAssignment[] QueryActiveAssignmentModelsSubset()
        {
            bool supportsTimeZone = AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.TimeZone);
            string tzAttributeName = this.AuxiliaryNetworkAttributesSchemaProps.TimeZoneAttributeName;
            bool cannotUseTimeZoneAuxiliaryAttribute = !supportsTimeZone && !string.IsNullOrEmpty(tzAttributeName);

            bool supportsHierarchy = AuxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Hierarchy);
            string hierarchyAttributeName = this.AuxiliaryNetworkAttributesSchemaProps.HierarchyAttributeName;
            bool cannotUseHierarchyAuxiliaryAttribute = !supportsHierarchy && !string.IsNullOrEmpty(hierarchyAttributeName);

            HashSet<string> skipAttributeNames = [];

            if (cannotUseTimeZoneAuxiliaryAttribute)
                skipAttributeNames.Add(tzAttributeName);

            if (cannotUseHierarchyAuxiliaryAttribute)
                skipAttributeNames.Add(hierarchyAttributeName);

            NetworkAssignment[] subset = NetworkAssignmentModels?.Where(a => skipAttributeNames.Contains(a.NetworkAttributeName) == false).ToArray()
                                            ?? Array.Empty<NetworkAssignment>();

            return subset;
        }

        /// <summary>
        /// ORs together the usage bits of every script-evaluator assignment whose scripting
        /// language is in the unsupported set. Empty input, or no unsupported languages, gives None
        /// without scanning.
        /// </summary>
        internal static QueryValueUsagesEnumFlag QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlag(NetworkAssignment[] assignmentModels)
        {
            if ((assignmentModels == null) || (assignmentModels.Length == 0))
                return QueryValueUsagesEnumFlag.None;

            var unsupportedScriptingLanguageTypes = ScriptEvaluatorBase.QueryUnsupportedScriptingLanguageTypes();

            if (unsupportedScriptingLanguageTypes.Count == 0)
                return QueryValueUsagesEnumFlag.None;

            QueryValueUsagesEnumFlag unsupportedScriptingLangQueryValueUsagesValueFlag = QueryValueUsagesEnumFlag.None;

            foreach (NetworkAssignment assignmentModel in assignmentModels)
            {
                // Uses the default braces format; CLSIDs that do not parse become Guid.Empty and
                // match no evaluator type.
                Guid guidValue = ParseGuidFromString(assignmentModel.NetworkEvaluatorCLSID);

                if (SupportedEvaluatorGuidValuesToTypeEnums.TryGetValue(guidValue, out var evaluatorType) && ScriptEvaluatorBase.IsScriptEvaluatorType(evaluatorType))
                {
                    QueryValueUsagesEnumFlag scriptUsagesFlag = EvaluatorBase.GetQueryValueUsageEnumValue(evaluatorType);

                    if (scriptUsagesFlag != QueryValueUsagesEnumFlag.None)
                    {
                        // When the evaluator data names no language, the implicit language is
                        // used; a null result adds no bits.
                        var scriptingLanguageTypeEnum = EvaluatorBase.QueryScriptingLanguageType(assignmentModel.NetworkEvaluatorData.QueryDictionary(), fallbackToImplicitLanguage: true);

                        if (scriptingLanguageTypeEnum.HasValue && unsupportedScriptingLanguageTypes.Contains(scriptingLanguageTypeEnum.Value))
                            unsupportedScriptingLangQueryValueUsagesValueFlag |= scriptUsagesFlag;
                    }
                }
            }

            return unsupportedScriptingLangQueryValueUsagesValueFlag;
        }

        /// <summary>
        /// Query localized string
        /// </summary>
        /// <returns>String or empty</returns>
        internal string QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlagStatusMessage()
        {
            return QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlagStatusMessage(this.UnsupportedScriptingLanguageQueryValueUsagesEnumFlag);
        }

        /// <summary>
        /// RunTime and BuildTime together give the combined message, and either one alone gives its
        /// own message; bits other than these two give an empty string.
        /// </summary>
        internal static string QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlagStatusMessage(QueryValueUsagesEnumFlag unsupportedScriptingLanguageQueryValueUsagesEnumFlag)
        {
            if (unsupportedScriptingLanguageQueryValueUsagesEnumFlag == QueryValueUsagesEnumFlag.None)
                return string.Empty;

            bool isRunTime = unsupportedScriptingLanguageQueryValueUsagesEnumFlag.HasFlag(QueryValueUsagesEnumFlag.RunTime);
            bool isBuildTime = unsupportedScriptingLanguageQueryValueUsagesEnumFlag.HasFlag(QueryValueUsagesEnumFlag.BuildTime);

            if ((isRunTime == true) && (isBuildTime == true))
                return TravelAttributesPropertyPageViewRes.MessageWarningScriptEvaluatorLanguageUnsupportedRunAndBuildTimeUsage;

            if (isRunTime == true)
                return TravelAttributesPropertyPageViewRes.MessageWarningScriptEvaluatorLanguageUnsupportedRunTimeOnlyUsage;

            if (isBuildTime == true)
                return TravelAttributesPropertyPageViewRes.MessageWarningScriptEvaluatorLanguageUnsupportedBuildTimeOnlyUsage;

            return string.Empty;
        }

        /// <summary>
        /// Unlike initialization, this uses only the active assignment subset, so auxiliary
        /// attributes that are switched off do not add warnings.
        /// </summary>
        internal QueryValueUsagesEnumFlag QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlag()
        {
            var assignmentModelsSubset = QueryActiveAssignmentModelsSubset();

            return QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlag(assignmentModelsSubset);
        }

        /// <summary>
        /// Single-assignment form of the same test: returns the evaluator type's usage bits only
        /// when every step passes, and None at the first failed step.
        /// </summary>
        internal static QueryValueUsagesEnumFlag GetUnsupportedScriptingLanguageQueryValueUsagesEnumValue(NetworkAssignment assignmentModel)
        {
            if (assignmentModel == null)
                return QueryValueUsagesEnumFlag.None;

            var unsupportedScriptingLanguageTypesHashset = ScriptEvaluatorBase.QueryUnsupportedScriptingLanguageTypes();

            if (unsupportedScriptingLanguageTypesHashset.Count == 0)
                return QueryValueUsagesEnumFlag.None;

            Guid guidValue = ParseGuidFromString(assignmentModel.NetworkEvaluatorCLSID);

            if (SupportedEvaluatorGuidValuesToTypeEnums.TryGetValue(guidValue, out var evaluatorType) == false)
                return QueryValueUsagesEnumFlag.None;

            if (ScriptEvaluatorBase.IsScriptEvaluatorType(evaluatorType) == false)
                return QueryValueUsagesEnumFlag.None;

            QueryValueUsagesEnumFlag scriptUsagesFlag = EvaluatorBase.GetQueryValueUsageEnumValue(evaluatorType);

            if (scriptUsagesFlag == QueryValueUsagesEnumFlag.None)
                return QueryValueUsagesEnumFlag.None;

            var scriptingLanguageTypeEnum = EvaluatorBase.QueryScriptingLanguageType(assignmentModel.NetworkEvaluatorData.QueryDictionary(), fallbackToImplicitLanguage: true);

            if (scriptingLanguageTypeEnum.HasValue == false)
                return QueryValueUsagesEnumFlag.None;

            if ((unsupportedScriptingLanguageTypesHashset.Contains(scriptingLanguageTypeEnum.Value) == false))
                return QueryValueUsagesEnumFlag.None;

            return scriptUsagesFlag;
        }

        /// <summary>
        /// Returns null, not an empty set, for null or empty input; otherwise the set of attribute
        /// names with a Traffic evaluator. Names are compared case-sensitively, and assignments
        /// without a name are skipped.
        /// </summary>
        internal static HashSet<string> QueryTrafficEvaluatorAssignmentUsages(NetworkAssignment[] assignmentModels)
        {
            if ((assignmentModels == null) || (assignmentModels.Length == 0))
                return null;

            HashSet<string> attributeNames = new();

            foreach (NetworkAssignment assignmentModel in assignmentModels)
            {
                var attributeName = assignmentModel.NetworkAttributeName;

                if (string.IsNullOrEmpty(attributeName))
                    continue;

                var guidValue = ParseGuidFromString(assignmentModel.NetworkEvaluatorCLSID);

                if (SupportedEvaluatorGuidValuesToTypeEnums.TryGetValue(guidValue, out var evaluatorType) && (evaluatorType == EvaluatorType.Traffic))
                    attributeNames.Add(attributeName);
            }

            return attributeNames;
        }

        internal HashSet<string> QueryTrafficEvaluatorAssignmentUsages()
        {
            var assignmentModelsSubset = QueryActiveAssignmentModelsSubset();

            return QueryTrafficEvaluatorAssignmentUsages(assignmentModelsSubset);
        }

        internal string QueryTrafficEvaluatorAssignmentUsagesStatusMessage()
        {
            return QueryTrafficEvaluatorAssignmentUsagesStatusMessage(this.TrafficEvaluatorAssignmentUsages);
        }

        /// <summary>
        /// Null and empty sets both give an empty string. The names are joined in HashSet
        /// enumeration order, which is not guaranteed to be stable.
        /// </summary>
        internal static string QueryTrafficEvaluatorAssignmentUsagesStatusMessage(HashSet<string> attributeNames)
        {
            if (attributeNames == null)
                return string.Empty;

            if (attributeNames.Count == 0)
                return string.Empty;

            string valueList = string.Join(StringUtility.DefaultListDelimiter(true, true), attributeNames.ToArray());

            return string.Format(TravelAttributesPropertyPageViewRes.MessageInfoTrafficEvaluatorAssignmentUsagesFormat1Arg, valueList);
        }

        /// <summary>
        /// The guards require a named attribute, two non-null arrays of equal length, and an
        /// attribute not already present by reference. The attribute and its assignments are
        /// appended, its package list is stored, and then the manager refreshes the scripting and
        /// traffic flags. NetworkAttributeModels must not be null.
        /// </summary>
        internal void AddEvaluatedNetworkAttribute(NetworkAttribute networkAttributeModel, NetworkAssignment[] associatedAssignmentModels, EvaluatorAssignmentSchemaPackage[] evaluatorAssignmentSchemaPackages)
        {
            if (networkAttributeModel is null)
                return;

            if (string.IsNullOrWhiteSpace(networkAttributeModel.Name))
                return;

            if ((associatedAssignmentModels == null) || (evaluatorAssignmentSchemaPackages == null))
                return;

            if (associatedAssignmentModels.Length != evaluatorAssignmentSchemaPackages.Length)
                return;

            var existingNetworkAttributeModelFromSetByRef = this.NetworkAttributeModels.FirstOrDefault(a => (object.ReferenceEquals(a, networkAttributeModel)));

            if (existingNetworkAttributeModelFromSetByRef != null)
                return;

            List<NetworkAttribute> compoundNetworkAttributeModelList = this.NetworkAttributeModels.ToList();

            compoundNetworkAttributeModelList.Add(networkAttributeModel);

            List<NetworkAssignment> compoundNetworkAssignmentModelList = this.NetworkAssignmentModels?.ToList() ?? [];

            compoundNetworkAssignmentModelList.AddRange(associatedAssignmentModels);

            this.NetworkAttributeModels = compoundNetworkAttributeModelList.ToArray();

            this.NetworkAssignmentModels = compoundNetworkAssignmentModelList.ToArray();

            // Stores a new list copied from the array, so later changes to the caller's array do
            // not reach the stored packages.
            this.NetworkAttributeToEvaluatorAssignmentSchemaPackages[networkAttributeModel] = evaluatorAssignmentSchemaPackages.ToList();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateUnsupportedScriptingLanguageQueryValueUsagesEnumFlag();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateTrafficEvaluatorAssignmentUsages();
        }

        /// <summary>
        /// Does nothing unless the attribute is present by reference. Each associated assignment is
        /// removed at its first reference-equal position, and missing ones are skipped. The
        /// attribute's package entry is dropped before the manager refreshes the derived flags.
        /// </summary>
        internal void RemoveEvaluatedNetworkAttribute(NetworkAttribute networkAttributeModel, NetworkAssignment[] associatedAssignmentModels)
        {
            if (networkAttributeModel is null)
                return;

            if (string.IsNullOrWhiteSpace(networkAttributeModel.Name))
                return;

            if (associatedAssignmentModels == null)
                return;

            var existingNetworkAttributeModelFromSetByRef = this.NetworkAttributeModels.FirstOrDefault(a => (object.ReferenceEquals(a, networkAttributeModel)));

            if (existingNetworkAttributeModelFromSetByRef == null)
                return;

            List<NetworkAttribute> compoundNetworkAttributeModelList = this.NetworkAttributeModels.ToList();

            compoundNetworkAttributeModelList.Remove(networkAttributeModel);

            List<NetworkAssignment> compoundNetworkAssignmentModelList = this.NetworkAssignmentModels?.ToList() ?? [];

            // Edge cases possible if multiple evaluator assignment could reference same rule; just be efficient here
            foreach (NetworkAssignment associatedAssignmentModel in associatedAssignmentModels)
            {
                int targetIndex = compoundNetworkAssignmentModelList.FindIndex(a => object.ReferenceEquals(a, associatedAssignmentModel));

                if (targetIndex >= 0)
                    compoundNetworkAssignmentModelList.RemoveAt(targetIndex);
            }

            this.NetworkAttributeModels = compoundNetworkAttributeModelList.ToArray();

            this.NetworkAssignmentModels = compoundNetworkAssignmentModelList.ToArray();

            this.NetworkAttributeToEvaluatorAssignmentSchemaPackages.Remove(networkAttributeModel);

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateUnsupportedScriptingLanguageQueryValueUsagesEnumFlag();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateTrafficEvaluatorAssignmentUsages();
        }

        /// <summary>
        /// For each activated source and each attribute that has packages, creates source
        /// assignments that copy the matching element-type default. Edge sources get forward and
        /// reverse assignments, others one with direction None. Activating a junction source drops
        /// landmark sets that use it as landmarks data. Activated edge sources are given new
        /// landmark sets for every merged assignment that covers all edge sources. Derived flags
        /// are then refreshed.
        /// </summary>
        internal void ActivatedNetworkSourceModels(HashSet<DataSchemaSourceInfoPackage> dataSchemaSourceInfoPackageSet)
        {
            var compoundNetworkAssignmentModelList = this.NetworkAssignmentModels?.ToList() ?? [];

            var compoundSpatialLandmarksPropertyAssignmentSetSet = this.SpatialLandmarksPropertyAssignmentSetArray.ToHashSet();

            int countRemovedSpatialLandmarks = 0;

            List<string> activatedEdgeNetworkSourceNameList = new List<string>();

            foreach (var pkg in dataSchemaSourceInfoPackageSet)
            {
                var networkSourceModel = pkg.NetworkSourceModel;

                string sourceName = networkSourceModel.Name;

                var sourceElementType = networkSourceModel.ElementType;

                esriNetworkEdgeDirection[] effectiveDirectionalTypes = (sourceElementType == esriNetworkElementType.esriNETEdge) ? [esriNetworkEdgeDirection.esriNEDForward, esriNetworkEdgeDirection.esriNEDReverse] : [esriNetworkEdgeDirection.esriNEDNone];

                foreach (var networkAttributeModel in this.NetworkAttributeModels)
                {
                    if (this.NetworkAttributeToEvaluatorAssignmentSchemaPackages.TryGetValue(networkAttributeModel, out var schemaPackageList))
                    {
                        string networkAttributeName = networkAttributeModel.Name;

                        // Only the default package for the source's element type is used; an
                        // attribute without one gets no source assignments.
                        var elementTypePkg = schemaPackageList.FirstOrDefault(pkg => ((pkg.AssignmentModel.IsDefault == true) && (pkg.AssignmentModel.NetworkElementType == sourceElementType)));

                        var elementTypeAssignment = elementTypePkg?.AssignmentModel;

                        if (elementTypeAssignment != null)
                        {
                            // Each direction receives the same normalized property set.
                            var propKVPSet = elementTypeAssignment.NetworkEvaluatorData.QueryNormalized();

                            foreach (var directionType in effectiveDirectionalTypes)
                            {
                                var assignmentNew = CreateSourceNetworkAssignmentModel(networkAttributeName, sourceName, directionType, elementTypeAssignment.NetworkEvaluatorCLSID, propKVPSet);

                                compoundNetworkAssignmentModelList.Add(assignmentNew);

                                // Reverse assignments are tagged RefAlong and the others
                                // RefDefault. This matches what initialization produces when a
                                // reverse assignment equals both its forward assignment and the
                                // default.
                                EvaluatorRefType evalRefType = (directionType == esriNetworkEdgeDirection.esriNEDReverse) ? EvaluatorRefType.RefAlong : EvaluatorRefType.RefDefault;

                                EvaluatorAssignmentSchemaPackage schemaPackage = new(assignmentNew, networkAttributeModel, networkSourceModel, evalRefType);

                                schemaPackageList.Add(schemaPackage);
                            }

                            this.NetworkAttributeToEvaluatorAssignmentSchemaPackages[networkAttributeModel] = schemaPackageList;
                        }
                    }
                }

                #region Directions

                #region Auto Validation/Update:

                if (networkSourceModel is JunctionFeatureSource junctionNetworkSource)
                {
                    // RemoveWhere returns the number removed, and this count alone decides whether
                    // the landmark arrays are rebuilt.
                    countRemovedSpatialLandmarks += compoundSpatialLandmarksPropertyAssignmentSetSet.RemoveWhere(a => (a.LandmarksDataSourceName == junctionNetworkSource.Name));
                }

                if (networkSourceModel is EdgeFeatureSource edgeNetworkSource)
                {
                    activatedEdgeNetworkSourceNameList.Add(edgeNetworkSource.Name);
                }

                #endregion Auto Validation/Update:

                #endregion Directions
            }

            var spatialLandmarksPropertyAssignmentSetSetToAdd = new HashSet<SpatialLandmarksPropertyAssignmentSet>();

            //Auto update spatial landmarks
            if (activatedEdgeNetworkSourceNameList.Any())
            {
                // Only merged assignments that apply to all edge sources get new per-edge sets for
                // the activated edges.
                var aggregatedAssignments = this.MergedSpatialLandmarksAssignmentArray.Where(a => a.UsesAllEdgeNetworkSources);

                foreach (var mergedAssignment in aggregatedAssignments)
                {
                    var singleTablePropsAssignments = compoundSpatialLandmarksPropertyAssignmentSetSet.Where(a => (a.LandmarksDataSourceName == mergedAssignment.LandmarksDataSourceName)).ToArray();

                    string usedLabelFieldName = string.Empty;
                    string usedLevelFieldName = string.Empty;

                    // Most frequent non-blank label field among existing sets for this landmarks
                    // source. Example: Name, Name, Label gives Name. A tie goes to the name seen
                    // first, because grouping keeps first-seen order and the sort is stable. With
                    // no names the result is null.
                    usedLabelFieldName = (from a in singleTablePropsAssignments
                                      let n = a.LandmarksSourcePropsModel.LabelFieldName
                                      where string.IsNullOrWhiteSpace(n) == false
                                      group n by n into g
                                      orderby g.Count() descending
                                      select g.Key).FirstOrDefault();

                    usedLevelFieldName = (from a in singleTablePropsAssignments
                                      let n = a.LandmarksSourcePropsModel.LevelFieldName
                                      where string.IsNullOrWhiteSpace(n) == false
                                      group n by n into g
                                      orderby g.Count() descending
                                      select g.Key).FirstOrDefault();

                    // One new set per activated edge source for each qualifying merged assignment.
                    foreach (var edgeNetSourceName in activatedEdgeNetworkSourceNameList)
                    {
                        var landmarksSourcePropsModel = SpatialLandmarksPropertyAssignmentSet.QueryDefaultLandmarksSourcePropsModel(mergedAssignment.LandmarksDataSourceName, usedLabelFieldName, usedLevelFieldName);

                        SpatialLandmarksPropertyAssignmentSet autoSpatialLandmarksPropertyAssignmentSet = new(landmarksSourcePropsModel, mergedAssignment.GuidanceType, edgeNetSourceName);

                        spatialLandmarksPropertyAssignmentSetSetToAdd.Add(autoSpatialLandmarksPropertyAssignmentSet);
                    }
                }
            }

            // When anything changed, the set array is replaced first, then the merged assignments
            // are rebuilt from it, then the validation data is refreshed from both.
            if (spatialLandmarksPropertyAssignmentSetSetToAdd.Any() == true || countRemovedSpatialLandmarks > 0)
            {
                compoundSpatialLandmarksPropertyAssignmentSetSet.UnionWith(spatialLandmarksPropertyAssignmentSetSetToAdd);

                this.SpatialLandmarksPropertyAssignmentSetArray = compoundSpatialLandmarksPropertyAssignmentSetSet.ToArray();

                RefreshMergedSpatialLandmarksAssignments();

                DirectionsValidationData.UpdateSpatialLandmarksValidationData(this);
            }

            // Assignments are published before the manager refresh, which reads them back.
            this.NetworkAssignmentModels = compoundNetworkAssignmentModelList.ToArray();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateUnsupportedScriptingLanguageQueryValueUsagesEnumFlag();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateTrafficEvaluatorAssignmentUsages();
        }

        /// <summary>
        /// Removes every non-default package, and its assignment, whose source name matches a
        /// deactivated source, using a current-culture case-insensitive comparison. Landmark sets
        /// tied to deactivated edge sources are dropped. Unlike activation, the derived flags are
        /// refreshed before the landmark arrays are rebuilt.
        /// </summary>
        internal void DeactivatedNetworkSourceModels(HashSet<DataSchemaSourceInfoPackage> dataSchemaSourceInfoPackageSet)
        {
            var currentAssignments = this.NetworkAssignmentModels ?? Array.Empty<NetworkAssignment>();

            var compoundNetworkAssignmentModelList = currentAssignments.ToList();

            var compoundSpatialLandmarksPropertyAssignmentSetSet = this.SpatialLandmarksPropertyAssignmentSetArray.ToHashSet();

            int countRemovedSpatialLandmarks = 0;

            foreach (var pkg in dataSchemaSourceInfoPackageSet)
            {
                var networkSourceModel = pkg.NetworkSourceModel;

                string sourceName = networkSourceModel.Name;

                foreach (var networkAttributeModel in this.NetworkAttributeModels)
                {
                    if (this.NetworkAttributeToEvaluatorAssignmentSchemaPackages.TryGetValue(networkAttributeModel, out var schemaPackageList))
                    {
                        var pkgArray = schemaPackageList.Where(pkg => ((pkg?.AssignmentModel?.IsDefault == false) && string.Equals(pkg.SourceModel?.Name ?? string.Empty, sourceName, StringComparison.CurrentCultureIgnoreCase))).ToArray();

                        foreach (var pkgDeactivate in pkgArray)
                        {
                            var assignmentRemove = pkgDeactivate.AssignmentModel;

                            // List.Remove drops the first equal assignment; packages without an
                            // assignment are still removed from the list.
                            if (assignmentRemove != null)
                                compoundNetworkAssignmentModelList.Remove(assignmentRemove);

                            schemaPackageList.Remove(pkgDeactivate);
                        }

                        this.NetworkAttributeToEvaluatorAssignmentSchemaPackages[networkAttributeModel] = schemaPackageList;
                    }
                }

                #region Auto Validation/Update:

                if (networkSourceModel is EdgeFeatureSource edgeNetworkSource)
                {
                    // Drops landmark sets whose edge source name equals the deactivated edge
                    // source; the match is case-sensitive.
                    countRemovedSpatialLandmarks += compoundSpatialLandmarksPropertyAssignmentSetSet.RemoveWhere(a => (a.EdgeNetworkSourceName == edgeNetworkSource.Name));
                }

                #endregion Auto Validation/Update:
            }

            this.NetworkAssignmentModels = compoundNetworkAssignmentModelList.ToArray();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateUnsupportedScriptingLanguageQueryValueUsagesEnumFlag();

            NetworkDatasetSchemaPropertiesUpdateManager.UpdateTrafficEvaluatorAssignmentUsages();

            if (countRemovedSpatialLandmarks > 0)
            {
                this.SpatialLandmarksPropertyAssignmentSetArray = compoundSpatialLandmarksPropertyAssignmentSetSet.ToArray();

                RefreshMergedSpatialLandmarksAssignments();

                DirectionsValidationData.UpdateSpatialLandmarksValidationData(this);
            }
        }

        #endregion Internal Methods

        #region Internal Static and Constant Methods and Constants

        /// <summary>
        /// Maps evaluator CLSIDs to evaluator types. Guid comparison ignores the casing of the hex
        /// digits, so the mixed-case literals still match parsed CLSIDs.
        /// </summary>
        internal static readonly Dictionary<Guid, EvaluatorType> SupportedEvaluatorGuidValuesToTypeEnums = new()
        {
            { Guid.Parse("{318C4B91-F5D2-467a-996C-0AB51B0D8FF2}"), EvaluatorType.Constant },
            { Guid.Parse("{92B433F5-556E-4a39-B674-D02213634CC4}"), EvaluatorType.Function },
            { Guid.Parse("{68055FC4-37D5-4bd0-81A5-CD177A29759C}"), EvaluatorType.FieldScript },
            { Guid.Parse("{FDF2BB9C-9EA4-4752-BC9C-67A5C6780606}"), EvaluatorType.ElementScript },
            { Guid.Parse("{CE072DE5-8C43-4d4f-945B-5FCEB34A7281}"), EvaluatorType.TurnCategoryPenalty },
            { Guid.Parse("{848AA108-2899-4830-9405-4B02AD3CD312}"), EvaluatorType.Traffic },
            { Guid.Parse("{9919D151-9620-4922-95D8-8570225CEb07}"), EvaluatorType.Transit }
        };

        /// <summary>
        /// Maps usage type to item type. A descriptor whose name matches the auxiliary time zone
        /// attribute, case-insensitively, becomes TimeZone. A null attribute or an unmatched usage
        /// gives Cost.
        /// </summary>
        internal static TravelAttributeItemType QueryAssociatedTravelAttributeItemType(NetworkAttribute aModel, AuxiliaryNetworkAttributesSchemaProps schemaPropsBase)
        {
            if (aModel == null)
                return TravelAttributeItemType.Cost;

            esriNetworkAttributeUsageType usageType = aModel.UsageType;

            switch (usageType)
            {
                case esriNetworkAttributeUsageType.esriNAUTCost: return TravelAttributeItemType.Cost;
                case esriNetworkAttributeUsageType.esriNAUTRestriction: return TravelAttributeItemType.Restriction;
                case esriNetworkAttributeUsageType.esriNAUTDescriptor:
                    bool isAuxTimeZoneAttribute = false;

                    if (string.IsNullOrWhiteSpace(aModel.Name) == false)
                        isAuxTimeZoneAttribute = string.Equals(aModel.Name, schemaPropsBase?.TimeZoneAttributeName, StringComparison.OrdinalIgnoreCase);

                    return isAuxTimeZoneAttribute ? TravelAttributeItemType.TimeZone : TravelAttributeItemType.Descriptor;
                case esriNetworkAttributeUsageType.esriNAUTHierarchy: return TravelAttributeItemType.Hierarchy;
                default: return TravelAttributeItemType.Cost;
            }
        }

        /// <summary>
        /// Element-type default: IsDefault true, no source name, direction None, and the element
        /// type marked as specified.
        /// </summary>
        internal static NetworkAssignment CreateElementTypeNetworkAssignmentModel(string attributeName, esriNetworkElementType elementType, string evaluatorGuidString, PropertySet evaluatorData)
        {
            var assignmentNew = new NetworkAssignment()
            {
                ID = -1,
                NetworkAttributeName = attributeName,
                IsDefault = true,
                NetworkSourceName = string.Empty,
                NetworkElementType = elementType,//can't use arrow projection due to nullable
                NetworkElementTypeSpecified = true,
                NetworkEdgeDirection = esriNetworkEdgeDirection.esriNEDNone,
                NetworkEvaluatorCLSID = evaluatorGuidString,
                NetworkEvaluatorData = evaluatorData
            };

            return assignmentNew;
        }

        /// <summary>
        /// Gets the system default CLSID and data from EvaluatorBase. The dictionary becomes a
        /// property set in its enumeration order; a null dictionary gives the default property set.
        /// </summary>
        internal static NetworkAssignment CreateDefaultElementTypeNetworkAssignmentModel(string attributeName, AuxiliaryNetworkAttributesSchemaProps schemaPropsBase, TravelAttributeItemType itemType, esriNetworkElementType elementType, esriNetworkAttributeDataType dataType)
        {
            string evaluatorGuidString;

            Dictionary<string, object> propKVPDictionary;

            EvaluatorBase.CreateSystemDefaultData(schemaPropsBase, itemType, elementType, dataType, out evaluatorGuidString, out propKVPDictionary);

            PropertySet evaluatorPropSet = (propKVPDictionary != null) ? new PropertySet() { PropertyArray = propKVPDictionary.Select(kvp => new PropertySetProperty() { Key = kvp.Key, Value = kvp.Value }).ToArray() }
                                                                        : PropertySetExtensions.QueryDefault();

            var assignmentNew = CreateElementTypeNetworkAssignmentModel(attributeName, elementType, evaluatorGuidString, evaluatorPropSet);

            return assignmentNew;
        }

        /// <summary>
        /// Source assignment: IsDefault false, no element type, and the element type marked as not
        /// specified, so it is identified by source name and direction.
        /// </summary>
        internal static NetworkAssignment CreateSourceNetworkAssignmentModel(string attributeName, string sourceName, esriNetworkEdgeDirection directionType, string evaluatorGuidString, PropertySet evaluatorData)
        {
            var assignmentNew = new NetworkAssignment()
            {
                ID = -1,
                NetworkAttributeName = attributeName,
                IsDefault = false,
                NetworkSourceName = sourceName,
                NetworkElementType = default(esriNetworkElementType?),//can't use arrow projection due to nullable
                NetworkElementTypeSpecified = false,
                NetworkEdgeDirection = directionType,
                NetworkEvaluatorCLSID = evaluatorGuidString,
                NetworkEvaluatorData = evaluatorData
            };

            return assignmentNew;
        }

        /// <summary>
        /// Exact-format parse only. With "B", a GUID string without braces, or a null or empty
        /// string, gives Guid.Empty.
        /// </summary>
        internal static Guid ParseGuidFromString(string guidString, string guidFormat = "B")
        {
            if ((string.IsNullOrEmpty(guidString) == false) && Guid.TryParseExact(guidString, guidFormat, out var guidValue))
                return guidValue;

            return Guid.Empty;
        }

        internal static Guid QuerySupportedGuidValue(EvaluatorType enumValue)
        {
            // For a type not in the map, FirstOrDefault yields a default pair, whose Key is
            // Guid.Empty.
            var kvpPair = SupportedEvaluatorGuidValuesToTypeEnums.FirstOrDefault(kvp => (kvp.Value == enumValue));

            return kvpPair.Key;
        }

        internal static bool IsSupportedEvaluatorGuidValue(Guid guidValue)
        {
            return SupportedEvaluatorGuidValuesToTypeEnums.ContainsKey(guidValue);
        }

        internal static bool IsUnsupportedEvaluatorGuidValue(Guid guidValue)
        {
            // Guid.Empty is excluded, so a CLSID that could not be parsed is neither supported nor
            // unsupported.
            return (guidValue != Guid.Empty) && (SupportedEvaluatorGuidValuesToTypeEnums.ContainsKey(guidValue) == false);
        }

        /// <summary>
        /// Returns one message, chosen by priority: ReadOnly (with an Editing or SchemaLock
        /// suffix), then UnknownSchema, license, product level, schema generation, Editing,
        /// SchemaLock, and last the partial-edit bits in the order TransportationNetwork,
        /// Compressed, UnsupportedEvaluatorAssignments. Example: ReadOnly|SchemaLock gives the
        /// read-only text followed by the schema lock text in brackets.
        /// </summary>
        internal static string QueryPrivilegeStatusEnumFlagMessage(NetworkPrivilegeStatusEnumFlag ndsPrivilegeStatusEnumFlag)
        {
            string message = string.Empty;

            if (ndsPrivilegeStatusEnumFlag == NetworkPrivilegeStatusEnumFlag.None)
                message = string.Empty;

            if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.ReadOnly))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_ReadOnly;

                string value = string.Empty;

                if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.Editing))
                    value = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_Editing;
                else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.SchemaLock))
                    value = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_SchemaLock;

                if (string.IsNullOrWhiteSpace(value) == false)
                    message += " [" + value + "]";
            }
            else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.UnknownSchema))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_UnknownSchema;
            }
            else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.NAExtensionLicense))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_NAExtensionLicense;
            }
            else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.ProductLevel))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_ProductLevel;
            }
            else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.HasSchemaGenerationLessThanThree))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_HasSchemaGenerationLessThanThree;
            }
            else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.Editing))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_Editing;
            }
            else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.SchemaLock))
            {
                message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_SchemaLock;
            }
            else if ((ndsPrivilegeStatusEnumFlag & PrivilegeStatusPartialEditSupportEnumMask) != NetworkPrivilegeStatusEnumFlag.None)
            {
                if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.TransportationNetwork))
                    message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_TransportationNetwork;
                else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.Compressed))
                    message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_Compressed;
                else if (ndsPrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.UnsupportedEvaluatorAssignments))
                    message = GeneralNetworkDatasetPropertyPageViewRes.PrivilegeStatus_UnsupportedEvaluatorAssignments;
            }
            return message;
        }

        /// <summary>
        /// Needed because of normalizing null assign to the keyed CIM value
        /// object that would have value of type System.Xml.XmlNode[] for string?
        /// </summary>
        /// <param name="attributes"></param>
        internal static void NormalizeNullAttributeParametersModelValues(IEnumerable<NetworkAttribute> attributes)
        {
            if (attributes == null)
                return;

            foreach (NetworkAttribute aModel in attributes)
            {
                // Each attribute's AttributeParameters must not be null; a foreach over null
                // throws.
                foreach (NetworkAttributeParameter apModel in aModel.AttributeParameters)
                {
                    object valueObject = apModel.Value;

                    object defaultObject = apModel.DefaultValue;

                    if (valueObject is XmlNode[])
                        apModel.Value = null;

                    if (defaultObject is XmlNode[])
                        apModel.DefaultValue = null;
                }
            }
        }

        #endregion Internal Static and Constant Methods and Constants

        #region Private Static Methods

        /// <summary>
        /// Default working traffic model: 60-minute time slices starting at the epoch from
        /// DateTimeUtility, empty table and field names, minutes for base travel time, kilometers
        /// per hour for base speed, and no feed location.
        /// </summary>
        private static TrafficData DefaultTrafficDataFactory()
        {
            var trafficData = new TrafficData();

            trafficData.ProfilesTableName = string.Empty;
            trafficData.TimeSliceDurationInMinutes = 60;
            trafficData.FirstTimeSliceStartTime = DateTimeUtility.GetBaseVariantEpochDateTime();
            trafficData.FirstTimeSliceFieldName = string.Empty;
            trafficData.LastTimeSliceFieldName = string.Empty;

            trafficData.JoinTableName = string.Empty;
            trafficData.JoinTableBaseTravelTimeFieldName = string.Empty;
            trafficData.JoinTableBaseTravelTimeUnits = esriNetworkAttributeUnits2.esriNAUMinutes;
            trafficData.JoinTableProfileIDFieldNames = [];

            trafficData.JoinTableBaseSpeedFieldName = string.Empty;
            trafficData.JoinTableBaseSpeedUnits = esriNetworkAttributeUnits2.esriNAUKilometersPerHour;

            trafficData.DynamicTrafficTableName = string.Empty;
            trafficData.TrafficFeedLocation = null;

            return trafficData;
        }

        #endregion Private Static Methods

        #region Internal Methods

        internal void ValidateDirectionsAttributePropertyAssignments(bool assignUniqueOptionalAssignments)
        {
            foreach (var paPkg in this.DirectionsAttributePropertyAssignmentArray)
            {
                // A fresh copy of the attribute array is made for each package before validation.
                NetworkAttribute[] attributeModelArray = this.NetworkAttributeModels.ToArray();

                paPkg.Validate(attributeModelArray, assignUniqueOptionalAssignments);
            }
        }

        // For NetworkSource Context
        internal static NetworkSourceDirections QueryNetworkSourceDirectionsModel(NetworkSource networkSourceModel, SourceDirectionsQueryType queryType)
        {
            // Only edge and junction sources have directions. ForceExists creates and attaches a
            // missing directions model, ForceRemove detaches an existing one, and other query
            // types just read it. Turn and other sources give null. Any result is normalized
            // before it is returned.
            NetworkSourceDirections value = null;

            switch (networkSourceModel)
            {
                case EdgeFeatureSource edgeFeatureNetworkSource:
                    value = edgeFeatureNetworkSource.NetworkSourceDirections;

                    if (value == null)
                    {
                        if (queryType == SourceDirectionsQueryType.ForceExists)
                        {
                            value = new NetworkSourceDirections();
                            edgeFeatureNetworkSource.NetworkSourceDirections = value;
                        }
                    }
                    else
                    {
                        if (queryType == SourceDirectionsQueryType.ForceRemove)
                        {
                            value = null;
                            edgeFeatureNetworkSource.NetworkSourceDirections = null;
                        }
                    }
                    break;
                case JunctionFeatureSource junctionFeatureNetworkSource:
                    value = junctionFeatureNetworkSource.NetworkSourceDirections;

                    if (value == null)
                    {
                        if (queryType == SourceDirectionsQueryType.ForceExists)
                        {
                            value = new NetworkSourceDirections();
                            junctionFeatureNetworkSource.NetworkSourceDirections = value;
                        }
                    }
                    else
                    {
                        if (queryType == SourceDirectionsQueryType.ForceRemove)
                        {
                            value = null;
                            junctionFeatureNetworkSource.NetworkSourceDirections = null;
                        }
                    }
                    break;
                default:
                    break;
            }

            if (value != null)
                NormalizeNetworkSourceDirectionsModel(value);

            return value;
        }

        /// <summary>
        /// Getter accepts a stored bool or an int, where non-zero means true; a missing key or any
        /// other type means false. Setter stores true and removes the key for false, so false is
        /// kept only as an absent key.
        /// </summary>
        internal bool DirectionsGeneralLocalizedStreetNamesIsActive
        {
            get
            {
                bool value = false;

                string propKey = QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.LocalizedStreetNames);

                PropertySetProperty kvp = PropertySetExtensions.QueryNormalized(DirectionsGeneralPropertySet).PropertyArray.FirstOrDefault(kvp => (kvp.Key == propKey));

                if (kvp != null)
                {
                    object objValue = kvp.Value;

                    if (objValue is bool bl)
                        value = bl;
                    else if (objValue is int ix)
                        value = (ix != 0);
                }

                return value;
            }
            set
            {
                bool isActive = value;

                bool modified = false;

                string propKey = QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.LocalizedStreetNames);

                PropertySet propsModel = PropertySetExtensions.QueryNormalized(DirectionsGeneralPropertySet);

                List<PropertySetProperty> propList = propsModel.PropertyArray.ToList();

                PropertySetProperty kvpTarget = propList.FirstOrDefault(kvp => (kvp.Key == propKey));

                if (isActive == true)
                {
                    if (kvpTarget == null)
                    {
                        modified = true;
                        propList.Add(new PropertySetProperty() { Key = propKey, Value = isActive });
                    }
                    else
                    {
                        modified = true;
                        kvpTarget.Value = isActive;
                    }
                }
                else if (kvpTarget != null)
                {
                    modified = true;
                    propList.Remove(kvpTarget);
                }

                if (modified == true)
                {
                    propsModel.PropertyArray = propList.ToArray();

                    DirectionsGeneralPropertySet = propsModel;
                }
            }
        }

        /// <summary>
        /// Renames a FromFloorName mapping to FloorName and drops the ToFloorName mapping. Example:
        /// FromFloorName, ToFloorName, Name becomes FloorName, Name. Any exception is swallowed,
        /// leaving whatever changes were already made.
        /// </summary>
        private static void NormalizeNetworkSourceDirectionsModel(NetworkSourceDirections sourceDirections)
        {
            if (sourceDirections == null)
                return;
            try
            {
                var fieldMappings = sourceDirections.FieldMappings ?? Array.Empty<DirectionsFieldMapping>();

                List<DirectionsFieldMapping> fMList = fieldMappings.ToList();

                var fromFloorNameFM = sourceDirections.FieldMappings?.FirstOrDefault(fm => (fm.KeyName == "FromFloorName"));

                var toFloorNameFM = sourceDirections.FieldMappings?.FirstOrDefault(fm => (fm.KeyName == "ToFloorName"));

                // The rename acts on the mapping object that the list also holds, so it carries
                // into the rebuilt array.
                if (fromFloorNameFM != null)
                    fromFloorNameFM.KeyName = "FloorName";

                if (toFloorNameFM != null)
                    fMList.Remove(toFloorNameFM);

                fieldMappings = fMList.ToArray();

                sourceDirections.FieldMappings = fieldMappings;
            }
            catch
            {
            }
        }

        internal void RefreshMergedSpatialLandmarksAssignments()
        {
            // Same active edge filter as initialization, so the merged assignments stay aligned
            // with the current set array.
            var edgeNetworkSourceSchemaPkgArray = this.DataSchemaSourceInfoPackageArray.Where(pkg => pkg.IsActive).Where(pkg => ((pkg.NetworkSourceModel != null) && (pkg.NetworkSourceModel.ElementType == esriNetworkElementType.esriNETEdge))).ToArray();

            this.MergedSpatialLandmarksAssignmentArray = MergedSpatialLandmarksAssignment.EnumerableFactory(edgeNetworkSourceSchemaPkgArray, this.SpatialLandmarksPropertyAssignmentSetArray).ToArray();
        }

        /// <summary>
        /// Copies the dataset's traffic model through XML serialization and deserialization. The
        /// copy is null when there is no dataset model or either step throws.
        /// </summary>
        private void SetPersistedTrafficDataModel()
        {
            TrafficData persistedTrafficData = null;

            try
            {
                TrafficData persistedModel = DENDS?.TrafficData;

                // deep clone by using CIM class XML serialize and deserialize
                if (persistedModel != null)
                {
                    string modelAsXML = CartoXSerializer.SerializeObject(persistedModel);

                    persistedTrafficData = XmlUtil.DeserializeXMLEx<TrafficData>(modelAsXML, false);
                }
            }
            catch
            {
                persistedTrafficData = null;
            }

            this._persistedTrafficDataModel = persistedTrafficData;
        }

        private void SetOpenLRTraffic(string openLRTrafficJson)
        {
            // Blank JSON clears both instances; otherwise each is deserialized separately, and
            // errors are not caught here.
            if (string.IsNullOrWhiteSpace(openLRTrafficJson))
            {
                _openLRTraffic = null;
                _peristedOpenLRTraffic = null;
            }
            else
            {
                _openLRTraffic = OpenLRTraffic.Deserialize(openLRTrafficJson);
                _peristedOpenLRTraffic = OpenLRTraffic.Deserialize(openLRTrafficJson);
            }
        }

        private void SetAuxiliaryTrafficProperties(string auxiliaryTrafficJson)
        {
            // Blank JSON gives null; otherwise Deserialize errors are not caught here.
            if (string.IsNullOrWhiteSpace(auxiliaryTrafficJson))
            {
                _auxiliaryTrafficProperties = null;
            }
            else
            {
                _auxiliaryTrafficProperties = AuxiliaryTrafficProperties.Deserialize(auxiliaryTrafficJson);
            }
        }

        #endregion Private Methods
    }

    #endregion Class NetworkDatasetSchemaProps
}
