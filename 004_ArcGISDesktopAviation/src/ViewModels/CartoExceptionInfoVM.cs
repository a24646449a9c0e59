/*
 * Shows per-class counts of carto exceptions for one map ID in a dockable pane and keeps that
 * count tree current as edits are reported. A full load runs whenever SelectedMapID really
 * changes, whether from InitializeAsync, a change to the map's map-ID custom property, or
 * SetMapID. The load queries each data source member's exceptions table on the worker thread,
 * collects grouped counts into _listexceptionInfos, then rebuilds Children on the UI dispatcher as
 * one node per reference class with one child per include/exclude value. Assigning a new change
 * list through SetCartoExceptionListResult adjusts those nodes in place and builds summary
 * messages. If any count would drop below zero, the pane falls back to a full reload.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Aviation;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    /// <summary>
    /// The public Set methods are the entry points for a pushed map ID, change tuples and error
    /// text. The bound properties HasAdded, HasError, MessageAdded and MessageError carry the
    /// resulting banners.
    /// </summary>
    internal class CartoExceptionInfoVM : DockPane, IDisposable, IInternalAviationExceptionInfoPane
    {
        /// <summary>
        /// Top level of the tree: one node per reference class, each holding inclusion and
        /// exclusion count nodes.
        /// </summary>
        private ThreadSafeObservableCollection<ExceptionInfoTreeViewItemViewModel> _children;
        private string _selectedDBLocation = "";
        private string _selectedAOI;
        private string _selectedMapID;
        private Map map;
        /// <summary>
        /// Tuple layout: Item1 is the reference class name, Item2 the type (2 clears, 1 includes, 0
        /// excludes), Item3 cleared inclusions, Item4 cleared exclusions, Item5 added, Item6
        /// modified, Item7 deleted, and Rest.Item1 error text.
        /// </summary>
        private List<Tuple<string, int, short, short, int, int, int, Tuple<string>>> _cartoExceptionListResult;

        #region Constructors

        /// <summary>
        /// Needs AviationModule.ActiveMapView to be set at construction. The dictionary must exist
        /// before any load, because a load begins by clearing it.
        /// </summary>
        public CartoExceptionInfoVM()
        {
            _children = new ThreadSafeObservableCollection<ExceptionInfoTreeViewItemViewModel>();
            _listexceptionInfos = new Dictionary<Tuple<string, int>, int>();
            // Only the map active at construction is subscribed; the handler reads whichever map
            // raised the event.
            map = AviationModule.ActiveMapView.Map;
            map.PropertyChanged += Map_PropertyChanged;
        }

        /// <summary>
        /// Every map property change re-reads the custom properties on the worker thread. Because
        /// SetProperty returns false for an equal value, only a real change of the map ID starts a
        /// reload.
        /// </summary>
        private async void Map_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        { // where we will do the additional work

            // get the modified property
            var pName = e.PropertyName;
            Map map = sender as Map;
            await QueuedTask.Run(() =>
            {
                // query the updated custom properties
                var props = map.GetDefinition().CustomProperties;
                if (props != null)
                {
                    // Matches the key regardless of case by lower-casing both sides. A missing
                    // key, or a value that is not a string, sets SelectedMapID to null, and that
                    // yields an empty tree.
                    var cp = props.FirstOrDefault(i => i.Key.ToLower() == "esri_aviation_mapID".ToLower());
                    SelectedMapID = cp?.Value as string;
                }
            });
        }
        ~CartoExceptionInfoVM()
        {
        }

        #endregion Constructors

        #region Overridden Methods

        public void Dispose()
        {
        }

        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // Seeds the pane from the module's current map ID; failures are only traced,
                // leaving the tree empty.
                SelectedMapID = AviationModule.This.MapID;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--- CustomFullExtentViewModel : InitializeAsync begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- CustomFullExtentViewModel  : InitializeAsync end ---");
            }
        }

        #endregion Overridden Methods

        #region Properties

        public ThreadSafeObservableCollection<ExceptionInfoTreeViewItemViewModel> Children
        { get => _children; }

        private bool _hasError = false;

        public bool HasError
        {
            get => _hasError;
            set => SetProperty(ref _hasError, value);
        }

        private bool _hasAdded = false;

        public bool HasAdded
        {
            get => _hasAdded;
            set => SetProperty(ref _hasAdded, value);
        }

        private string _messageError = string.Empty;

        public string MessageError
        {
            get => _messageError;
            set => SetProperty(ref _messageError, value);
        }

        private string _messageAdded = string.Empty;

        public string MessageAdded
        {
            get => _messageAdded;
            set => SetProperty(ref _messageAdded, value);
        }

        /// <summary>
        /// Assigning a different list instance runs the incremental update. Assigning the same
        /// instance again does nothing, because List equality is by reference.
        /// </summary>
        public List<Tuple<string, int, short, short, int, int, int, Tuple<string>>> CartoExceptionListResult
        {
            get => _cartoExceptionListResult;
            set
            {
                if (SetProperty(ref _cartoExceptionListResult, value, () => CartoExceptionListResult))
                {
                    UpdateCartoExceptionInformation();
                }
            }
        }

        public string SelectedMapID
        {
            get => _selectedMapID;
            set
            {
                if (SetProperty(ref _selectedMapID, value, () => SelectedMapID))
                {
                    // Clears both banners before the reload so they do not outlive the previous
                    // map ID. The message text itself is kept.
                    HasError = HasAdded = false;
                    LoadCartoExceptionInformation();
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Clears the collected counts, queries on the worker thread, then rebuilds Children on the
        /// UI thread after the await. With an empty map ID the query is skipped and the tree is
        /// rebuilt empty.
        /// </summary>
        private async void LoadCartoExceptionInformation()
        {
            _listexceptionInfos.Clear();
            if ((!string.IsNullOrEmpty(_selectedMapID)))
            {
                await QueuedTask.Run(() =>

                {
                    this._selectedDBLocation = AviationModule.This.MapIDWorkspaceLocation;
                    // With no aviation data source member, the query ends and the tree is rebuilt
                    // from whatever was collected, here nothing.
                    var dsmember = AviationModule.This.GetAviationDataSourceMember(_selectedDBLocation);
                    if (dsmember == null)
                    {
                        return;
                    }
                    var layers = dsmember.GetMapMembers();
                    foreach (var layer in layers)
                    {
                        // Only standalone tables and feature layers supply a table; other map
                        // members are skipped.
                        var qdef = (layer as ArcGIS.Desktop.Mapping.StandaloneTable)?.GetTable() ?? (layer as FeatureLayer)?.GetTable();
                        if (qdef == null)
                        {
                            continue;
                        }

                        // The datastore is disposed after each member is processed.
                        using (var consdstore = qdef.GetDatastore())
                        {
                            Geodatabase geodatabase = consdstore as Geodatabase;
                            if (geodatabase == null)
                            {
                                return;
                            }
                            var gsqssyntax = geodatabase.GetSQLSyntax();
                            var tableName = qdef.GetName();
                            Table oTable = null;
                            TableDefinition tableDefinition = null;
                            // The member's table name is split so the exceptions table is
                            // qualified in the same database and schema. The name with the AIS_
                            // prefix is passed as the primary choice and the plain name as the
                            // backup.
                            var (dbSchema, dbName, _) = gsqssyntax.ParseTableName(tableName);
                            var primarytableName = gsqssyntax.QualifyTableName(dbSchema, dbName, "AIS_CartoExceptions");
                            var backuptableName = gsqssyntax.QualifyTableName(dbSchema, dbName, "CartoExceptions");
                            var foundTableName = Utils.BackupFindTable(consdstore as ArcGIS.Core.Data.Geodatabase, primarytableName, backuptableName);
                            // Open failures are swallowed here; a missing definition is caught by
                            // the null check below.
                            try
                            {
                                oTable = geodatabase.OpenDataset<Table>(foundTableName);
                                tableDefinition = geodatabase.GetDefinition<TableDefinition>(foundTableName);
                            }
                            catch { }
                            if (tableDefinition == null)
                            {
                                oTable?.Dispose();
                                return;
                            }
                            // The reference field must be named exactly REFERENCECLASS_TXT,
                            // ignoring case. The type field is the first field whose name contains
                            // "type" in any case, so field order decides which field wins.
                            var referenceFieldName = tableDefinition.GetFields().FirstOrDefault(x => x.Name.ToUpper().Equals("REFERENCECLASS_TXT"));
                            var typeFieldName = tableDefinition.GetFields().FirstOrDefault(x => x.Name.ToLower().Contains("type"));
                            if (referenceFieldName == null || typeFieldName == null)
                            {
                                oTable?.Dispose();
                                return;
                            }
                            // Counts rows per (reference class, type) pair and orders the groups
                            // by reference class.
                            var statisticDescriptions = new StatisticsDescription(typeFieldName, new List<StatisticsFunction>() { StatisticsFunction.Count });
                            var tableDescription = new TableStatisticsDescription(new List<StatisticsDescription>() { statisticDescriptions });
                            tableDescription.GroupBy = new List<Field>() { referenceFieldName, typeFieldName };
                            tableDescription.OrderBy = new List<SortDescription>() { new SortDescription(referenceFieldName) };
                            // Single quotes are doubled to keep the map ID a valid SQL literal,
                            // for example A'B becomes 'A''B'.
                            var mapIDWhereClause = $"MapID_Txt = '{this._selectedMapID.Replace("'", "''")}'";
                            tableDescription.QueryFilter = new ArcGIS.Core.Data.QueryFilter() { WhereClause = mapIDWhereClause };

                            var results = oTable.CalculateStatistics(tableDescription);
                            foreach (var result in results)
                            {
                                // GroupBy lists reference class first and type last, so First and
                                // Last pick those two values.
                                var featureclassname = result.GroupBy.First().Value.ToString();
                                // The type value must parse as a short; it is then stored as the
                                // int half of the key.
                                var isIncluded = short.Parse(result.GroupBy.Last().Value.ToString());
                                var exceptionInfo = new Tuple<string, int>(featureclassname, isIncluded);
                                // When several members resolve to the same exceptions table, the
                                // first count seen for each class and type pair is kept.
                                if (!_listexceptionInfos.Keys.Contains(exceptionInfo))
                                {
                                    var count = (int)result.StatisticsResults[0].Count;
                                    _listexceptionInfos[exceptionInfo] = count;
                                }
                            }
                            oTable.Dispose();
                        }
                    }
                });
            }

            // Tuple sorting orders by class name, then by type. This keeps one class's entries
            // adjacent, which the grouping loop below needs, for example (Airport,0), (Airport,1),
            // (Runway,1).
            var sortedlist = _listexceptionInfos.Keys.ToList();
            sortedlist.Sort();
            // Children is bound to the UI, so it is rebuilt on the dispatcher; Invoke blocks until
            // the rebuild finishes.
            Application.Current.Dispatcher.Invoke(() =>
                    {
                        Children.ClearEx();
                        // Holds the node of the class being grouped. It is pushed to Children when
                        // the class name changes.
                        ExceptionInfoTreeViewItemViewModel fcvm = null;
                        foreach (var exceptioninfo in sortedlist)
                        {
                            var fcname = exceptioninfo.Item1;
                            if (fcvm == null)
                            { //if this is the first featureclass
                                fcvm = new ExceptionInfoTreeViewItemViewModel(null, fcname) { IsExpanded = true };
                            }
                            else if (fcvm.FeatureClassName != fcname)
                            { //if this is not the current featureclass then change the name and add the prev vm back to the Children collection
                                _children.Add(fcvm);
                                fcvm = new ExceptionInfoTreeViewItemViewModel(null, fcname) { IsExpanded = true };
                            }
                            // Item2 becomes the node's include/exclude value, which the
                            // incremental update later matches as 1 or 0.
                            var efivm = new ExceptionFeaturesInfoTreeViewItemViewModel(fcvm, fcname, _listexceptionInfos[exceptioninfo], exceptioninfo.Item2);
                            fcvm.Children.AddEx(efivm);
                        }
                        // Flushes the last class, which the loop never pushes itself.
                        if (fcvm != null)
                        {
                            _children.Add(fcvm); //add the last vm to the Children
                        }
                    });
        }

        /// <summary>
        /// Set when a subtraction drives a count below zero; consumed once all tuples of an update
        /// are applied.
        /// </summary>
        private bool _requiresReload = false;

        /// <summary>
        /// Does nothing without a map ID or with an empty list. Error text is gathered for every
        /// tuple, but counts change only when at least one of Item3 through Item7 is positive.
        /// </summary>
        private void UpdateCartoExceptionInformation()
        {
            if ((!string.IsNullOrEmpty(_selectedMapID)) && _cartoExceptionListResult.Count > 0)
            {
                List<string> messagelist = new List<string>();
                List<string> errorMessagelist = new List<string>();
                for (int i = 0; i < _cartoExceptionListResult.Count; i++)
                {
                    var cartoExceptionstuple = _cartoExceptionListResult[i];
                    if (!string.IsNullOrEmpty(cartoExceptionstuple.Rest.Item1))
                    {
                        errorMessagelist.Add(cartoExceptionstuple.Item1 + " : " + cartoExceptionstuple.Rest.Item1);
                    }
                    if (cartoExceptionstuple.Item3 + cartoExceptionstuple.Item4 + cartoExceptionstuple.Item5 + cartoExceptionstuple.Item6 + cartoExceptionstuple.Item7 > 0)
                    {
                        //cartoExceptionstuple:
                        //Item1 = Reference Class Name, Item2 = Feature Type, Item3 = Cleared Inclusions, Item4 = Cleared Exclusions, Item5 = Added Features, Item6 = Modified Features,
                        //and Item7 = Deleted Features.
                        var fcvm = Children.FirstOrDefault(x => x.FeatureClassName == cartoExceptionstuple.Item1);
                        if (fcvm == null)
                        {
                            // A clear for a class that has no node has nothing to subtract, so no
                            // node is created for it.
                            if (cartoExceptionstuple.Item2 == 2)
                                continue;

                            fcvm = new ExceptionInfoTreeViewItemViewModel(null, cartoExceptionstuple.Item1) { IsExpanded = true };
                            Children.AddEx(fcvm);
                        }
                        // Existing child nodes are found by their include/exclude value: 1 for
                        // inclusions, 0 for exclusions.
                        var featureInclusionItemVM = fcvm.Children.FirstOrDefault(x => (x as ExceptionFeaturesInfoTreeViewItemViewModel).IncludeExclude == 1) as ExceptionFeaturesInfoTreeViewItemViewModel;
                        var featureExclusionItemVM = fcvm.Children.FirstOrDefault(x => (x as ExceptionFeaturesInfoTreeViewItemViewModel).IncludeExclude == 0) as ExceptionFeaturesInfoTreeViewItemViewModel;
                        switch (cartoExceptionstuple.Item2)
                        {
                            case 2:
                                if (UpdateClearStatistics(cartoExceptionstuple.Item3, fcvm, featureInclusionItemVM))
                                {
                                    messagelist.Add($"{cartoExceptionstuple.Item1} {AviationRes.CartoExceptions_FeatureClass} {AviationRes.CartoExceptions_Cleared} {cartoExceptionstuple.Item3} {AviationRes.CartoExceptions_Inclusions}");
                                }
                                if (UpdateClearStatistics(cartoExceptionstuple.Item4, fcvm, featureExclusionItemVM))
                                {
                                    messagelist.Add($"{cartoExceptionstuple.Item1} {AviationRes.CartoExceptions_FeatureClass} {AviationRes.CartoExceptions_Cleared} {cartoExceptionstuple.Item4} {AviationRes.CartoExceptions_Exclusions}");
                                }
                                break;

                            case 1:
                                // Included features: added and modified raise the inclusion node,
                                // while modified and deleted lower the exclusion node. With
                                // Item5=2, Item6=1 and Item7=0, inclusions rise by 3 and
                                // exclusions fall by 1.
                                UpdateInclusionExclusionStatistic(messagelist, AviationRes.CartoExceptions_Included, AviationRes.CartoExceptions_Exclusions,
                                    fcvm, featureInclusionItemVM, featureExclusionItemVM, cartoExceptionstuple.Item5, cartoExceptionstuple.Item6, cartoExceptionstuple.Item7,
                                    cartoExceptionstuple.Item1, cartoExceptionstuple.Item2);
                                break;

                            case 0:
                                // Mirror of the include case, with the exclusion node raised and
                                // the inclusion node lowered.
                                UpdateInclusionExclusionStatistic(messagelist, AviationRes.CartoExceptions_Excluded, AviationRes.CartoExceptions_Inclusions,
                                    fcvm, featureExclusionItemVM, featureInclusionItemVM, cartoExceptionstuple.Item5, cartoExceptionstuple.Item6, cartoExceptionstuple.Item7,
                                    cartoExceptionstuple.Item1, cartoExceptionstuple.Item2);
                                break;
                        }
                        // Drops class nodes left empty, including a node just created whose new
                        // count stayed at zero.
                        if (fcvm.Children.CountEx == 0)
                            Children.RemoveEx(fcvm);
                    }
                }

                // The reload starts only after every tuple is applied. It rebuilds the whole tree
                // from the database and continues after this method returns.
                if (_requiresReload) //if ExceptionCount is less than zero
                {
                    LoadCartoExceptionInformation();    //then requery the carto exceptions and update the information
                    // Resetting right after the call is enough, because the load returns at its
                    // first await.
                    _requiresReload = false;
                }
                string sMessageAdd = string.Join(Environment.NewLine, messagelist.ToArray());
                string sMessageError = string.Join(Environment.NewLine, errorMessagelist.ToArray());

                // The flags are only ever set true here; they are cleared only when SelectedMapID
                // changes.
                if (!string.IsNullOrEmpty(sMessageAdd))
                {
                    HasAdded = !string.IsNullOrEmpty(sMessageAdd);
                    MessageAdded = sMessageAdd;
                }
                if (!string.IsNullOrEmpty(sMessageError))
                {
                    HasError = !string.IsNullOrEmpty(sMessageError);
                    MessageError = sMessageError;
                }
            }
        }

        /// <summary>
        /// The "add" node gains added plus modified, and the "remove" node loses modified plus
        /// deleted. A missing add node is created with count 0 and iAction as its include/exclude
        /// value, and it is attached only if its count ends above zero.
        /// </summary>
        private void UpdateInclusionExclusionStatistic(List<string> messageList, string action, string oppositeAction, ExceptionInfoTreeViewItemViewModel oExceptionInfoFeatureClassItemVM, ExceptionFeaturesInfoTreeViewItemViewModel ostatisticItemAddVM, ExceptionFeaturesInfoTreeViewItemViewModel ostatisticItemRemoveVM, int iAddedFeatureCount, int iModifiedFeatureCount, int iDeletedFeatureCount, string sFeatureClassName, int iAction)
        {
            bool added = false;
            if (ostatisticItemAddVM == null)
            {
                ostatisticItemAddVM = new ExceptionFeaturesInfoTreeViewItemViewModel(oExceptionInfoFeatureClassItemVM, sFeatureClassName, 0, iAction);
                oExceptionInfoFeatureClassItemVM.IsExpanded = true;
                added = true;
            }
            if (UpdateClearStatistics(iModifiedFeatureCount + iDeletedFeatureCount, oExceptionInfoFeatureClassItemVM, ostatisticItemRemoveVM))
            {
                // The label reads Modified if any features were modified, otherwise Removed; the
                // number shown is always the combined total.
                string sModDel = iModifiedFeatureCount > 0 ? AviationRes.CartoExceptions_Modified : AviationRes.CartoExceptions_Removed;
                messageList.Add($"{sFeatureClassName} {AviationRes.CartoExceptions_FeatureClass} {sModDel} {iModifiedFeatureCount + iDeletedFeatureCount} {oppositeAction}");
            }
            int iCount = iAddedFeatureCount + iModifiedFeatureCount;
            // The count is incremented even when iCount is zero, which leaves it unchanged.
            ostatisticItemAddVM.Count += iCount;
            if (iCount > 0)
            {
                messageList.Add($"{sFeatureClassName} {AviationRes.CartoExceptions_FeatureClass} {action} {iCount} {AviationRes.CartoExceptions_Features}");
            }
            if (added && ostatisticItemAddVM.Count > 0)
            {
                oExceptionInfoFeatureClassItemVM.Children.AddEx(ostatisticItemAddVM);
            }
        }

        /// <summary>
        /// Returns true whenever a positive count was applied to an existing node, even if that
        /// count then went negative. From 5: removing 2 leaves 3; removing 5 leaves 0 and drops the
        /// node; removing 7 gives -2, flags a reload and keeps the node.
        /// </summary>
        private bool UpdateClearStatistics(int iRemoveCount, ExceptionInfoTreeViewItemViewModel oExceptionInfoFeatureClassItemVM, ExceptionFeaturesInfoTreeViewItemViewModel ostatisticItemVM)
        {
            bool dataChanged = false;
            if (iRemoveCount > 0 && ostatisticItemVM != null)
            {
                ostatisticItemVM.Count -= iRemoveCount;
                if (ostatisticItemVM.Count < 0)
                {
                    //since excepetionCount won't be 0 if existing, will need to recalculate every thing
                    _requiresReload = true;
                }
                else if (ostatisticItemVM.Count == 0)
                {
                    oExceptionInfoFeatureClassItemVM.Children.RemoveEx(ostatisticItemVM);
                }
                dataChanged = true;
            }
            return dataChanged;
        }

        /// <summary>
        /// Same effect as assigning SelectedMapID: a real change clears the banners and reloads.
        /// </summary>
        public async void SetMapID(string mapid)
        {
            SelectedMapID = mapid;
        }

        /// <summary>
        /// Hands a change list to the property setter, which triggers the incremental update when
        /// the instance differs.
        /// </summary>
        public async void SetCartoExceptionListResult(List<Tuple<string, int, short, short, int, int, int, Tuple<string>>> cartoexceptionlistresult)
        {
            CartoExceptionListResult = cartoexceptionlistresult;
        }

        public async void SetErrorMessageResult(List<string> errormessageresult)
        {
            string messagge = string.Empty;
            for (int i = 0; i < errormessageresult.Count; i++)
            {
                // Entries are joined with a space on each side of the line break, so ["a","b"]
                // gives "a " then " b". An empty list yields an empty string. HasError is not
                // changed here.
                messagge = string.IsNullOrEmpty(messagge) ? errormessageresult[i] : $"{messagge} {Environment.NewLine} {errormessageresult[i]}";
            }

            MessageError = messagge;
        }

        #endregion Methods

        /// <summary>
        /// Maps (reference class, include/exclude value) to its row count. The load fills it on the
        /// worker thread, and the tree rebuild then reads it.
        /// </summary>
        private Dictionary<Tuple<string, int>, int> _listexceptionInfos;
    }
}
