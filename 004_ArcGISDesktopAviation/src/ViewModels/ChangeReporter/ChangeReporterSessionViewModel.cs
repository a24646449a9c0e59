/*
 * Loads the change records of one change reporter session and builds them into the tree shown for
 * that session. OnLoadChildren queries rows on the QueuedTask. CreateReport turns each row into a
 * ChangeReport whose Value is the row's path through the fields named in HierarchyList.
 * CreateNodes folds those paths into shared CRTreeItemViewModel branches, each path ending in a
 * CRLastTreeItemViewModel leaf, all rooted in Children2. The constructor also starts a background
 * check that resolves workspace connections for the comparison and base versions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    internal partial class ChangeReporterSessionViewModel : ViewModelBase, IChangeReporterSession, IHierarchy

    {
        /// <summary>
        /// Owning pane. Its ChangesTableFound names the table that both the version check and the
        /// load read, and its data connection is the starting point of the version check.
        /// </summary>
        private ChangeReporterPaneViewModel _paneParent;
        private CIMDataConnection _WorkspaceConnection;
        private bool _sortByMapID;
        private string _sessionIDString;
        private string _sessionName;
        private string _sessionPreference;
        private string _Filter;
        private bool _HasChildren;
        private string _comparisonVersion;
        private string _ComparisonWKSConnection;
        private bool _ComparisonVersionExists;
        private string _baseVersion;
        private string _BaseWKSConnection;
        private bool _BaseVersionExists;

        #region IChangeReporterSession Properties
        public CIMDataConnection CIMConnection
        {
            get
            {
                return _WorkspaceConnection;
            }
            set
            {
                SetProperty(ref _WorkspaceConnection, value, () => CIMConnection);
            }
        }
        
        public bool SortByMapID
        {
            get
            {
                return _sortByMapID;

            }
            set
            {
                SetProperty(ref _sortByMapID, value, () => SortByMapID);

            }
        }
        public string SessionIDString
        {
            get
            {
                return _sessionIDString;
            }
            set
            {
                SetProperty(ref _sessionIDString, value, () => SessionIDString);
            }
        }
        public string SessionName
        {
            get
            {
                return _sessionName;
            }
            set
            {
                SetProperty(ref _sessionName, value, () => SessionName);
            }
        }
        public string SessionPreference
        {
            get
            {
                return _sessionPreference;
            }
            set
            {
                SetProperty(ref _sessionPreference, value, () => SessionPreference);
            }
        }
        public string Filter
        {
            get
            {
                return _Filter;
            }
            set
            {
                SetProperty(ref _Filter, value, () => Filter);
            }
        }
        /// <summary>
        /// Root nodes of the tree. CreateNodes adds first-level nodes here, and an emptied root
        /// removes itself from this list.
        /// </summary>
        private ThreadSafeObservableCollection<ICRTreeItem> _children2 = new ThreadSafeObservableCollection<ICRTreeItem>();
        public ThreadSafeObservableCollection<ICRTreeItem> Children2
        {
            get
            {
                return _children2;
            }
            set
            {
                SetProperty(ref _children2, value, () => Children2);
            }
        }
        public bool HasChildren
        {
            get
            {
                return _HasChildren;
            }
            set
            {
                SetProperty(ref _HasChildren, value, () => HasChildren);
            }
        }
        public string ComparisonVersion
        {
            get
            {
                return _comparisonVersion;
            }
            set
            {
                SetProperty(ref _comparisonVersion, value, () => ComparisonVersion);
            }
        }

        public string ComparisonWKSConnection
        {
            get
            {
                return _ComparisonWKSConnection;
            }
            set
            {
                SetProperty(ref _ComparisonWKSConnection, value, () => ComparisonWKSConnection);
            }
        }

        /// <summary>
        /// Only ever set to true, by CheckIfVersionsExist when a connection is returned; otherwise
        /// it stays false.
        /// </summary>
        public bool ComparisonVersionExists
        {
            get
            {
                return _ComparisonVersionExists;
            }
            set
            {
                SetProperty(ref _ComparisonVersionExists, value, () => ComparisonVersionExists);
            }
        }

        public string BaseVersion
        {
            get
            {
                return _baseVersion;
            }
            set
            {
                SetProperty(ref _baseVersion, value, () => BaseVersion);
            }
        }
        public string BaseWKSConnection
        {
            get
            {
                return _BaseWKSConnection;
            }
            set
            {
                SetProperty(ref _BaseWKSConnection, value, () => BaseWKSConnection);
            }
        }

        public bool BaseVersionExists
        {
            get
            {
                return _BaseVersionExists;
            }
            set
            {
                SetProperty(ref _BaseVersionExists, value, () => BaseVersionExists);
            }
        }
        /// <summary>
        /// Ordered field names (MapID, Status, ChangeType and Source, in any case) that set the
        /// tree levels. The list is null until it is assigned, and a load that returns rows needs
        /// it set.
        /// </summary>
        public List<string> HierarchyList
        {
            get; set;
        }


        #endregion
        /// <summary>
        /// The version check is started without awaiting, so the Exists flags and connection
        /// strings may be filled in after the constructor returns.
        /// </summary>
        public ChangeReporterSessionViewModel(ChangeReporterPaneViewModel paneParent, string id, string preference, string comparisonVersion, string baseVersion,string name)
        {
            _paneParent = paneParent;
            _sortByMapID = false;
            _sessionIDString = id;
            _sessionPreference = preference;
            _baseVersion = baseVersion;
            _comparisonVersion = comparisonVersion;
            _sessionName = name;
            this.PropertyChanged += OnPropertyChanged;
            CheckIfVersionsExist(comparisonVersion, baseVersion);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyName = e.PropertyName;
        }
        /// <summary>
        /// Status defaults to "To Review" and both OIDs default to -1. Hierarchy names other than
        /// the four known ones are skipped, and the source OID is always appended as the last
        /// level. Example: hierarchy [Status, MapID] with status "New", map ID "M1" and source_oid
        /// 42 gives Value "New||M1||42". Key joins six fields with "&lt;&gt;" and becomes the leaf
        /// key in CreateNodes.
        /// </summary>
        private void CreateReport(INativePropertySet propSet, List<string> hierarchy, ref List<ChangeReport> reports)
        {
            var mapid = GetFieldValue<string>("mapid", propSet, "");
            var source = GetFieldValue<string>("source", propSet, "");
            var changeType = GetFieldValue<string>("changetype", propSet, "");
            var status = GetFieldValue<string>("status", propSet, "To Review");
            var objectid = (long)GetFieldValue<int>("objectid", propSet, -1);
            var sourceOID = (long)GetFieldValue<int>("source_oid", propSet, -1);
            var extendedInformation = GetFieldValue<string>("extendedinformation", propSet,"");
            List<string> subLists = new List<string>();
            foreach (string s in hierarchy)
            {
                switch (s.ToUpper())
                {
                    case "MAPID":
                        subLists.Add(mapid);
                        break;
                    case "STATUS":
                        subLists.Add(status);
                        break;
                    case "CHANGETYPE":
                        subLists.Add(changeType);
                        break;
                    case "SOURCE":
                        subLists.Add(source);
                        break;
                    default:
                        break;
                }
            }
            subLists.Add(sourceOID.ToString());

            ChangeReport report = new ChangeReport()
            {
                Key = String.Join("<>", new List<string>() { sourceOID.ToString(), objectid.ToString(), status, mapid, source, changeType }),
                Value = String.Join("||", subLists.ToArray()),
                ExtendedInformation = extendedInformation,
                Type = changeType
            };
            reports.Add(report);
        }

        /// <summary>
        /// Branch keys are the path so far, so records that share leading values share branch
        /// nodes. The last level always uses the report Key, so each distinct Key gets its own
        /// leaf. Example: Value "New||M1||42" looks up "New", then "New|| M1", then the Key.
        /// Splitting drops empty values, such as a blank map ID, so that record's path is one level
        /// shorter.
        /// </summary>
        private void CreateNodes(List<ChangeReport> reports)
        {
            Dictionary<string, CRTreeItemViewModel> _createdItems = new Dictionary<string, CRTreeItemViewModel>();
            foreach (var report in reports)
            {
                string id = report.Key;
                string[] values = report.Value.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                string subId = null;
                CRTreeItemViewModel parent = null;
                for (int i = 0; i < values.Length; i++)
                {

                    var subValue = values[i];
                    subId = subId + "|| " + subValue;
                    // The first pass builds "|| value". With no parent the key is reset to the
                    // bare value, so a root's key is just its value.
                    if (parent == null) subId = subValue;
                    CRTreeItemViewModel curItem;
                    string key = (i == (values.Length - 1)) ? id : subId;

                    if (!_createdItems.TryGetValue(key, out curItem))
                    {
                        if (i == (values.Length - 1))
                        {
                            if (!string.IsNullOrWhiteSpace(report.ExtendedInformation))
                                curItem = new CRLastTreeItemViewModel(this, parent, subValue, report.Value, report.Key, report.Type, report.ExtendedInformation);
                            else
                                curItem = new CRLastTreeItemViewModel(this, parent, subValue, report.Value, report.Key, report.Type, "");

                        }
                        else
                        {
                            // A branch stores the full Value of the first record that creates it
                            // as its MapID.
                            curItem = new CRTreeItemViewModel(parent, subValue, report.Value);
                        }
                        _createdItems.Add(key, curItem);
                        // A node with no parent at this level goes into the session's root list.
                        if (parent != null)
                            parent.Children.AddEx(curItem);
                        else
                            _children2.AddEx(curItem);
                    }
                    parent = curItem;
                }
            }

        }
        /// <summary>
        /// Reads the field's nested property set and that set's "VALUE" entry. Null or DBNull
        /// yields oDefault, or default(T) when no default is given. A missing field yields
        /// default(T) even when oDefault is set. If the cast fails, a string default gets the
        /// value's ToString, and a string value is parsed with the TypeDescriptor converter for T.
        /// Any other mismatch, such as a boxed long read as int, returns default(T).
        /// </summary>
        private T GetFieldValue<T>(string fieldName, INativePropertySet nativePropertySet, object oDefault = null)
        {
            var nPropSet = nativePropertySet.GetValue(fieldName) as INativePropertySet;
            object outValue;
            if (nPropSet != null)
            {
                outValue = nPropSet.GetValue("VALUE");
                try
                {
                    return (T)(outValue == null || outValue == DBNull.Value ? (oDefault == null ? default(T) : (T)oDefault) : outValue);
                }
                catch
                {
                    if (oDefault is string)
                    {
                        return (T)((object)(outValue.ToString()));
                    }
                    if (outValue is string && typeof(T) != typeof(string))
                    {
                        return (T)System.ComponentModel.TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(outValue as string);
                    }
                }
            }
            return default(T);
        }
        /// <summary>
        /// Runs both lookups on the QueuedTask and passes the pane's connection as XML. An empty or
        /// whitespace reply means the version was not found, and its connection string stays empty.
        /// Any exception ends the check with a generic error dialog. Because the method is async
        /// void, callers cannot await it.
        /// </summary>
        private async void CheckIfVersionsExist(string comparisonVersion, string baseVersion)
        {
            try
            {
                await QueuedTask.Run(() =>
                {
                    string result = String.Empty;
                    AviationModule.AviationChartingService.GetCIMConnectionForVersion(XmlUtil.ToXml(_paneParent._cimDataConnection), _paneParent.ChangesTableFound, comparisonVersion, ref result);
                    var cimDataConnection = string.IsNullOrWhiteSpace(result) ? null : Util.DeserializeCIMObject<CIMDataConnection>(result);

                    if (cimDataConnection != null)
                    {
                        var dataconnection = cimDataConnection as CIMStandardDataConnection;
                        ComparisonWKSConnection = dataconnection.WorkspaceConnectionString ?? String.Empty;
                        ComparisonVersionExists = true;
                    }

                    else
                        ComparisonWKSConnection = String.Empty;


                    // The base version is looked up the same way, whatever the comparison result
                    // was.
                    string baseConnectionXml = String.Empty;
                    AviationModule.AviationChartingService.GetCIMConnectionForVersion(XmlUtil.ToXml(_paneParent._cimDataConnection), _paneParent.ChangesTableFound, baseVersion, ref baseConnectionXml);
                    var cimDataConnection2 = string.IsNullOrWhiteSpace(baseConnectionXml) ? null : Util.DeserializeCIMObject<CIMDataConnection>(baseConnectionXml);

                    if (cimDataConnection2 != null)
                    {
                        var dataconnection = cimDataConnection2 as CIMStandardDataConnection;
                        BaseWKSConnection = dataconnection.WorkspaceConnectionString ?? String.Empty;
                        BaseVersionExists = true;
                    }

                    else
                        BaseWKSConnection = String.Empty;

                });
            }
            catch (Exception exc)
            {
                MessageBox.Show("Unknown issue while checking if versions exist.", "Error");
            }
        }
        #region Accessor Methods


        /// <summary>
        /// Clears the tree first, then reads the listed fields for this session's rows. Single
        /// quotes in the session ID are doubled, and a non-empty filter is ANDed in. Example: ID
        /// a'b with filter "Status = 'New'" gives "(SessionID = 'a''b') AND (Status = 'New')". Zero
        /// rows set HasChildren to false and stop. A null result leaves HasChildren unchanged and
        /// builds nothing.
        /// </summary>
        public async Task OnLoadChildren(object children, string filter)
        {
            
            Children2.ClearEx();

            INativePropertySet ipPropertySet = null;

            var fields = new[] { "OBJECTID", "MapID", "Source", "Source_OID", "Status", "ChangeType", "ExtendedInformation" };

            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                var whereClause = "SessionID = '" + SessionIDString?.Replace("'", "''") + "'";
                if (!String.IsNullOrWhiteSpace(filter))
                    whereClause = $"({whereClause}) AND ({filter})";
                ipPropertySet = AviationModule.AviationChartingService.GetDataSetFields(XmlUtil.ToXml(CIMConnection), _paneParent.ChangesTableFound, fields.ToArray(), whereClause, null);
            });


            List<ChangeReport> reports = new List<ChangeReport>();
            if (ipPropertySet != null)
            {
                var count = ipPropertySet.Count();
                if (count > 0)
                {
                    HasChildren = true;
                    for (int y = 0; y < count; y++)
                    {
                        string key;
                        object value;
                        // Each entry's value is one row's nested property set. The hierarchy is
                        // fetched for every row and must be non-null here.
                        ipPropertySet.GetKeyValue(y, out key, out value);
                        CreateReport(value as INativePropertySet, GetHierarchies(), ref reports);
                    }
                }
                else
                {
                    HasChildren = false;
                    return;
                }
            }

            CreateNodes(reports);
        }
        #endregion
        /// <summary>
        /// Accessor method to get the ChangeReportPane that is contains this ChangeReporterSession
        /// </summary>
        /// <returns>ChangeReportPaneViewModel</returns>
        public ChangeReporterPaneViewModel GetPaneParent()
        {
            return _paneParent;
        }
        /// <summary>
        /// Lets rows with no status pass as well. Example: "Status = 'New'" becomes "Status = 'New'
        /// Or Status = &lt;Null&gt;". The result is only stored in Filter.
        /// </summary>
        public void SetFilter(string filter)
        {
            Filter = filter + " Or Status = <Null>";
        }
        #region CommentWindow
        public List<string> GetHierarchies()
        {
            return HierarchyList;
        }
        /// <summary>
        /// Clears the old list in place before the swap, so anyone still holding it, such as an
        /// earlier caller of GetHierarchies, sees it emptied. Passing the same list again keeps it
        /// intact.
        /// </summary>
        public void SetHierarchies(List<string> hierarchies)
        {
            if (HierarchyList != null && !ReferenceEquals(HierarchyList, hierarchies))
            {
                if(HierarchyList.Count() > 0)
                    HierarchyList.Clear();
            }
            HierarchyList = hierarchies;
        }
        #endregion
    }

    /// <summary>
    /// Pairs a dictionary of attribute names and values with an optional geometry. Only an explicit
    /// constructor call creates the dictionary; default(SourceInfo) and array elements leave
    /// Attributes null.
    /// </summary>
    internal struct SourceInfo
    {
        public SourceInfo()
        {
            Attributes = new Dictionary<string, string>();
            Geo = null;
        }
        private Dictionary<string, string> Attributes { get; set; }
        public Geometry Geo { get; set; }
        public void AddAttribute(string name, string value)
        {
            // Assigning through the indexer overwrites an existing name instead of throwing on a
            // duplicate.
            Attributes[name] = value;
        }
        public Dictionary<string, string> GetAttributes()
        {
            // Returns the live dictionary, so changes made by the caller, and by any copy of this
            // struct, share the same entries.
            return Attributes;
        }
    }
}
