/*
 * Represents one changed source row as a leaf node in a change-reporter session tree. It parses
 * its identity from a composite key, loads each field's base and comparison values when the node
 * is first selected, and filters those values to show either all fields or only changed ones.
 * Selecting the node calls UpdateValues; once ValuesRetrieved turns true, SelectFeature zooms,
 * selects and highlights the row in the pane's left and right map views. UpdateStatus writes a new
 * status through the charting service and can then move the node under the matching status branch.
 * Many methods read the active pane as a ChangeReporterPaneViewModel and share SourceName,
 * SourceOID, Status and the layers cached by FindMatchingLayer.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using SelectionSet = ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter.SelectionSet;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
    // ----------------------------------------------
    //   SourceItemViewModel   ------------------
    // ----------------------------------------------
    internal class CR_SourceOIDItemViewModel : CR_SessionTreeViewItemViewModel
    {
        private List<CR_SessionTreeViewItemViewModel> _FamilyTreeItems;
        /// <summary>
        /// FindMatchingLayer assigns this and RightMapMatchingLayer. FlashFeature and SelectFeature
        /// return early while either one is null.
        /// </summary>
        private Layer LeftMapMatchingLayer;
        private Layer RightMapMatchingLayer;
        /// <summary>
        /// Envelope taken from the geometry XML in GetCoreExtent. It is assigned inside a
        /// QueuedTask and left unchanged when the XML is blank.
        /// </summary>
        internal Envelope _CoreEnv;
        /// <summary>
        /// Captured once from the active pane's selected session when the node is built. It is used
        /// only to build the two version header strings, and is null when the active pane is not a
        /// ChangeReporterPaneViewModel.
        /// </summary>
        ChangeReporterSessionViewModel _ParentSession;
        private string _baseVersionString;
        /// <summary>
        /// Column header resource text followed by the parent version in parentheses. The
        /// parentheses are empty when no session was found.
        /// </summary>
        public string BaseVersionString
        {
            get { return _baseVersionString; }
        }
        private string _comparisonVersionString;
        /// <summary>
        /// Same layout as BaseVersionString, but built from the session's child version.
        /// </summary>
        public string ComparisonVersionString
        {
            get { return _comparisonVersionString; }
        }

        private int _RowOID;
        /// <summary>
        /// Key used against the change-status records: CreateQuery and UpdateStatusData filter on
        /// this value, not on SourceOID.
        /// </summary>
        public int RowOID
        {
            get { return _RowOID; }
            set { SetProperty(ref _RowOID, value, () => RowOID); }
        }
        private int _SourceOID;
        /// <summary>
        /// Object ID of the feature in its source class. Value loading, selection, zoom and flash
        /// all use this ID.
        /// </summary>
        public int SourceOID
        {
            get { return _SourceOID; }
            set { SetProperty(ref _SourceOID, value, () => SourceOID); }
        }
        private string _Status;
        /// <summary>
        /// Current status branch name. GetFamilyTreeInfo looks this exact text up inside MapID, so
        /// it must match one MapID segment.
        /// </summary>
        public string Status
        {
            get { return _Status; }
            set { SetProperty(ref _Status, value, () => Status); }
        }
        private string _sourceName;
        public string SourceName
        {
            get { return _sourceName; }
            set { SetProperty(ref _sourceName, value, () => SourceName); }
        }
        private CR_ChangeType _changeType = CR_ChangeType.None;
        /// <summary>
        /// Chooses which map view FlashFeature uses: Insert flashes the left view only, Delete the
        /// right view only, any other value both.
        /// </summary>
        public CR_ChangeType ChangeType
        {
            get { return _changeType; }
            set { SetProperty(ref _changeType, value, () => ChangeType); }
        }
        private bool _loadingValues = false;
        /// <summary>
        /// True while UpdateValues is fetching. The ValuesRetrieved handler only selects when this
        /// is false, and UpdateValues clears it before setting ValuesRetrieved.
        /// </summary>
        public bool LoadingValues
        {
            get { return _loadingValues; }
            private set { SetProperty(ref _loadingValues, value, () => LoadingValues); }
        }
        private bool _valuesRetrieved = false;
        /// <summary>
        /// Once true, later selections skip the fetch and select straight away. It stays false
        /// after a failed or skipped load, so the next selection retries.
        /// </summary>
        public bool ValuesRetrieved
        {
            get { return _valuesRetrieved; }
            set { SetProperty(ref _valuesRetrieved, value, () => ValuesRetrieved); }
        }
        private ObservableCollection<ChangeReporterFieldViewModel> _fields;
        public ObservableCollection<ChangeReporterFieldViewModel> Fields
        {
            get { return _fields; }
            set { SetProperty(ref _fields, value, () => Fields); }
        }
        private ICollectionView _fieldsCollectionView;

        /// <summary>
        /// Created from whatever Fields holds at first read and then cached. Assigning a new Fields
        /// collection later does not rebuild this view.
        /// </summary>
        public ICollectionView FieldsCollectionView
        {
            get { return _fieldsCollectionView ?? (_fieldsCollectionView = CollectionViewSource.GetDefaultView(Fields)); }
            set { SetProperty(ref _fieldsCollectionView, value, () => FieldsCollectionView); }
        }
        private bool _isFeature;
        private CR_ChangeStatus _ChangeStatus;
        public CR_ChangeStatus ChangeStatus
        {
            get { return _ChangeStatus; }
            set { SetProperty(ref _ChangeStatus, value, () => ChangeStatus); }
        }
        public bool IsFeature
        {
            get { return _isFeature; }
            set { SetProperty(ref _isFeature, value, () => IsFeature); }
        }

        /// <summary>
        /// The key is split on each '&lt;' and '&gt;' character with empty entries dropped. For
        /// example, "12&lt;&gt;34&lt;&gt;New&lt;&gt;0&lt;&gt;Runways" gives SourceOID 12, RowOID
        /// 34, Status "New" and SourceName "Runways"; the fourth entry is not read. Fewer than five
        /// entries, or a non-numeric ID, makes this constructor throw.
        /// </summary>
        public CR_SourceOIDItemViewModel(CR_SessionTreeViewItemViewModel parent, string NodeText, string mapAOI, string uniqueKey)
            : base(parent, NodeText, mapAOI)
        {
            var keys = uniqueKey.Split("<>".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            //Keys
            // SourceOID,RowOID,Status,ChangeStatus,FeatureClassname
            SourceOID = Convert.ToInt32(keys[0]);
            RowOID = Convert.ToInt32(keys[1]);
            Status = keys[2];
            SourceName = keys[4];


            Fields = new ObservableCollection<ChangeReporterFieldViewModel>();
            // Source rows are leaves: their field values appear in the data grid rather than as
            // child nodes.
            IsExpandable = false;



            // The `?.` yields a null session when another pane is active; the header strings below
            // guard against that.
            _ParentSession = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel)?.SelectedSession;
            _baseVersionString = ChangeReporterResources.BaseColumnHeader + " (" + (_ParentSession?.ParentVersion ?? string.Empty) + ")";
            _comparisonVersionString =  ChangeReporterResources.ComparisonColumnHeader + " (" + (_ParentSession?.ChildVersion ?? string.Empty) + ")";

            // Re-sorts the parent's children now that this node exists. A root node has no parent
            // and skips the sort.
            if (Parent != null)
            {
                Parent.Sort();
            }
            //Only update the values when the item is selected
            PropertyChanged += CR_SourceOIDItemViewModel_PropertyChanged;
        }

        /// <summary>
        /// UpdateValues is async void and returns at its first await, so ValuesRetrieved is
        /// normally still false when the check below runs on the first selection. When loading
        /// finishes, setting ValuesRetrieved re-enters this handler and SelectFeature runs from
        /// that branch instead. Later selections find ValuesRetrieved true, reapply the grid filter
        /// and select at once.
        /// </summary>
        private void CR_SourceOIDItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IsSelected):
                    if (IsSelected)
                    {
                        if (!ValuesRetrieved)
                        {
                            UpdateValues();
                        }

                        if (ValuesRetrieved)
                        {
                            GetDataGridFitlerSelection();
                            SelectFeature();
                        }
                    }
                    break;
                case nameof(ValuesRetrieved):
                    if (!LoadingValues && ValuesRetrieved)
                    {
                        SelectFeature();           
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// For RowOID 34 this returns "(ObjectID = 34)". UpdateStatus uses it as the first term of
        /// a combined filter.
        /// </summary>
        private string CreateQuery()
        {
            string query = String.Format("(ObjectID = {0})", RowOID);
            return query;       
        }

        /// <summary>
        /// Returns the raw string when conversion gives null but the input was a string. For
        /// example, "abc" in a Double field makes Convert throw, FixValue returns null, and "abc"
        /// is returned. Null and DBNull inputs give an empty string, and geometry gives "Shape".
        /// </summary>
        internal static string FixValueDefaultToString(esriFieldType fieldType, object val)
        {
            object valObj = FixValue(fieldType, val);
            if (valObj is null && val is string)
                return val.ToString();

            return valObj != null ? valObj.ToString() : string.Empty;
        }

       
        /// <summary>
        /// A null input returns null before the switch, so even a Geometry or Blob field yields
        /// null then. For the numeric, date and string types, DBNull and any conversion failure
        /// (for example a value above 32767 for SmallInteger) give null because the exception is
        /// swallowed. Geometry and Blob return fixed labels whatever the value, and field types not
        /// listed fall through to null.
        /// </summary>
        internal static object FixValue(esriFieldType fieldType, object val)
        {
            if (val == null)
                return null;

            object finalValue = null;
            switch (fieldType)
            {
                case esriFieldType.Date:
                    {
                        try
                        {
                            if (!object.Equals(val, System.DBNull.Value))
                            {
                                finalValue = Convert.ToDateTime(val);
                            }
                        }
                        catch { }
                    }
                    break;
                case esriFieldType.Double:
                    {
                        try
                        {
                            if (!object.Equals(val, System.DBNull.Value))
                            {
                                finalValue = Convert.ToDouble(val);
                            }
                        }
                        catch { }
                    }
                    break;
                case esriFieldType.Integer:
                case esriFieldType.OID:
                    {
                        try
                        {
                            if (!object.Equals(val, System.DBNull.Value))
                            {
                                finalValue = Convert.ToInt32(val);
                            }
                        }
                        catch { }
                    }
                    break;
                case esriFieldType.SmallInteger:
                    {
                        try
                        {
                            if (!object.Equals(val, System.DBNull.Value))
                            {
                                finalValue = Convert.ToInt16(val);
                            }
                        }
                        catch { }
                    }
                    break;
                case esriFieldType.Single:
                    {
                        try
                        {
                            if (!object.Equals(val, System.DBNull.Value))
                            {
                                finalValue = Convert.ToSingle(val);
                            }
                        }
                        catch { }
                    }
                    break;
                case esriFieldType.String:
                    {
                        try
                        {
                            if (!object.Equals(val, System.DBNull.Value))
                            {
                                finalValue = Convert.ToString(val);
                            }
                        }
                        catch { }
                    }
                    break;
                case esriFieldType.Geometry:
                    // Returned before any DBNull check, so a DBNull geometry still shows the label
                    // "Shape".
                    return "Shape";
                case esriFieldType.Blob:
                    return "Blob";
            }

            return finalValue;
        }



        /// <summary>
        /// Swaps the collection view's filter according to the pane's AllAttributes flag. The
        /// active pane must be a ChangeReporterPaneViewModel, because its member is read without a
        /// null check.
        /// </summary>
        private void GetDataGridFitlerSelection()
        {
             
            if ((FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel).AllAttributes)
            {
                ShowAllAtrributes();
            }
            else
            {
                ShowOnlyChanges();
            }
        }


        /// <summary>
        /// The flag is captured by the lambda and passed by ref to the service inside a QueuedTask.
        /// The awaited value therefore reflects what the service wrote. Any exception is swallowed,
        /// and the flag's current value (false unless already set) is returned.
        /// </summary>
        private async Task<bool> UpdateStatusData(int newStatus, string filter)
        {
            
            ChangeReporterPaneViewModel pane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            var foundWithinFilter = false;
            try
            {
                await QueuedTask.Run(() =>
                {
                    AviationModule.AviationChartingService.UpdateChangeStatus(pane.WorkspaceConnectionString, RowOID, newStatus, filter, ref foundWithinFilter);
                });
            }
            catch (Exception)
            {
            }
            return foundWithinFilter;
        }

        /// <summary>
        /// Clears Fields first, so a return from any point below leaves the grid empty, not stale.
        /// The filter is applied before loading, so rows appear already filtered as they are added.
        /// </summary>
        internal async void UpdateValues()
        {
            Fields.Clear();
            var crPVM = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel);
            
            
            GetDataGridFitlerSelection();

            bool result = false;
            ChangeReporterSessionViewModel csVM = crPVM.SelectedSession;
            string childVersion = csVM.ChildVersion;
            string parentVersion = csVM.ParentVersion;
            string whereClause = string.Format("OBJECTID = {0}", SourceOID);
            //Only Update values if the childVersion exists
            if (!crPVM.ChildVersionExists)
                return;
            try
            {

                LoadingValues = true;
                // Runs on the QueuedTask thread. The service reports success through the ref flag,
                // which is checked once the await resumes on the calling context.
                INativePropertySet attributes = await QueuedTask.Run(() =>
                {
                    return AviationModule.AviationChartingService.GetChangesForVersion(crPVM.WorkspaceConnectionString, childVersion, parentVersion, SourceName, SourceOID, ref result);
                });

                if (!result)
                {
                    MessageBox.Show("Failed to retrieved attributes", "Error", MessageBoxButton.OK);
                    LoadingValues = false;
                    return;
                }
                else
                {
                    // Each entry maps a field name to a nested property set holding FIELDTYPE,
                    // CURRENT and TARGET. CURRENT feeds the parent column and TARGET the child
                    // column.
                    var count = attributes.Count();
                    for (var j = 0; j < count; j++)
                    { 
                        string fieldName;
                        object nativePropSetVar;
                        attributes.GetKeyValue(j, out fieldName, out nativePropSetVar);

                        var nativePropSet = nativePropSetVar as INativePropertySet;
                        var fieldtype = (esriFieldType)nativePropSet.GetValue("FIELDTYPE");

                        var parrentVal = FixValueDefaultToString(fieldtype, nativePropSet.GetValue("CURRENT"));
                        var childVal = FixValueDefaultToString(fieldtype, nativePropSet.GetValue("TARGET"));

                        // Marks the row as a feature and takes its extent from the TARGET
                        // geometry, falling back to CURRENT when TARGET is blank. Each call to
                        // GetCoreExtent goes through QueuedTask because it builds core geometry.
                        if (fieldtype == esriFieldType.Geometry)
                        {
                            IsFeature = true;

                            string parGeomXML = (string)nativePropSet.GetValue("CURRENT");
                            string childGeomXML = (string)nativePropSet.GetValue("TARGET");
                            if (!String.IsNullOrWhiteSpace(childGeomXML))
                            {
                                await QueuedTask.Run(() =>
                                {
                                    GetCoreExtent(childGeomXML);
                                });
                            }
                            else if (!String.IsNullOrWhiteSpace(parGeomXML))
                            {
                                await QueuedTask.Run(() =>
                                {
                                    GetCoreExtent(parGeomXML);
                                });
                            }
                        }


                        var newFieldViewModel = new ChangeReporterFieldViewModel(fieldName, parrentVal, childVal);
                        // A field name that appears again keeps its first values; later duplicates
                        // are dropped.
                        if (!Fields.Where(x => x.AttributeName == fieldName).Any())
                        {
                            Fields.Add(newFieldViewModel);
                        }
                    }

                    // LoadingValues must be cleared before ValuesRetrieved is set, or the
                    // ValuesRetrieved handler would skip SelectFeature.
                    LoadingValues = false;
                    ValuesRetrieved = true;
                }

            }
            catch (Exception)
            {
                // Also catches errors from geometry parsing and casts above. ValuesRetrieved stays
                // false, so the load is retried on reselection.
                MessageBox.Show("Issue Getting Properties for Source", "error", MessageBoxButton.OK);
                LoadingValues = false;
            }
        }




        /// <summary>
        /// With a pane filter, the service gets "(ObjectID = 34) AND (userFilter)". With a blank
        /// filter it gets an empty string. The tree changes only when the hierarchy groups by
        /// status and the service reports the row inside the filter. Otherwise only the stored
        /// status changes.
        /// </summary>
        internal async void UpdateStatus(string newStatus, int newStatusInt)
        { 
            var pane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            var filter = string.Empty;
            if (!string.IsNullOrWhiteSpace(pane.Filter))
            {
                filter = CreateQuery();
                filter += " AND (" + pane.Filter + ")";
            }

            var foundWithinFilter = await UpdateStatusData(newStatusInt, filter);

            //If the Tree is shown based on status, then move node to correct hierarchy area
            if (pane.SelectedHierarchy.Contains("Status"))
            {
                //If node was found within the filter then update the UI
                if (foundWithinFilter)
                {
                    // The path is read before Status is reassigned, because GetFamilyTreeInfo
                    // finds the old status inside MapID.
                    var treeNodeNames = GetFamilyTreeInfo();
                    var statusParent = GetParent(this.Status)?.Parent;
                    CR_SessionTreeViewItemViewModel status = null;
                    // Without a status ancestor, the target branch is looked up by
                    // case-insensitive name among the session's top-level Children2 items. It is
                    // created there when missing.
                    if (statusParent is null)
                    {
                        var session = pane.SelectedSession;
                        status = session?.Children2.FirstOrDefault(x => x.ItemName.ToLower().Equals(newStatus.ToLower()));
                        if (status is null)
                        {
                            status = new CR_SessionTreeViewItemViewModel(null, newStatus, "");
                            session.Children2.AddEx(status, true);
                        }
                    }
                    else
                    {
                        // Otherwise the branch is looked up among the status ancestor's children
                        // and added to it when missing.
                        status = statusParent.Children.FirstOrDefault(o => o.ItemName.ToLower().Equals(newStatus.ToLower()));
                        if (status is null)
                        {
                            status = new CR_SessionTreeViewItemViewModel(statusParent, newStatus, "");
                            statusParent.AddChild(status);
                        }
                    }

                    // Rebuilds the old intermediate path under the new status branch. UpdateID
                    // gets the old and new status before Status changes, and then the node moves
                    // under the last rebuilt node.
                    var newNode = CreateMissingTreeNodes(status, treeNodeNames);
                    UpdateID(Status, newStatus);
                    Status = newStatus;
                    ChangeParent(newNode);
                }

            }
        }

        /// <summary>
        /// Matching lowers both names, so "RUNWAYS" finds "Runways". It returns null when there are
        /// no children or no match.
        /// </summary>
        private CR_SessionTreeViewItemViewModel GetChild(CR_SessionTreeViewItemViewModel parent, string childName)
        {
            if (parent.Children.Count() <= 0)
                return null;
            return parent.Children?.Where<CR_SessionTreeViewItemViewModel>(x => x.ItemName.ToLower().Equals(childName.ToLower())).FirstOrDefault<CR_SessionTreeViewItemViewModel>();
        }

        /// <summary>
        /// This method will If Child is missing then add create it 
        /// </summary>
        private CR_SessionTreeViewItemViewModel CreateIfMissingChild(CR_SessionTreeViewItemViewModel parent, string childName)
        {
            // A case-insensitive match returns the existing child, so repeated calls with the same
            // name never add a second node.
            var child = GetChild(parent, childName);
            if (child is null)
            {
                child = new CR_SessionTreeViewItemViewModel(parent, childName, "new");
                parent.Children.AddEx(child, true);
            }
            return child;
        }

        /// <summary>
        /// Uses the same lowercase comparison as GetChild, so both methods agree on whether a name
        /// is present.
        /// </summary>
        private bool CheckIfChildExists(CR_SessionTreeViewItemViewModel parent, string nodeName)
        {
            var exists = parent.Children.Any(o => o.ItemName.ToLower().Equals(nodeName.ToLower()));
            return exists;
        }

        /// <summary>
        /// This method will create a hierarchy of nodes if they did not exist in UI
        /// </summary>
        /// <param name="startingNode">starting from secondary level node</param>
        /// <param name="nodeNames">node names from top down structure</param>
        private CR_SessionTreeViewItemViewModel CreateMissingTreeNodes(CR_SessionTreeViewItemViewModel startingNode, List<string> nodeNames)
        {

            // For a "Modified" start node and names ["Airport", "Runways"], this gets or creates
            // Airport under Modified, then Runways under Airport, and returns Runways. An empty
            // list returns the start node unchanged.
            var node = startingNode;
            if (nodeNames.Count() <= 0)
                return node;

            for (int i = 0; i < nodeNames.Count(); i++)
            {
                //Create or Get child, make this node the next to check, all subsequent nodes will need to be checked and created if missing
                node = CreateIfMissingChild(node, nodeNames[i]);
            }
            return node;
        }


        /// <summary>
        /// Must run on the QueuedTask thread, as both callers in UpdateValues do. A blank string
        /// leaves _CoreEnv unchanged, and deserialization errors propagate to the caller's catch.
        /// </summary>
        private void GetCoreExtent(string extentXML)
        {
            if (!String.IsNullOrWhiteSpace(extentXML))
            {
                ArcGIS.Core.Internal.CIM.Geometry env = XmlUtil.DeserializeXML<ArcGIS.Core.Internal.CIM.EnvelopeN>(extentXML, false);
                _CoreEnv = env.ToCoreGeometry<Envelope>();
            }
        }


        /// <summary>
        /// Both branches end the same way: find or create the child named newLocationName, rebuild
        /// currentTree beneath it, then reparent this node onto the deepest node.
        /// </summary>
        private void MoveNode(CR_SessionTreeViewItemViewModel node, List<string> currentTree, string newLocationName)
        {
            if (CheckIfChildExists(node, newLocationName))
            {
                var moveToNode = node.Children.Where(x => x.ItemName.ToLower().Equals(newLocationName.ToLower())).First();
                var newNode = CreateMissingTreeNodes(moveToNode, currentTree);
                ChangeParent(newNode);
            }
            else
            {
                CreateIfMissingChild(node, newLocationName);
                var moveToNode = GetChild(node, newLocationName);
                var newNode = CreateMissingTreeNodes(moveToNode, currentTree);
                ChangeParent(newNode);
            }



        }


        /// <summary>
        /// MapID is split on each '|' character. Everything up to and including the current status
        /// is then dropped, and the final segment is removed. For "S||New||Airport||Runways||12"
        /// this gives [S, New, Airport, Runways, 12], drops the first two and returns [Airport,
        /// Runways]. If Status is absent, nothing is dropped from the front. If nothing follows the
        /// status, Last throws.
        /// </summary>
        public List<string> GetFamilyTreeInfo()
        {


            var _FamilyTreeItems = new List<string>();
            var items = MapID.Split("||".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var index = items.IndexOf(Status);
            items.RemoveRange(0, index + 1);
            var last = items.Last();
            items.Remove(last);
            return items;
        }



        /// <summary>
        /// This method will find a matching map layer with the source name within both Browse and Review Map Views
        /// </summary>
        private async Task FindMatchingLayer()
        {
            // The method contains no await, so it completes synchronously despite being async.
            var pane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;

            var sourceName = SourceName.ToLower();
            var index = -1;
            // One index taken from the lowercased source name is used in both maps' flattened
            // layer lists, so both maps must list layers in the same order. A missing key returns
            // without touching layers cached by an earlier call.
            if (!pane.MapControls.LayerIndexesDict.TryGetValue(sourceName, out index))
                return;

            //Try Find Layer Within Left Hand Map
            var leftHandMap = pane.MapControls.LeftMapView.Map;
            if (leftHandMap != null)
            {
                var layers = leftHandMap.GetLayersAsFlattenedList();
                // An index beyond a map's layer count leaves that side's cached layer as it was.
                if (index != -1 && index < layers.Count())
                {
                    LeftMapMatchingLayer = layers[index];
                }
            }


            //Try Find Layer Within Right Hand Map
            var rightHandMap = pane.MapControls.RightMapView.Map;
            if (rightHandMap != null)
            {
                var layers = rightHandMap.GetLayersAsFlattenedList();
                if (index != -1 && index < layers.Count())
                {
                    RightMapMatchingLayer = layers[index];
                }
            }
        }



        #region "Commands"
        private ICommand _selectFeatureInActiveMapCommand;
        public ICommand SelectFeatureInActiveMapCommand
        {
            get
            {
                // Created on first read and reused. The command can always execute.
                return _selectFeatureInActiveMapCommand ?? (_selectFeatureInActiveMapCommand = new RelayCommand(() => SelectFeatureInActiveMap(), () => true));
            }
        }

        /// <summary>
        /// Selects the row in the application's active map, not in the pane's two views. Member
        /// names are compared on the text after the last '.', case-insensitively, so
        /// "db.owner.Runways" matches SourceName "runways". Every matching member gets SourceOID
        /// added to the set.
        /// </summary>
        private async void SelectFeatureInActiveMap()
        {
            var pane = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel);
            var set = new SelectionSet(MapView.Active.Map);
            var dataSource = pane._DataSource;
            foreach (var item in dataSource.GetMapMembers())
            {
                //Looking for class name, so need to get the end of string after '.' has been split from the member name
                var compareSourceName = item.Name.Split(".".ToCharArray()).Last();
                if (string.Equals(compareSourceName, SourceName, StringComparison.InvariantCultureIgnoreCase))
                {
                    set.Add(item, SourceOID);
                }
            }

            await set.Set();
        }

        private ICommand _zoomIntoFeatureActiveMapCommand;
        public ICommand ZoomIntoFeatureActiveMapCommand
        {
            get
            {
                return _zoomIntoFeatureActiveMapCommand ?? (_zoomIntoFeatureActiveMapCommand = new RelayCommand(() => ZoomIntoFeatureActiveMap(), () => true));
            }
        }
        /// <summary>
        /// Uses the pane's MapLayers and the module's active map view rather than the pane's own
        /// map views.
        /// </summary>
        private void ZoomIntoFeatureActiveMap()
        {
            HashSet<Layer> mapLayers = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel).MapLayers;
            var map = AviationModule.ActiveMapView;

            LayerToZoomTo(mapLayers, map, new int[] { SourceOID });
        }
        /// <summary>
        /// Searches depth-first through group layers. When a group contains the source layer at any
        /// depth, the search stops after recursing into it. Otherwise it moves on to the next
        /// layer. The first non-group layer whose name suffix matches SourceName gets the zoom, and
        /// a null map view returns without zooming. HashSet order is not guaranteed, so the first
        /// match among several is not fixed.
        /// </summary>
        void LayerToZoomTo(HashSet<Layer> mapLayers, MapViewInternal map, int[] oids)
        {
            foreach (var layer in mapLayers)
            {
                if (layer is GroupLayer)
                {
                    var groupLayers = GroupLayerLayers(layer as GroupLayer);
                    LayerToZoomTo(groupLayers, map, oids);
                    if (ContainsSourceLayer(groupLayers))
                        return;
                    continue;
                }
                else
                {
                    //Looking for class name, so need to get the end of string after '.' has been split from details text
                    var compareSourceName = layer.Name.Split(".".ToCharArray()).Last();
                    if (SourceName.Equals(compareSourceName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (map == null)
                            return;
                        map.ZoomToFeature(layer, oids);

                        //layer found so we can return from function
                        return;
                    }
                }
            }
        }



        /// <summary>
        /// Descends through nested group layers, using the same suffix-after-last-'.' comparison as
        /// LayerToZoomTo.
        /// </summary>
        private bool ContainsSourceLayer(HashSet<Layer> layers)
        {
            foreach (var l in layers)
            {
                if (l is GroupLayer
                    ? ContainsSourceLayer(GroupLayerLayers(l as GroupLayer))
                    : SourceName.Equals(l.Name.Split(".".ToCharArray()).Last(), StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects only the group's direct children; nested groups are handled when callers
        /// recurse.
        /// </summary>
        private HashSet<Layer> GroupLayerLayers(GroupLayer group)
        {
            HashSet<Layer> val = new HashSet<Layer>();
            //Add the top most layer
            var layers = group.Layers;
            foreach (var l in layers)
            {
                val.Add(l as Layer);
            }
            return val;
        }

        private ICommand _flashFeatureCommand;
        public ICommand FlashFeatureCommand
        {
            get
            {
                return _flashFeatureCommand ?? (_flashFeatureCommand = new RelayCommand(() => FlashFeature(), () => true));
            }
        }

        private async void FlashFeature()
        {
            var crPVM = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel);

            await FindMatchingLayer();

            // Both layers must be found even when ChangeType means only one view will flash.
            if (LeftMapMatchingLayer is null || RightMapMatchingLayer is null)
                return;


            var leftView = crPVM.MapControls.LeftMapView;
            var rightView = crPVM.MapControls.RightMapView;
            var leftLyrId = ((IInternalMapMember)LeftMapMatchingLayer).ID;
            var rightLyrId = ((IInternalMapMember)RightMapMatchingLayer).ID;
            switch (ChangeType)
            {
                case CR_ChangeType.Insert:
                    leftView.FlashFeature(leftLyrId, SourceOID);
                    break;
                case CR_ChangeType.Delete:
                    rightView.FlashFeature(rightLyrId, SourceOID);
                    break;
                default:
                    leftView.FlashFeature(leftLyrId, SourceOID);
                    rightView.FlashFeature(rightLyrId, SourceOID);
                    break;
            }

        }



        private ICommand _zoomIntoFeatureCommand;
        public ICommand ZoomIntoFeatureCommand
        {
            get
            {
                return _zoomIntoFeatureCommand ?? (_zoomIntoFeatureCommand = new RelayCommand(() => ZoomIntoFeature(), () => true));
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread. A null map leaves the layer null, and that
        /// null is still passed to ZoomToFeature. The index is taken as valid for both flattened
        /// lists.
        /// </summary>
        private void ZoomIntoFeature()
        {
            ChangeReporterPaneViewModel crPVM = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel);

            var index = -1;
            if (!crPVM.MapControls.LayerIndexesDict.TryGetValue(SourceName.ToLower(), out index))
                return;
            // A missing source name returns above, without zooming.
            if (index < 0)
                return;

            // Each view is given the layer at the same index in its own map.
            var layer = crPVM.MapControls.LeftMapView.Map?.GetLayersAsFlattenedList()[index];
            var rightLayer = crPVM.MapControls.RightMapView.Map?.GetLayersAsFlattenedList()[index];
            crPVM.MapControls.LeftMapView.ZoomToFeature(layer, new int[] { SourceOID });
            crPVM.MapControls.RightMapView.ZoomToFeature(rightLayer, new int[] { SourceOID });


        }


        private ICommand _selectFeatureCommand;
        public ICommand SelectFeatureCommand
        {
            get
            {
                return _selectFeatureCommand ?? (_selectFeatureCommand = new RelayCommand(() => SelectFeature(), () => true));
            }
        }

        /// <summary>
        /// Zooms both views first, then resolves the cached layers. It returns before any selection
        /// when either side has no matching layer.
        /// </summary>
        private async void SelectFeature()
        {
            ZoomIntoFeature();
            //Select Features within the MapViews and also the Map in the Pane.
            ChangeReporterPaneViewModel crPVM = (FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel);
            var leftMap = crPVM.MapControls.LeftMapView.Map;
            var rightMap = crPVM.MapControls.RightMapView.Map;

            await FindMatchingLayer();

            if (LeftMapMatchingLayer is null || RightMapMatchingLayer is null)
                return;

            // create a selection set objects to select in the active view
            var leftSel = new SelectionSet(leftMap);
            var rightSet = new SelectionSet(rightMap);

            var left = LeftMapMatchingLayer;
            var right = RightMapMatchingLayer;
            leftSel.Add(left, SourceOID);
            rightSet.Add(right, SourceOID);

            // Only the left map gets this direct selection; the New method replaces that map's
            // existing selection before both selection sets are applied.
            var dictionary = new Dictionary<MapMember, List<long>>();
            dictionary[left] = new List<long>() { SourceOID };

            await QueuedTask.Run(() =>
            {
                return leftMap.SetSelection(dictionary, SelectionCombinationMethod.New);
            });
            await leftSel.Set();
            await rightSet.Set();
        }

        /// <summary>
        /// This method will show all attributes, it filters all attributes for the datatable
        /// </summary>
        internal void ShowAllAtrributes()
        {
            FieldsCollectionView.Filter = ShowAllFieldsFilterHandler;

        }

        private bool ShowAllFieldsFilterHandler(object obj)
        {
            return true;
        }

        /// <summary>
        /// This method will filter and show only changes that have occured
        /// </summary>
        internal void ShowOnlyChanges()
        {
            FieldsCollectionView.Filter = ShowOnlyChangesFilterHandler;

        }

        private bool ShowOnlyChangesFilterHandler(object obj)
        {

            var item = obj as ChangeReporterFieldViewModel;
            return !item.Equivalent;
        }

        private ICommand _rightClickCommand;
        public ICommand RightClickCommand
        {
            get
            {
                return _rightClickCommand ?? (_rightClickCommand = new RelayCommand(() => GenerateContextMenu(), () => true));
            }
        }

        /// <summary>
        /// Passes the current status so the pane can adjust its status menu items. Nothing happens
        /// when the active pane is a different type.
        /// </summary>
        private void GenerateContextMenu()
        {
            var pane = FrameworkApplication.Panes.ActivePane as ChangeReporterPaneViewModel;
            if (pane != null)
            {
                pane.FilterStatusMenutItems(Status);
            }
        }



        /// <summary>
        /// Subclass used specifically for ChangeReporterDataGrid
        /// </summary>
        internal sealed class ChangeReporterFieldViewModel : ViewModelBase
        {
            private string _attributeName;
            public string AttributeName
            {
                get { return _attributeName; }
                set { SetProperty(ref _attributeName, value, () => AttributeName); }
            }
            private string _childVersionAttributeValue;
            public string ChildVersionAttributeValue
            {
                get { return _childVersionAttributeValue; }
                set { SetProperty(ref _childVersionAttributeValue, value, () => ChildVersionAttributeValue); }
            }
            private string _parentVersionAttributeValue;
            public string ParentVersionAttributeValue
            {
                get { return _parentVersionAttributeValue; }
                set { SetProperty(ref _parentVersionAttributeValue, value, () => ParentVersionAttributeValue); }
            }

            private bool _equivalent;
            public bool Equivalent
            {
                get { return _equivalent; }
                set { SetProperty(ref _equivalent, value, () => Equivalent); }
            }
            /// <summary>
            /// Backing fields are set directly, so no change events fire before the handler is
            /// attached. Equivalent is computed once here, and its own change event falls to the
            /// handler's default branch.
            /// </summary>
            public ChangeReporterFieldViewModel(string attributeName, string parentAttributeValue, string childAttributeValue)
            {
                _attributeName = attributeName;
                _parentVersionAttributeValue = parentAttributeValue;
                _childVersionAttributeValue = childAttributeValue;
                PropertyChanged += ChangeReporterFieldViewModel_PropertyChanged;
                Equivalent = CheckIfEquivalent();
            }

            /// <summary>
            /// Case-insensitive invariant comparison: "ABC" and "abc" count as unchanged. Two nulls
            /// are equal, but null and an empty string are not.
            /// </summary>
            private bool CheckIfEquivalent()
            {
                return string.Equals(ChildVersionAttributeValue, ParentVersionAttributeValue, StringComparison.InvariantCultureIgnoreCase);
            }

            /// <summary>
            /// Only the two value properties trigger a recompute, so setting Equivalent here cannot
            /// loop back into this handler.
            /// </summary>
            private void ChangeReporterFieldViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case nameof(ChildVersionAttributeValue):
                        Equivalent = CheckIfEquivalent();
                        break;
                    case nameof(ParentVersionAttributeValue):
                        Equivalent = CheckIfEquivalent();
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
