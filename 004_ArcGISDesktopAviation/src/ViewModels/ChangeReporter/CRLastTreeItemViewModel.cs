/*
 * Represents one reported change as a leaf of the change-report tree, and loads that change's
 * field comparisons into a grid when the leaf is selected. The constructor parses the unique key
 * into SourceOID, RowOID, Status and SourceName. Selecting the leaf runs UpdateValues, which picks
 * one of three loaders: legacy extended-information JSON, version-2 extended information, or a
 * version diff from the charting service. Each loader fills Fields and then sets ValuesRetrieved,
 * which triggers SelectFeature on the two side-by-side map views. FindMatchingLayer caches the
 * matching left and right layers for FlashFeature and SelectFeature. UpdateStatus writes a new
 * status and moves or removes the leaf in the tree.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal partial class CRLastTreeItemViewModel : CRTreeItemViewModel, ICRLastTreeItem
    {
        /// <summary>
        /// Session that supplies the version names, their existence flags and the CIM connection
        /// used for every charting-service call.
        /// </summary>
        private ChangeReporterSessionViewModel _ParentSession;

        /// <summary>
        /// Layers in the left and right map views that match SourceName, filled by
        /// FindMatchingLayer. They are only ever assigned, never cleared, so a lookup that finds
        /// nothing keeps the layers from an earlier lookup.
        /// </summary>
        private Layer LeftMapMatchingLayer;
        private Layer RightMapMatchingLayer;

        /// <summary>
        /// JSON text describing the change. When it is non-blank, UpdateValues builds the
        /// comparison from it instead of querying the versions.
        /// </summary>
        private string _ExtendedInformation;

        /// <summary>
        /// Top-level key in the extended-information JSON that marks its format. Its absence
        /// selects the legacy loader, and a value of 2 selects the V2 loader.
        /// </summary>
        private string _VersionProperty = "changereporter_version";

        /// <summary>
        /// Column header built once in the constructor from the resource text and the session's
        /// base version name. A null version name gives empty parentheses.
        /// </summary>
        public string BaseVersionHeader { get { return _BaseVersionHeader; } }
        private string _BaseVersionHeader;

        public string ComparisonVersionHeader { get { return _ComparisonVersionHeader; } }
        private string _ComparisonVersionHeader;
        /// <summary>
        /// Object ID of the change's row in the changes table. CreateQuery and UpdateStatusData use
        /// it when writing a new status.
        /// </summary>
        public long RowOID
        {
            get { return _RowOID; }
            set { SetProperty(ref _RowOID, value, () => RowOID); }
        }
        private long _RowOID;

        /// <summary>
        /// Object ID of the changed feature in its source table. Field retrieval, selection, zoom
        /// and flash all use it.
        /// </summary>
        public long SourceOID
        {
            get { return _SourceOID; }
            set { SetProperty(ref _SourceOID, value, () => SourceOID); }
        }
        private long _SourceOID;

        /// <summary>
        /// Status text taken from the key. GetFamilyTreeInfo looks for it as a segment of MapID,
        /// and GenerateContextMenu passes it to the pane.
        /// </summary>
        public string Status
        {
            get { return _Status; }
            set { SetProperty(ref _Status, value, () => Status); }
        }
        private string _Status;

        public string SourceName
        {
            get { return _sourceName; }
            set { SetProperty(ref _sourceName, value, () => SourceName); }
        }
        private string _sourceName;

        /// <summary>
        /// While this is true, a change of ValuesRetrieved does not trigger SelectFeature. Each
        /// loader clears it before setting ValuesRetrieved, so the selection does run.
        /// </summary>
        public bool LoadingValues
        {
            get { return _loadingValues; }
            set { SetProperty(ref _loadingValues, value, () => LoadingValues); }
        }
        private bool _loadingValues = false;

        /// <summary>
        /// Once true, reselecting the leaf reuses Fields instead of reloading. Nothing in this
        /// class sets it back to false, but the failure paths of the legacy and version loaders
        /// leave it false, so those loads are retried on the next selection.
        /// </summary>
        public bool ValuesRetrieved
        {
            get { return _valuesRetrieved; }
            set { SetProperty(ref _valuesRetrieved, value, () => ValuesRetrieved); }
        }
        private bool _valuesRetrieved = false;

        public ObservableCollection<IChangeReportFields> Fields
        {
            get { return _fields; }
            set
            {
                SetProperty(ref _fields, value, () => Fields);
            }
        }
        private ObservableCollection<IChangeReportFields> _fields;

        /// <summary>
        /// Default view over whichever collection Fields held when this getter first ran. The view
        /// is cached, so assigning a new Fields collection afterwards does not rebind it unless
        /// this property is also set.
        /// </summary>
        public ICollectionView FieldsCollectionView
        {
            get { return (_fieldsCollectionView ?? (_fieldsCollectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(Fields))); }
            set
            {
                SetProperty(ref _fieldsCollectionView, value, () => FieldsCollectionView);
            }
        }
        private System.ComponentModel.ICollectionView _fieldsCollectionView = null;

        /// <summary>
        /// Starts as None and is never changed by this class.
        /// </summary>
        public CR_ChangeStatus ChangeStatus
        {
            get { return _ChangeStatus; }
            set
            {
                SetProperty(ref _ChangeStatus, value, () => ChangeStatus);
            }
        }
        private CR_ChangeStatus _ChangeStatus = CR_ChangeStatus.None;

        /// <summary>
        /// Parsed from the type string in the constructor. It decides which side of each row is
        /// blank in the CreateComparisonField overloads, which loader branch
        /// CompareValuesUsingVersions takes, and which map FlashFeature uses.
        /// </summary>
        public CR_ChangeType ChangeType
        {
            get { return _changeType; }

            set
            {
                SetProperty(ref _changeType, value, () => ChangeType);
            }
        }
        private CR_ChangeType _changeType = CR_ChangeType.None;

        /// <summary>
        /// Set to true by any loader that meets a geometry field. It is never set back to false.
        /// </summary>
        public bool IsFeature
        {
            get { return _isFeature; }
            set
            {
                SetProperty(ref _isFeature, value, () => IsFeature);
            }
        }
        private bool _isFeature;

        /// <summary>
        /// True when the session's comparison version exists or extended information was supplied,
        /// because either one gives the loaders something to compare against.
        /// </summary>
        public bool CanBeCompared
        {
            get { return _CanBeCompared; }
            set
            {
                SetProperty(ref _CanBeCompared, value, () => CanBeCompared);
            }
        }
        private bool _CanBeCompared;

        /// <summary>
        /// Key parsing needs at least five segments, and the first two must be numeric. Fewer
        /// segments throw ArgumentOutOfRangeException, and non-numeric IDs throw FormatException.
        /// </summary>
        public CRLastTreeItemViewModel(ChangeReporterSessionViewModel session, CRTreeItemViewModel parent, string NodeText, string mapAOI, string uniqueKey, string type, string extendedInformation = "") : base(parent, NodeText, mapAOI)
        {
            this._ParentSession = session;
            _ExtendedInformation = extendedInformation;

            _CanBeCompared = session.ComparisonVersionExists || !String.IsNullOrWhiteSpace(extendedInformation);

            _BaseVersionHeader = ChangeReporterResources.BaseColumnHeader + " (" + (session.BaseVersion ?? String.Empty) + ")";
            _ComparisonVersionHeader = ChangeReporterResources.ComparisonColumnHeader + " (" + (session.ComparisonVersion ?? String.Empty) + ")";
            // Enum.Parse is case-sensitive and throws ArgumentException when type is not a
            // CR_ChangeType name.
            _changeType = (CR_ChangeType)Enum.Parse(typeof(CR_ChangeType), type);
            // The key is split on every single '<' or '>' character, with empty pieces dropped.
            // For example, "<12><34><New><x><Roads>" gives ["12","34","New","x","Roads"]:
            // SourceOID 12, RowOID 34, Status "New" and SourceName "Roads". The fourth segment is
            // not read.
            List<string> splitKey = uniqueKey.Split("<>".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

            this.SourceOID = Convert.ToInt64(splitKey[0]);
            this.RowOID = Convert.ToInt64(splitKey[1]);
            this.Status = splitKey[2];
            this.SourceName = splitKey[4];

            // These assignments run before the handler is attached below, so they cannot trigger a
            // load or a selection.
            this.Fields = new ObservableCollection<IChangeReportFields>();
            this.IsExpandable = false;

            // Re-sorts the siblings so the new leaf takes its ordered place under its parent.
            if (Parent != null)
            {
                Parent.Sort();
            }
            PropertyChanged += CR_SourceOIDItemViewModel_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to IsSelected and ValuesRetrieved. Other property changes, including those
        /// made during loading, fall through.
        /// </summary>
        private void CR_SourceOIDItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IsSelected):
                    if (!IsSelected)
                    {
                        break;
                    }
                    // UpdateValues is async void, so control returns here at its first await. The
                    // V2 loader never awaits, so on that path ValuesRetrieved is already true at
                    // the next check. The version-based loaders finish later and reach
                    // SelectFeature through the ValuesRetrieved case instead.
                    if (!ValuesRetrieved)
                    {
                        UpdateValues();
                    }
                    if (ValuesRetrieved)
                    {
                        GetDataGridFitlerSelection();
                        SelectFeature();
                    }
                    break;
                // Handles a load that finishes after the selection handler has returned. Both
                // async loaders clear LoadingValues before raising this, so the condition holds.
                case nameof(ValuesRetrieved):
                    if (!LoadingValues && ValuesRetrieved)
                    {
                        SelectFeature();
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears Fields, applies the grid filter, then dispatches on the extended information.
        /// System.Text.Json stores each value as a JsonElement, whose ToString gives the raw text
        /// of a number or the value of a string. So both 2 and "2" select V2. Any other version
        /// value leaves Fields empty.
        /// </summary>
        public async void UpdateValues()
        {

            Fields.Clear();

            var activePane = FrameworkApplication.Panes.ActivePane;
            GetDataGridFitlerSelection();

            if (!string.IsNullOrWhiteSpace(_ExtendedInformation))
            {
                // Malformed JSON makes this throw a JsonException.
                var changes = JsonSerializer.Deserialize<Dictionary<string, object>>(_ExtendedInformation);
                var test = changes.Count;
                if (!changes.ContainsKey(_VersionProperty))
                {
                    CompareValuesUsingExtendedInformation();
                }
                else
                {
                    if (changes[_VersionProperty].ToString() == "2")
                    {
                        CompareValuesUsingExtendedInformationV2(changes);
                    }
                }
            }
            else
            {
                CompareValuesUsingVersions(_ParentSession.ComparisonVersion, _ParentSession.BaseVersion);
            }
        }

        /// <summary>
        /// When the pane has a filter, it is combined with this row's ID. For example, RowOID 34
        /// and filter "A = 1" give "(ObjectID = 34) AND (A = 1)". The leaf is moved to a branch for
        /// the new status only when the hierarchy groups by Status and the service reports that the
        /// row still matches. In every other case the leaf is removed from its parent.
        /// </summary>
        public async void UpdateStatus(string newStatus, int newStatusInt)
        {
            var activePane = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel);
            var filter = string.Empty;
            if (!string.IsNullOrWhiteSpace(activePane.Filter))
            {
                filter = CreateQuery();
                filter += " AND (" + activePane.Filter + ")";
            }
            var foundWithinFilter = await UpdateStatusData(newStatusInt, filter);
            if (activePane.SelectedHierarchy.Contains("Status") && foundWithinFilter)
            {
                // The grouping path must be read before Status changes, because GetFamilyTreeInfo
                // locates the current status inside MapID.
                var family = GetFamilyTreeInfo();
                var statusParent = GetParent(this.Status)?.Parent;
                ICRTreeItem statusNode = null;
                // With no node above the current status branch, the status node is found or
                // created in the session's top-level children, matched by name without regard to
                // case.
                if (statusParent == null)
                {
                    var session = activePane.SelectedSession;
                    statusNode = session?.Children2.FirstOrDefault(x => x.ItemName.ToLower().Equals(newStatus.ToLower()));
                    if (statusNode == null)
                    {
                        statusNode = new CRTreeItemViewModel(null, newStatus, "");
                        session?.Children2?.AddEx(statusNode, true);
                    }
                }
                else
                {
                    statusNode = statusParent.Children.FirstOrDefault(o => o.ItemName.ToLower().Equals(newStatus.ToLower()));
                    if (statusNode == null)
                    {
                        statusNode = new CRTreeItemViewModel(statusParent, newStatus, "");
                        statusParent.AddChild(statusNode);
                    }
                }
                // Rebuilds the same path of grouping nodes under the new status node and reuses
                // existing ones. UpdateID receives the old and new status before Status is
                // overwritten, and then the leaf moves under the deepest node.
                var matchingFamilyTree = CreateMissingTreeNodes(statusNode, family);
                UpdateID(this.Status, newStatus);
                this.Status = newStatus;
                this.ChangeParent(matchingFamilyTree);
            }
            else
            {
                Parent.RemoveChild(this);
            }
        }

        /// <summary>
        /// Wraps FixValue and falls back to the raw text when a string input could not be
        /// converted. For example, a Date field holding "n/a" returns "n/a". Null, DBNull and
        /// unconvertible non-string values give an empty string.
        /// </summary>
        internal static string FixValueDefaultToString(esriFieldType fieldType, object val)
        {
            var retVal = FixValue(fieldType, val);
            if (retVal == null && val is string)
            {
                return val.ToString();
            }
            return retVal != null ? retVal.ToString() : string.Empty;
        }
        /// <summary>
        /// Converts a raw field value to the .NET type for its field type. Null and DBNull give
        /// null, and failed conversions are swallowed and give null. Integer and OID fields both
        /// become Int64. Geometry and Blob return fixed labels without reading the value, and
        /// unlisted field types give null.
        /// </summary>
        internal static object FixValue(esriFieldType fieldType, object val)
        {
            if (val == null)
                return null;

            object retVal = null;
            switch (fieldType)
            {
                case esriFieldType.esriFieldTypeDate:
                    try
                    {
                        // The DBNull test sits inside the try, and its break leaves the switch
                        // with retVal still null.
                        if (val.Equals(DBNull.Value))
                            break;
                        retVal = Convert.ToDateTime(val);
                    }
                    catch { }
                    break;
                case esriFieldType.esriFieldTypeDouble:
                    try
                    {
                        if (val.Equals(DBNull.Value))
                            break;

                        retVal = Convert.ToDouble(val);
                    }
                    catch { }
                    break;
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeOID:
                    try
                    {
                        if (val.Equals(DBNull.Value))
                            break;

                        retVal = Convert.ToInt64(val);
                    }
                    catch { }
                    break;
                case esriFieldType.esriFieldTypeSmallInteger:
                    try
                    {
                        if (val.Equals(DBNull.Value))
                            break;

                        retVal = Convert.ToInt16(val);
                    }
                    catch { }
                    break;
                case esriFieldType.esriFieldTypeSingle:
                    try
                    {
                        if (val.Equals(DBNull.Value))
                            break;
                        retVal = Convert.ToSingle(val);
                    }
                    catch { }
                    break;
                case esriFieldType.esriFieldTypeString:
                    try
                    {
                        if (val.Equals(DBNull.Value))
                            break;
                        retVal = Convert.ToString(val);
                    }
                    catch { }
                    break;
                case esriFieldType.esriFieldTypeGeometry:
                    return "Shape";
                case esriFieldType.esriFieldTypeBlob:
                    return "Blob";
            }
            return retVal;
        }

        /// <summary>
        /// Copies the top-level properties into a dictionary keyed by upper-cased name. Nested
        /// objects become their JSON text. Names that differ only in case overwrite each other, and
        /// the last one wins. If an exception occurs, the entries added so far are returned.
        /// </summary>
        private Dictionary<string, string> ExtendedInfoToDict(JObject changes)
        {
            var retVal = new Dictionary<string, string>();
            try
            {
                foreach (JProperty prop in changes.Properties())
                {
                    var key = prop.Name;
                    var value = prop.Value.ToString();
                    retVal[key.ToUpper()] = value;
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }
        /// <summary>
        /// Each entry of the property set is a nested set holding FIELDTYPE and VALUE. Non-geometry
        /// fields are stored as string attributes under upper-cased names. Geometry fields are
        /// never stored as attributes. Only the SHAPE field, and only for Geometry or Both changes,
        /// is rebuilt from XML on the worker thread and kept as Geo.
        /// </summary>
        private async Task<SourceInfo> FieldsPropsetToSourceInfo(INativePropertySet fieldsPropSet)
        {
            // Processing of the nativePropertySet
            SourceInfo sourcePropSet = new SourceInfo();
            INativePropertySet fields = fieldsPropSet;
            for (int i = 0, count = fields.Count(); i < count; i++)
            {
                string fieldName;
                object fieldVal;
                fields.GetKeyValue(i, out fieldName, out fieldVal);
                INativePropertySet field = fieldVal as INativePropertySet;
                esriFieldType fieldType = (esriFieldType)field.GetValue("FIELDTYPE");
                string retVal = "";
                if (fieldType == esriFieldType.esriFieldTypeGeometry)
                {
                    IsFeature = true;
                    if ((fieldName.ToUpper().Equals("SHAPE") && (_changeType == CR_ChangeType.Geometry || _changeType == CR_ChangeType.Both)))
                    {
                        var geoXml = field.GetValue("VALUE");
                        // Converting XML to geometry runs through QueuedTask.Run.
                        var geo = await QueuedTask.Run(() => ArcGIS.Core.Internal.Interop.FromXml(geoXml as string));
                        var t = geo.GeometryType;
                        retVal = geo.ToJson();
                        sourcePropSet.Geo = geo;
                    }
                }
                else
                {
                    retVal = FixValueDefaultToString(fieldType, field.GetValue("VALUE"));
                    sourcePropSet.AddAttribute(fieldName.ToUpper(), retVal);
                }
            }
            return sourcePropSet;
        }

        /// <summary>
        /// Reads the feature's fields from the comparison version if it exists, otherwise from the
        /// base version. Item1 tells the caller which one was used: true means the comparison
        /// version. Any exception, including the guard when neither version exists, reaches the
        /// caller as one generic message.
        /// </summary>
        private async Task<Tuple<bool, INativePropertySet>> GetVersionFields()
        {
            bool succeeded;
            try
            {
                if (!_ParentSession.ComparisonVersionExists && !_ParentSession.BaseVersionExists)
                {
                    throw new Exception("Base and Comparison Versions no longer exist");
                }
                succeeded = false;
                INativePropertySet values;
                if (_ParentSession.ComparisonVersionExists)
                {
                    values = await QueuedTask.Run(() =>
                            AviationModule.AviationChartingService.GetAllFields(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMDataConnection>(_ParentSession.CIMConnection), _ParentSession.ComparisonVersion, SourceName, SourceOID, ref succeeded));
                    return Tuple.Create<bool, INativePropertySet>(true, values);
                }
                else if (_ParentSession.BaseVersionExists)
                {
                    values = await QueuedTask.Run(() =>
                            AviationModule.AviationChartingService.GetAllFields(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMDataConnection>(_ParentSession.CIMConnection), _ParentSession.BaseVersion, SourceName, SourceOID, ref succeeded));
                    return Tuple.Create<bool, INativePropertySet>(false, values);
                }
                else
                    return null;
            }
            catch (Exception)
            {
                throw new Exception("Unexpected error occurred while retrieving attribution");
            }
        }
        /// <summary>
        /// Builds a grid row from values already read from both versions. Insert blanks the base
        /// side, Delete blanks the comparison side, and Geometry blanks both. None gives an empty
        /// row, and any other change type returns null.
        /// </summary>
        private ChangeReportFieldsViewModel CreateComparisonField(string fieldName, string baseVersionValue, string comparisonVersionValue)
        {
            ChangeReportFieldsViewModel field = null;
            switch (_changeType)
            {
                case CR_ChangeType.Attribute:
                    field = new ChangeReportFieldsViewModel(fieldName, baseVersionValue, comparisonVersionValue);
                    break;
                case CR_ChangeType.Insert:
                    field = new ChangeReportFieldsViewModel(fieldName, "", comparisonVersionValue);
                    break;
                case CR_ChangeType.Delete:
                    field = new ChangeReportFieldsViewModel(fieldName, baseVersionValue, "");
                    break;
                case CR_ChangeType.Geometry:
                    field = new ChangeReportFieldsViewModel(fieldName, "", "");
                    break;
                case CR_ChangeType.Both:
                    field = new ChangeReportFieldsViewModel(fieldName, baseVersionValue, comparisonVersionValue);
                    break;
                case CR_ChangeType.None:
                    field = new ChangeReportFieldsViewModel();
                    break;
                default:
                    break;
            }
            return field;
        }
        /// <summary>
        /// Builds a grid row from the extended-information dictionary and the current version
        /// value. The dictionary's entry fills the base side. For example, an Attribute change with
        /// {"NAME":"Old"} and "New" gives Old/New, while a field missing from the dictionary gives
        /// New/New. For any change type except Geometry, SHAPE fills both sides from the dictionary
        /// and throws KeyNotFoundException when the dictionary has no SHAPE entry.
        /// </summary>
        private ChangeReportFieldsViewModel CreateComparisonField(string fieldName, string versionValue, Dictionary<string, string> extendedInfoDict, bool usingComparisonVersion = true)
        {
            if ((_changeType != CR_ChangeType.Geometry) && fieldName.ToUpper().Equals("SHAPE"))
            {
                return new ChangeReportFieldsViewModel(fieldName, extendedInfoDict[fieldName.ToUpper()], extendedInfoDict[fieldName.ToUpper()]);
            }
            ChangeReportFieldsViewModel field = null;
            switch (_changeType)
            {
                case CR_ChangeType.Attribute:
                    if (!extendedInfoDict.ContainsKey(fieldName.ToUpper()))
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, versionValue, versionValue);
                    }
                    else
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, extendedInfoDict[fieldName.ToUpper()], versionValue);
                    }
                    break;
                case CR_ChangeType.Insert:
                    field = new ChangeReportFieldsViewModel(fieldName, "", versionValue);
                    break;
                case CR_ChangeType.Delete:
                    if (extendedInfoDict.ContainsKey(fieldName.ToUpper()))
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, extendedInfoDict[fieldName.ToUpper()], "");
                    }
                    else
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, "", "");
                    }
                    break;
                case CR_ChangeType.Geometry:
                    if (extendedInfoDict.ContainsKey(fieldName.ToUpper()))
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, extendedInfoDict[fieldName.ToUpper()], versionValue);
                    }
                    else
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, versionValue, versionValue);
                    }
                    break;
                case CR_ChangeType.Both:
                    if (!extendedInfoDict.ContainsKey(fieldName.ToUpper()))
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, versionValue, versionValue);
                    }
                    else
                    {
                        field = new ChangeReportFieldsViewModel(fieldName, extendedInfoDict[fieldName.ToUpper()], versionValue);
                    }

                    break;
                case CR_ChangeType.None:
                    field = new ChangeReportFieldsViewModel();
                    break;
                default:
                    break;
            }
            return field;
        }
        /// <summary>
        /// Legacy loader. It parses the extended information with Newtonsoft, reads the feature's
        /// current fields from one version, and pairs each field with the dictionary's value. On
        /// any exception, a message is shown and ValuesRetrieved stays false, so the next selection
        /// retries.
        /// </summary>
        private async void CompareValuesUsingExtendedInformation()
        {
            if (String.IsNullOrWhiteSpace(_ExtendedInformation))
            {
                return;
            }
            Fields.Clear();

            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

            GetDataGridFitlerSelection();
            var session = crPVM.SelectedSession;
            var dictReport = $"OBJECTID = {SourceOID}";
            try
            {
                var extendedInfoJSON = JObject.Parse(_ExtendedInformation);
                if (extendedInfoJSON == null)
                {
                    LoadingValues = false;
                    ValuesRetrieved = true;
                    return;
                }
                var extendedInfoDict = ExtendedInfoToDict(extendedInfoJSON);
                // Cleared before the await, so when ValuesRetrieved is raised the handler's
                // condition allows SelectFeature.
                LoadingValues = false;
                //Check for comparison version first if not use base version
                var versionFieldValues = await GetVersionFields();
                var fields = versionFieldValues.Item2;
                for (int i = 0, count = fields.Count(); i < count; i++)
                {
                    string fieldName;
                    object fieldVal;
                    fields.GetKeyValue(i, out fieldName, out fieldVal);
                    INativePropertySet field = fieldVal as INativePropertySet;
                    esriFieldType fieldType = (esriFieldType)field.GetValue("FIELDTYPE");
                    string val = "";
                    // Only SHAPE, and only for Geometry or Both changes, gets its geometry as
                    // JSON. Other geometry fields compare an empty string.
                    if (fieldType == esriFieldType.esriFieldTypeGeometry)
                    {
                        IsFeature = true;
                        if ((fieldName.ToUpper().Equals("SHAPE") && (_changeType == CR_ChangeType.Geometry || _changeType == CR_ChangeType.Both)))
                        {
                            var geoXml = field.GetValue("VALUE");
                            var geo = await QueuedTask.Run(() => ArcGIS.Core.Internal.Interop.FromXml(geoXml as string));
                            var t = geo.GeometryType;
                            val = geo.ToJson();
                        }
                    }
                    else
                    {
                        val = FixValueDefaultToString(fieldType, field.GetValue("VALUE"));
                    }

                    //Creates a row in the data grid
                    var newField = CreateComparisonField(fieldName, val, extendedInfoDict, versionFieldValues.Item1);
                    if (newField != null)
                    {
                        // Rows are unique by field name, and the first one added wins.
                        var results = Fields.Where(x => x.FieldName == fieldName).Any();
                        if (!results)
                            Fields.Add(newField);
                    }
                }
                LoadingValues = false;
                ValuesRetrieved = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// V2 loader. Each top-level key except the version marker names a field, and its value is
        /// an object with "base" and "change" entries. For example,
        /// {"NAME":{"base":"A","change":"B"}} gives the row NAME A/B. There is no await, so the
        /// method runs to completion before returning.
        /// </summary>
        private async Task CompareValuesUsingExtendedInformationV2(Dictionary<string, object> extendedInfoDictionary)
        {
            if (String.IsNullOrWhiteSpace(_ExtendedInformation))
            {
                return;
            }
            Fields.Clear();

            GetDataGridFitlerSelection();

            try
            {
                LoadingValues = true;
                foreach (var field in extendedInfoDictionary)
                {
                    var fieldName = field.Key;
                    if (fieldName == _VersionProperty) continue;
                    // Only the exact lower-case key "shape" is read as object values, so its base
                    // and change can be any JSON, rendered as raw text. Every other field needs
                    // string values, and a number there makes deserialization throw.
                    if (fieldName == "shape")
                    {
                        var fieldSpecificChanges = JsonSerializer.Deserialize<Dictionary<string, object>>(field.Value.ToString());
                        var newField = new ChangeReportFieldsViewModel(fieldName, fieldSpecificChanges["base"].ToString(), fieldSpecificChanges["change"].ToString());
                        if (newField != null)
                        {
                            var results = Fields.Where(x => x.FieldName == fieldName).Any();
                            if (!results)
                            {
                                Fields.Add(newField);
                            }
                        }

                    }
                    else
                    {
                        var fieldSpecificChanges = JsonSerializer.Deserialize<Dictionary<string, string>>(field.Value.ToString());
                        var newField = new ChangeReportFieldsViewModel(fieldName, fieldSpecificChanges["base"].ToString(), fieldSpecificChanges["change"].ToString());
                        if (newField != null)
                        {
                            var results = Fields.Where(x => x.FieldName == fieldName).Any();
                            if (!results)
                            {
                                Fields.Add(newField);
                            }
                        }
                    }

                }
                LoadingValues = false;
                ValuesRetrieved = true;
            }
            catch (Exception e)
            {
                LoadingValues = false;
                ValuesRetrieved = true;
                MessageBox.Show(e.Message, "Error", MessageBoxButton.OK);

            }
        }
        /// <summary>
        /// Version-based loader. Insert reads only the comparison version and Delete reads only the
        /// base version. These two branches list non-geometry attributes only, because the
        /// conversion step skips geometry. Every other change type asks the service for per-field
        /// CURRENT and TARGET values.
        /// </summary>
        private async void CompareValuesUsingVersions(string comparisonVersion, string baseVersion)
        {
            var activePane = FrameworkApplication.Panes.ActivePane;
            bool succeeded = false;
            try
            {
                LoadingValues = true;
                if (_changeType == CR_ChangeType.Insert)
                {
                    var values = await QueuedTask.Run(() =>
                              AviationModule.AviationChartingService.GetAllFields(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMDataConnection>(_ParentSession.CIMConnection), _ParentSession.ComparisonVersion, SourceName, SourceOID, ref succeeded));
                    if (!succeeded)
                        throw new Exception("Failed to retrieved attributes from Comparison version");
                    var sourcePropSet = await FieldsPropsetToSourceInfo(values);
                    foreach (var field in sourcePropSet.GetAttributes())
                    {
                        var newField = CreateComparisonField(field.Key, "", field.Value);
                        var results = Fields.Where(x => x.FieldName == field.Key).Any();
                        if (!results)
                            Fields.Add(newField);
                    }
                }
                else if (_changeType == CR_ChangeType.Delete)
                {
                    var values = await QueuedTask.Run(() =>
                             AviationModule.AviationChartingService.GetAllFields(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMDataConnection>(_ParentSession.CIMConnection), _ParentSession.BaseVersion, SourceName, SourceOID, ref succeeded));
                    if (!succeeded)
                        throw new Exception("Failed to retrieved attributes from Base version");
                    var sourcePropSet = await FieldsPropsetToSourceInfo(values);
                    foreach (var field in sourcePropSet.GetAttributes())
                    {
                        var newField = CreateComparisonField(field.Key, field.Value, "");
                        var results = Fields.Where(x => x.FieldName == field.Key).Any();
                        if (!results)
                            Fields.Add(newField);
                    }
                }
                else
                {
                    var changes = await QueuedTask.Run(() =>
                            AviationModule.AviationChartingService.GetChangesForVersion(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMDataConnection>(_ParentSession.CIMConnection), comparisonVersion, baseVersion, SourceName, SourceOID, ref succeeded));
                    if (!succeeded)
                        throw new Exception("Failed to retrieved attributes from Base and Comparison Versions");
                    var values = changes;
                    int numFields = values.Count();
                    for (int i = 0; i < numFields; i++)
                    {
                        string fieldName;
                        object fieldVal;
                        values.GetKeyValue(i, out fieldName, out fieldVal);
                        INativePropertySet field = fieldVal as INativePropertySet;
                        esriFieldType fieldType = (esriFieldType)field.GetValue("FIELDTYPE");
                        // CURRENT fills the first (base) column and TARGET fills the second.
                        // Geometry fields pass through FixValue, so both sides read "Shape".
                        string basestr = FixValueDefaultToString(fieldType, field.GetValue("CURRENT"));
                        string clonestr = FixValueDefaultToString(fieldType, field.GetValue("TARGET"));
                        if (fieldType == esriFieldType.esriFieldTypeGeometry)
                        {
                            IsFeature = true;
                        }
                        var newField = new ChangeReportFieldsViewModel(fieldName, basestr, clonestr);
                        var results = Fields.Where(x => x.FieldName == fieldName).Any();
                        if (!results)
                            Fields.Add(newField);
                    }
                }
                LoadingValues = false;
                ValuesRetrieved = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "error", MessageBoxButton.OK);
                LoadingValues = false;
            }
        }
        /// <summary>
        /// Writes the new status for RowOID into the changes table on the worker thread. The
        /// service reports through the ref flag whether the row still matches the filter.
        /// Exceptions are swallowed and return false, so UpdateStatus then removes the leaf.
        /// </summary>
        private async Task<bool> UpdateStatusData(int newStatus, string filter)
        {
            var foundWithinFilter = false;
            try
            {
                await QueuedTask.Run(() => AviationModule.AviationChartingService.UpdateChangeStatus(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMDataConnection>(_ParentSession.CIMConnection), _ParentSession.GetPaneParent().ChangesTableFound, this.RowOID, newStatus, filter, ref foundWithinFilter));
            }
            catch (Exception e)
            {

            }
            return foundWithinFilter;
        }
        /// <summary>
        /// Returns the first child whose name matches regardless of case. It returns null when
        /// there are no children or none match.
        /// </summary>
        private ICRTreeItem GetChild(ICRTreeItem parent, string childName)
        {
            if (parent.Children.Count() > 0)
            {
                return parent.Children?.Where(x => x.ItemName.ToLower().Equals(childName.ToLower())).FirstOrDefault();
            }
            return default(CRTreeItemViewModel);
        }
        /// <summary>
        /// Creates and appends a child node with that name when no child matches it regardless of
        /// case.
        /// </summary>
        private ICRTreeItem CreateIfMissingChild(ICRTreeItem parent, string childName)
        {
            var missing = GetChild(parent, childName);
            if (missing == null)
            {
                missing = new CRTreeItemViewModel(parent, childName, "new");
                parent.Children.AddEx(missing, true);
            }
            return missing;
        }
        /// <summary>
        /// Case-insensitive test for a child with the given name.
        /// </summary>
        private bool CheckIfChildExists(CRTreeItemViewModel parent, string nodeName)
        {
            return parent.Children.Any(o => o.ItemName.ToLower().Equals(nodeName.ToLower()));
        }
        /// <summary>
        /// Descends one level for each name and creates missing nodes along the way. For example,
        /// starting at "Approved" with ["Roads","Region"] gives Approved/Roads/Region and returns
        /// Region. An empty list returns startingNode.
        /// </summary>
        private ICRTreeItem CreateMissingTreeNodes(ICRTreeItem startingNode, List<string> nodeNames)
        {
            var currentTreeNode = startingNode;
            if (nodeNames.Count() > 0)
            {
                for (int i = 0; i < nodeNames.Count(); i++)
                {
                    currentTreeNode = CreateIfMissingChild(currentTreeNode, nodeNames[i]);
                }
            }
            return currentTreeNode;
        }

        /// <summary>
        /// Splits MapID on every '|' character, drops all segments up to and including the first
        /// one equal to Status, then drops the session name at the end. For example, [A, B, New, C,
        /// S] with Status New gives [C]. If Status is absent, nothing is dropped from the front.
        /// Remove deletes the first segment equal to the last one, and Last throws when no segments
        /// remain.
        /// </summary>
        public List<string> GetFamilyTreeInfo()
        {
            var retVal = new List<string>();

            var splitID = MapID.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var statusIndex = splitID.IndexOf(Status);
            splitID.RemoveRange(0, statusIndex + 1);
            var sessionName = splitID.Last();
            splitID.Remove(sessionName);
            return splitID;

        }
        /// <summary>
        /// Sets the grid filter from the pane's AllAttributes flag. It does nothing when the active
        /// pane is not a change-reporter pane.
        /// </summary>
        private void GetDataGridFitlerSelection()
        {
            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            if (crPVM != null)
            {
                if (crPVM.AllAttributes)
                {
                    ShowAllAtrributes();
                }
                else
                {
                    ShowOnlyChanges();
                }
            }
        }
        /// <summary>
        /// For RowOID 34, this gives "(ObjectID = 34)".
        /// </summary>
        private string CreateQuery()
        {
            string QueryString = $"(ObjectID = {RowOID})";

            return QueryString;
        }
        /// <summary>
        /// Looks up the layer index stored for the lower-cased source name and takes that position
        /// in each map's flattened layer list, checking bounds first. It contains no await, so it
        /// completes before returning.
        /// </summary>
        private async Task FindMatchingLayer()
        {
            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            var key = SourceName.ToLower();
            if (crPVM.MapControls.LayerIndexesDict.TryGetValue(key, out int index))
            {
                var leftMap = ((MapViewInternal)crPVM.MapControls.LeftMapView).Map;
                if (leftMap != null)
                {
                    var leftMapBoundList = leftMap.GetLayersAsFlattenedList();
                    if (index != -1 && index < leftMapBoundList.Count())
                    {
                        LeftMapMatchingLayer = leftMapBoundList[index];
                    }
                }
                var rightMap = ((MapViewInternal)crPVM.MapControls.RightMapView).Map;
                if (rightMap != null)
                {
                    var rightMapBoundList = rightMap.GetLayersAsFlattenedList();
                    if (index != -1 && index < rightMapBoundList.Count())
                    {
                        RightMapMatchingLayer = rightMapBoundList[index];
                    }
                }
            }
        }
        #region Commands
        /// <summary>
        /// Created on first access. It can always execute.
        /// </summary>
        public ICommand SelectFeatureInActiveMapCommand
        {
            get
            {
                if (_selectFeatureInActiveMapCommand == null)
                {
                    _selectFeatureInActiveMapCommand = new RelayCommand(() =>
                    {
                        SelectFeatureInActiveMap();
                    }, () =>
                    {
                        return true;
                    });
                }
                return _selectFeatureInActiveMapCommand;
            }
        }
        private RelayCommand _selectFeatureInActiveMapCommand;

        /// <summary>
        /// Adds SourceOID for every map member whose name after its last '.' matches SourceName
        /// regardless of case. For example, "gdb.owner.Roads" matches "Roads". The collected set
        /// then becomes the active map's selection.
        /// </summary>
        private async void SelectFeatureInActiveMap()
        {
            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            var selectionBuilder = new SelectionSetBuilder(MapView.Active.Map);
            foreach (var member in crPVM._DataSource.GetMapMembers())
            {
                if (string.Equals(member.Name.Split(".".ToCharArray()).Last(), SourceName, StringComparison.InvariantCultureIgnoreCase))
                {
                    selectionBuilder.Add(member, SourceOID);
                }
            }
            await selectionBuilder.Set();
        }

        public ICommand ZoomIntoFeatureActiveMapCommand
        {
            get
            {
                if (_zoomIntoFeatureActiveMapCommand == null)
                {
                    _zoomIntoFeatureActiveMapCommand = new RelayCommand(() =>
                    {
                        ZoomIntoFeatureActiveMap();
                    }, () =>
                    {
                        return true;
                    });
                }
                return _zoomIntoFeatureActiveMapCommand;
            }
        }
        private RelayCommand _zoomIntoFeatureActiveMapCommand;
        /// <summary>
        /// Zooms the module's active map view to this feature using the pane's layer set.
        /// </summary>
        private void ZoomIntoFeatureActiveMap()
        {
            var activePane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            HashSet<Layer> layerToZoom = activePane.MapLayers;
            LayerToZoomTo(layerToZoom, AviationModule.ActiveMapView, new long[] { SourceOID });
        }


        /// <summary>
        /// Recurses into group layers. At each level, it zooms to the first non-group layer whose
        /// short name matches and then stops that level. A null map view stops the loop without
        /// zooming.
        /// </summary>
        private void LayerToZoomTo(HashSet<Layer> mapLayers, MapViewInternal map, long[] oids)
        {
            foreach (var layer in mapLayers)
            {
                if (layer is GroupLayer)
                {
                    LayerToZoomTo(GroupLayerLayers(layer as GroupLayer), map, oids);
                }
                else if (string.Equals(SourceName, layer.Name.Split(".".ToCharArray()).Last(), StringComparison.InvariantCultureIgnoreCase))
                {
                    if (map == null)
                        break;
                    map.ZoomToFeature(layer, oids);
                    break;
                }
            }
        }

        /// <summary>
        /// Collects only the direct children. Nested groups are handled when LayerToZoomTo
        /// recurses.
        /// </summary>
        HashSet<Layer> GroupLayerLayers(GroupLayer group)
        {
            var retVal = new HashSet<Layer>();
            var compLay = (group as CompositeLayer);

            foreach (var lay in compLay.Layers)
            {
                retVal.Add(lay);
            }
            return retVal;
        }

        public ICommand FlashFeatureCommand
        {
            get
            {
                if (_flashFeatureCommand == null)
                {
                    _flashFeatureCommand = new RelayCommand(() =>
                    {
                        FlashFeature();
                    }, () =>
                    {
                        return true;
                    });
                }
                return _flashFeatureCommand;
            }
        }
        private RelayCommand _flashFeatureCommand;

        /// <summary>
        /// Needs a matching layer in both views, otherwise it returns without flashing. Insert
        /// flashes only the left view, Delete flashes only the right view, and every other type
        /// flashes both.
        /// </summary>
        private async void FlashFeature()
        {
            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            await FindMatchingLayer();
            if (LeftMapMatchingLayer == null || RightMapMatchingLayer == null)
            {
                return;
            }
            MapControlView mapViewLeft = crPVM.MapControls.LeftMapView;
            MapControlView mapViewRight = crPVM.MapControls.RightMapView;

            var leftMapViewFeatLayerID = ((IInternalMapMember)LeftMapMatchingLayer).ID;
            var rightMapViewFeatLayerID = ((IInternalMapMember)RightMapMatchingLayer).ID;

            switch (ChangeType)
            {
                case CR_ChangeType.Insert:
                    ((MapViewInternal)mapViewLeft).FlashFeature(leftMapViewFeatLayerID, SourceOID, null, true);
                    break;
                case CR_ChangeType.Delete:
                    ((MapViewInternal)mapViewRight).FlashFeature(rightMapViewFeatLayerID, SourceOID, null, true);
                    break;
                default:
                    ((MapViewInternal)mapViewLeft).FlashFeature(leftMapViewFeatLayerID, SourceOID, null, true);
                    ((MapViewInternal)mapViewRight).FlashFeature(rightMapViewFeatLayerID, SourceOID, null, true);
                    break;
            }
        }

        public ICommand ZoomIntoFeatureCommand
        {
            get
            {
                if (_zoomIntoFeatureCommand == null)
                {
                    _zoomIntoFeatureCommand = new RelayCommand(() =>
                    {
                        ZoomIntoFeature();
                    }, () =>
                    {
                        return true;
                    });
                }
                return _zoomIntoFeatureCommand;
            }
        }
        private RelayCommand _zoomIntoFeatureCommand;

        /// <summary>
        /// Zooms both views to SourceOID at the layer index stored for SourceName. It skips the
        /// zoom when the index is unknown or either view is busy.
        /// </summary>
        private void ZoomIntoFeature()
        {

            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            int index = (crPVM.MapControls.LayerIndexesDict.TryGetValue(SourceName.ToLower(), out int baseLayerIndex)) ? baseLayerIndex : -1;
            if (index < 0)
            {

                return;
            }
            var leftMap = ((MapViewInternal)crPVM.MapControls.LeftMapView).Map;
            var rightMap = ((MapViewInternal)crPVM.MapControls.RightMapView).Map;
            // These locals shadow the fields of the same name, so this method neither reads nor
            // updates the layers cached by FindMatchingLayer.
            var LeftMapMatchingLayer = leftMap?.GetLayersAsFlattenedList()[index];
            var RightMapMatchingLayer = rightMap?.GetLayersAsFlattenedList()[index];
            if (crPVM.MapControls.LeftMapView.IsBusy || crPVM.MapControls.RightMapView.IsBusy)
            {
                return;
            }
            ((MapViewInternal)crPVM.MapControls.LeftMapView).ZoomToFeature(LeftMapMatchingLayer, new long[] { SourceOID });
            ((MapViewInternal)crPVM.MapControls.RightMapView).ZoomToFeature(RightMapMatchingLayer, new long[] { SourceOID });
        }
        public ICommand SelectFeatureCommand
        {
            get
            {
                if (_selectFeatureCommand == null)
                {
                    _selectFeatureCommand = new RelayCommand(() =>
                    {
                        SelectFeature();
                    }, () =>
                    {
                        return true;
                    });
                }
                return _selectFeatureCommand;
            }
        }
        private RelayCommand _selectFeatureCommand;

        /// <summary>
        /// Zooms both views before the first await, then needs both matching layers. It sets the
        /// left map's selection directly on the worker thread, then applies the per-map selection
        /// builders for the left and right views in turn.
        /// </summary>
        private async void SelectFeature()
        {
            var crPVM = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            ZoomIntoFeature();
            Map leftMap = ((MapViewInternal)crPVM.MapControls.LeftMapView).Map;
            Map rightMap = ((MapViewInternal)crPVM.MapControls.RightMapView).Map;
            await FindMatchingLayer();
            if (LeftMapMatchingLayer == null || RightMapMatchingLayer == null)
            {
                return;
            }
            var leftSel = new SelectionSetBuilder(leftMap);
            var rightSet = new SelectionSetBuilder(rightMap);
            MapMember left = LeftMapMatchingLayer;
            MapMember right = RightMapMatchingLayer;
            leftSel.Add(left, SourceOID);
            rightSet.Add(right, SourceOID);
            var ss = new SelectionSetBuilder();
            ss.Add(left, SourceOID);
            await QueuedTask.Run(() => leftMap.SetSelection(ss.ToPublicSelectionSet()));
            await leftSel.Set();
            await rightSet.Set();
        }
        #endregion
        /// <summary>
        /// Shows every row, because the filter accepts everything.
        /// </summary>
        internal void ShowAllAtrributes()
        {
            FieldsCollectionView.Filter = ShowAllFieldsFilterHandler;
        }
        private bool ShowAllFieldsFilterHandler(object obj)
        {
            return true;
        }

        internal void ShowOnlyChanges()
        {
            FieldsCollectionView.Filter = ShowOnlyChangesFilterHandler;
        }
        /// <summary>
        /// Hides rows whose base and comparison values are equivalent. Every item in Fields must be
        /// a ChangeReportFieldsViewModel, otherwise the as-cast gives null and reading Equivalent
        /// throws.
        /// </summary>
        private bool ShowOnlyChangesFilterHandler(object obj)
        {
            return !(obj as ChangeReportFieldsViewModel).Equivalent;
        }

        #region Commands
        public ICommand RightClickCommand
        {
            get
            {
                if (_rightClickCommand == null)
                {
                    _rightClickCommand = new RelayCommand(() =>
                    {
                        GenerateContextMenu();
                    }, () =>
                    {
                        return true;
                    });
                }
                return _rightClickCommand;
            }
        }
        private RelayCommand _rightClickCommand;

        /// <summary>
        /// Passes the current Status to the active pane so it can filter its status menu items. It
        /// does nothing when the active pane is not a change-reporter pane.
        /// </summary>
        private void GenerateContextMenu()
        {

            var activePane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

            if (activePane != null)
            {
                activePane.FilterStatusMenutItems(Status);
            }
        }
        #endregion
    }
}
