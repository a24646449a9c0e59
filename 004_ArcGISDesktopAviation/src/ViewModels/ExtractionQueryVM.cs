/*
 * Edits the extraction queries stored in one dataset and writes the changes back to it.
 * Initialization reads every query row through the charting service, loads the feature class,
 * table and relationship class names used to pick tables and from clauses, then builds one view
 * model per row on the QueuedTask thread. Edits are tracked on the rows: Modified and Deleted
 * flags, and ObjectID -1 for rows not yet stored; HasEdits derives the pane's pending state from
 * these flags. Saving sends deletions first, then modified rows, and reloads the grid. All bound
 * collections share one lock so worker-thread updates reach the bindings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Controls.Pane;
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Aviation.ViewModels;

internal sealed class ExtractionQueryVM : AviationPaneViewModel
{
    /// <summary>
    /// Remembered answer to the qualified-name prompt. UNSET means the user has not been asked yet.
    /// </summary>
    internal enum qualifyNames { NO = 0, YES = 1, UNSET = 2 };
    private ObservableCollection<string> _CurrentSelectedExtractionTags = new();
    /// <summary>
    /// Tag list the view edits for the selected row; UpdateTags copies the row's tags in, and
    /// TagCollectionChanged copies user edits back out.
    /// </summary>
    private ObservableCollection<string> _SelectedExtractionTags;
    private ExtractionQueryViewModel _selectedExtraction;
    private List<ExtractionQueryViewModel> _SelectedExtractions;

    private string _selectedFeatureClass = string.Empty;
    /// <summary>
    /// Single lock registered for every bound collection, taken by the bindings and by the code
    /// that fills the collections inside QueuedTask.Run.
    /// </summary>
    private readonly object _collectionLock = new object();
    /// <summary>
    /// Cleared when reading the query rows throws; LoadInformation then closes the pane.
    /// </summary>
    private bool _validWorkspace = true;
    private ExtractionQueryObservableCollection<ExtractionQueryViewModel> _extQueries = [];
    /// <summary>
    /// Once set to YES or NO it is never reset here, so UpdatedQualifiedName prompts at most once
    /// for the pane's lifetime.
    /// </summary>
    private qualifyNames _qualifyNamesSetting = qualifyNames.UNSET;

    public ExtractionQueryVM(Map srcMap = null, string workspace = null, GDBProjectItem item = null, string datasetName = null) : base(srcMap, workspace, item, datasetName)
    {
        InitializeCollections();
        PropertyChanged += OnPropertyChanged;
        ProjectClosingEvent.Subscribe(OnProjectClosing, false);
    }

    /// <summary>
    /// Every collection must exist and be registered with the lock before the worker thread adds to
    /// it. ExtQueries already exists from its field initializer.
    /// </summary>
    private void InitializeCollections()
    {
        InputFeatureClassOptions = [];
        AdvancedFromCBItems = [];
        SelectedExtractions = [];
        SelectedExtractionTags = [];
        BindingOperations.EnableCollectionSynchronization(ExtQueries, _collectionLock);
        BindingOperations.EnableCollectionSynchronization(InputFeatureClassOptions, _collectionLock);
        BindingOperations.EnableCollectionSynchronization(SelectedExtractions, _collectionLock);
        BindingOperations.EnableCollectionSynchronization(SelectedExtractionTags, _collectionLock);
        BindingOperations.EnableCollectionSynchronization(AdvancedFromCBItems, _collectionLock);
        // Keeps SelectedExtraction.Tags in step with the tag list edited in the view.
        SelectedExtractionTags.CollectionChanged += TagCollectionChanged;
    }

    /// <summary>
    /// LoadInformation is async void, so the caption is set without waiting for the rows to load.
    /// </summary>
    protected override async Task InitializeAsync()
    {
        try
        {
            if (string.IsNullOrWhiteSpace(_DatasetFound))
            {
                Close();
            }

            await base.InitializeAsync();

            LoadInformation();

            Caption = $"{ExtractionQuerySettings.ExtractionQueries} {Caption}";
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// A close already cancelled by another handler is left alone; otherwise the pane is closed
    /// along with the project.
    /// </summary>
    private Task OnProjectClosing(ProjectClosingEventArgs args)
    {
        if (args.Cancel)
        {
            return Task.CompletedTask;
        }

        Close();

        return Task.CompletedTask;
    }

    protected override void OnClosing(CancelRoutedEventArgs args)
    {
        // Only a pane with pending edits prompts. "Yes" saves through OnSave, which may refuse
        // incomplete queries; the close is then cancelled so the edits stay.
        if (HasEdits)
        {
            var ret = MessageBox.Show(
                $"{ExtractionQuerySettings.SaveChanges}",
                $"{ExtractionQuerySettings.Unsaved}", MessageBoxButton.YesNo);
            // "No" closes and drops the pending edits.
            if (ret == MessageBoxResult.No)
            {
                base.OnClosing(args);
                return;
            }

            if (ret == MessageBoxResult.Yes)
            {
                OnSave();
                if (ExtQueries.Any(o => !o.Complete))
                {
                    args.Cancel = true;
                    return;
                }
            }
            base.OnClosing(args);
        }
    }

    /// <summary>
    /// Removes the handlers added in the constructor and in InitializeCollections.
    /// </summary>
    protected override async Task UninitializeAsync()
    {
        await base.UninitializeAsync();
        SelectedExtractionTags.CollectionChanged -= TagCollectionChanged;
        ProjectClosingEvent.Unsubscribe(OnProjectClosing);
    }

    /// <summary>
    /// Async void: InitializeAsync and SaveChanges continue without waiting for the reload to
    /// finish.
    /// </summary>
    private async void LoadInformation()
    {
        await GetExtractionQueries();
        if (!_validWorkspace)
        {
            Close();
        }
    }

    /// <summary>
    /// The pane reports busy while the rows are being read or while the selected row's query
    /// builder is still initializing.
    /// </summary>
    public override bool IsBusy => PerformingTask || (SelectedExtraction is not null && SelectedExtraction.QueryBuilder.IsInitializing);

    private async Task GetExtractionQueries()
    {
        // The same six fields are read back under lower-case keys in LoadExtractionDataGrid.
        var fields = new[] { "OBJECTID", "WhereClause", "TableName", "FromClause", "Tag", "Description" };
        INativePropertySet? queries = null;
        var errorMessage = string.Empty;
        try
        {
            PerformingTask = true;

            // The service call runs on the QueuedTask thread. The message shown on failure is
            // the exception's message, kept in errorMessage.
            await QueuedTask.Run(() =>
            {
                queries = AviationModule.AviationChartingService.GetDataSetFields(_cimDataConnection.ToXml(), _DatasetFound, fields.ToArray(), null, null);
            });
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
            // Cleared before the dialog so the pane is not shown as busy while the message is
            // open.
            PerformingTask = false;
            MessageBox.Show($"{errorMessage}", $"{ExtractionQuerySettings.Error}", MessageBoxButton.OK);
            _validWorkspace = false;
        }
        finally
        {
            // queries stays null when the service call threw, so a failed read loads neither the
            // name lists nor the rows. The names are requested before the rows are built.
            if (queries is not null)
            {
                await GetTableNames();
                await LoadExtractionDataGrid(queries);
            }
            PerformingTask = false;
        }
    }

    /// <summary>
    /// Gets the dataset's current qualifier, empties the grid, then builds one view model per
    /// returned row on the QueuedTask thread. Each row gets its own QueryBuilderVM on the same
    /// connection, and its ObjectID comes from the stored OBJECTID.
    /// </summary>
    private async Task LoadExtractionDataGrid(INativePropertySet nativePropertySet)
    {
        var qualName = await AviationChartingServices.QualifyDataSource(_cimDataConnection.ToXml(), _DatasetFound);
        var newQualName = qualName;
        lock (_collectionLock)
        {
            ExtQueries.Clear();
        }
        await QueuedTask.Run(() =>
        {
            var totalProps = nativePropertySet.Count();
            for (var i = 0; i < totalProps; i++)
            {
                nativePropertySet.GetKeyValue(i, out var key, out var value);
                // A value that is not a whole number makes long.Parse throw, which ends the loop
                // for all later rows.
                var OID = long.Parse(Utils.GetValueFromPropertySet(value, "objectid"));
                var WhereClause = Utils.GetValueFromPropertySet(value, "whereclause");
                var TableName = Utils.GetValueFromPropertySet(value, "tablename");
                var FromClause = Utils.GetValueFromPropertySet(value, "fromclause");
                var Tag = Utils.GetValueFromPropertySet(value, "tag");
                var Description = Utils.GetValueFromPropertySet(value, "description");
                IQueryBuilder qb = new QueryBuilderVM(_cimDataConnection.ToXml());
                // A comma marks a multi-table from clause. For example "Runway,Airport" gives
                // ADVANCED_QUERY, and "Runway" gives SIMPLE_QUERY.
                var qtype = FromClause.Contains(",") ? QueryType.ADVANCED_QUERY : QueryType.SIMPLE_QUERY;
                var eq = ExtractionQueryFactory.CreateExtractionQuery(TableName, WhereClause, FromClause, Tag, Description, qtype);
                //declare the eqvm with qb object first
                var eqVM = new ExtractionQueryViewModel(eq, qb) { ObjectID = OID };
                // Only advanced filters are requalified, and only until the user declines. After
                // NO, rows keep their stored filters.
                if (QualifyNamesSetting == qualifyNames.UNSET || QualifyNamesSetting == qualifyNames.YES)
                {
                    if (eq.QueryType == QueryType.ADVANCED_QUERY)
                    {
                        eq.Filter = UpdatedQualifiedName(eq.Filter!, eq.FromClause, newQualName);
                    }
                }

                lock (_collectionLock)
                {
                    // Goes through AddExtractionQuery so each loaded row is also watched for
                    // edits.
                    AddExtractionQuery(eqVM);
                }
            }

            // Runs once, after all rows are added, so the pending state matches the freshly loaded
            // grid.
            RefreshPane();
        });
    }

    /// <summary>
    /// For each from-clause table, finds its first case-insensitive "table." in the filter. The
    /// text between the nearest preceding separator and that match becomes the old qualifier. For
    /// example, filter "OWNER.Runway.NAME = 1" and from "Runway": the search stops at index 0, so
    /// the old qualifier is "OWNER.". With new qualifier "DBO." the filter becomes "DBO.Runway.NAME
    /// = 1". The first differing table triggers the prompt while the setting is UNSET. On "No", the
    /// filter is returned unchanged.
    /// </summary>
    private string UpdatedQualifiedName(string WhereClause, string fromClause, string newQualName)
    {
        // '.' is not a separator, so a qualifier keeps its dots. In "DB.OWNER.Runway.X" the old
        // qualifier is "DB.OWNER.".
        var separators = new[] { ' ', '`', '/', '&', '|', '*', '~', '!', '@', '#', '$', '%', '^', '-', '+', '=', '(', ')', '{', '}', '[', ']', '\\', ':', ';', '\"', '\'', '<', '>', ',', '?' };
        var froms = fromClause.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (var frm in froms)
        {
            var indexOfDot = WhereClause.IndexOf(frm + ".", StringComparison.OrdinalIgnoreCase);
            if (indexOfDot >= 0)
            {
                // In "(Runway.NAME" the separator '(' sits at 0 and the match at 1. After the
                // increment both are 1, so the empty-qualifier branch runs.
                var lastIndexOfSeparator = WhereClause.Substring(0, indexOfDot).LastIndexOfAny(separators);
                lastIndexOfSeparator++;
                var oldQualName = WhereClause.Substring(lastIndexOfSeparator, indexOfDot - lastIndexOfSeparator);

                if (newQualName != oldQualName)
                {
                    if (QualifyNamesSetting == qualifyNames.UNSET)
                    {
                        switch (MessageBox.Show(
                                    $"{ExtractionQuerySettings.QualNamePrompt}",
                                    $"{ExtractionQuerySettings.QualNamePromptHeading}", MessageBoxButton.YesNo))
                        {
                            case MessageBoxResult.Yes:
                                QualifyNamesSetting = qualifyNames.YES;
                                break;
                            default:
                                QualifyNamesSetting = qualifyNames.NO;
                                return WhereClause;
                        }
                    }
                    if (lastIndexOfSeparator != indexOfDot)
                    {
                        // Replaces every case-sensitive occurrence of the old qualifier text
                        // anywhere in the filter, not only before this table.
                        WhereClause = WhereClause.Replace(oldQualName, newQualName);
                    }
                    else //Table name directly before the '.' (no qualifier)
                    {
                        // This prefixes, in any letter case, each unqualified occurrence of the
                        // table name that is directly followed by a '.'.
                        WhereClause = Regex.Replace(WhereClause, @"(?<![\w.])" + Regex.Escape(frm) + @"(?=\.)", m => newQualName + m.Value, RegexOptions.IgnoreCase);
                    }
                }
            }
        }

        return WhereClause;
    }

    /// <summary>
    /// Filled from the selected row's table when the selection changes. A value set by the view is
    /// written back to that row's TableName in OnPropertyChanged.
    /// </summary>
    public string? SelectedFeatureClassInput
    {
        get => _selectedFeatureClass;
        set
        {
            SetProperty(ref _selectedFeatureClass, value, () => SelectedFeatureClassInput);
        }
    }

    /// <summary>
    /// Three separate service calls. An exception shows its message and skips the calls that
    /// follow. The lists are loaded whenever at least one feature class name came back, even if
    /// later calls failed; those arrays then stay null.
    /// </summary>
    private async Task GetTableNames()
    {
        string[] listOfFeatureClassNames = null;
        string[] listOfTableNames = null;
        string[] listOfRelationshipClassNames = null;

        try
        {
            await QueuedTask.Run(() =>
            {
                listOfFeatureClassNames = AviationModule.AviationChartingService.GetGDBFeatureClassNamesFromConnection(CIMWorkspaceConnectionString, false, mitaDorType.mitaDorAny, false);
            });

            await QueuedTask.Run(() =>
            {
                listOfTableNames = AviationModule.AviationChartingService.GetGDBTableNamesFromConnection(CIMWorkspaceConnectionString, false);
            });

            await QueuedTask.Run(() =>
            {
                listOfRelationshipClassNames = AviationModule.AviationChartingService.GetGDBAttributeRelationshipClassNames(CIMWorkspaceConnectionString, false);
            });
        }
        catch (Exception ex)
        {
            MessageBox.Show($"{ex.Message}", $"{ExtractionQuerySettings.Error}", MessageBoxButton.OK);
        }
        finally
        {
            if (listOfFeatureClassNames is not null && listOfFeatureClassNames.Count() > 0)
            {
                LoadCollections(listOfFeatureClassNames, listOfTableNames, listOfRelationshipClassNames);
            }
        }
    }

    /// <summary>
    /// Feature class names go both to the table picker and to the from-clause candidates. Table and
    /// relationship class names go only to the candidates, and every candidate starts unchecked.
    /// Async void, so GetTableNames returns before the lists are filled.
    /// </summary>
    private async void LoadCollections(string[] arrayOfFeatureClassNames, string[] arrayOfTablesNames, string[] arrayOfRelationshipClasses)
    {
        InputFeatureClassOptions.Clear();
        AdvancedFromCBItems.Clear();
        await QueuedTask.Run(() =>
        {
            if (arrayOfFeatureClassNames is not null)
            {
                lock (_collectionLock)
                {
                    foreach (var item in arrayOfFeatureClassNames)
                    {
                        InputFeatureClassOptions.Add(item);
                        AdvancedFromCBItems.Add(new AdvancedFromItemViewModel() { Name = item, IsChecked = false });
                    }
                }
            }

            if (arrayOfTablesNames is not null)
            {
                lock (_collectionLock)
                {
                    foreach (var item in arrayOfTablesNames)
                    {
                        AdvancedFromCBItems.Add(new AdvancedFromItemViewModel() { Name = item, IsChecked = false });
                    }
                }
            }

            if (arrayOfRelationshipClasses is not null)
            {
                lock (_collectionLock)
                {
                    foreach (var item in arrayOfRelationshipClasses)
                    {
                        AdvancedFromCBItems.Add(new AdvancedFromItemViewModel() { Name = item, IsChecked = false });
                    }
                }
            }
        });
    }

    /// <summary>
    /// Collects rows that are modified, complete and not flagged deleted, with their ObjectID (-1
    /// for new rows), for CreateNewQueries. Rows flagged deleted are left out because their IDs go
    /// to DeleteQueries instead.
    /// </summary>
    private void GetModifiedExtractions(ref List<ExtractionQueryStruct> modEQs)
    {
        foreach (var eqvm in _extQueries)
        {
            if (eqvm.Modified && eqvm.Complete && !eqvm.Deleted)
            {
                {
                    var eq = new ExtractionQueryStruct
                    {
                        Tag = eqvm.Tag,
                        tableName = eqvm.TableName,
                        fromClause = eqvm.FromClause,
                        whereClause = eqvm.Filter,
                        objectID = eqvm.ObjectID,
                        Description = eqvm.Description
                    };

                    modEQs.Add(eq);
                }
            }
        }
    }

    /// <summary>
    /// On Remove, drops each tag of the selected row that is no longer in the view's list. For
    /// example, row tags {A,B} with B removed from the list leaves {A}. On Add, the last list item
    /// is taken as the new tag and added once. Reset and Replace are ignored, which is why the
    /// Clear in UpdateTags leaves the row's tags intact. A selected row must exist whenever the
    /// list changes.
    /// </summary>
    private void TagCollectionChanged(object o, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Remove)
        {
            var col = (ObservableCollection<string>)o;
            var t = new List<string>();
            foreach (var tag in SelectedExtraction.Tags)
            {
                if (!col.Contains(tag))
                {
                    t.Add(tag);
                }
            }
            t.ForEach(t => SelectedExtraction.Tags.Remove(t));
        }

        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            var col = (ObservableCollection<string>)o;
            var newItem = col.Last();
            if (!SelectedExtraction.Tags.Any(x => x == newItem))
            {
                SelectedExtraction.Tags.Add(newItem);
            }
        }
    }

    //we will use this for getting the selected extraction
    public List<ExtractionQueryViewModel> SelectedExtractions
    {
        get => _SelectedExtractions;
        // When this holds more than one row, DeleteQuery, UndoDelete and OnCopy act on the whole
        // list instead of SelectedExtraction.
        set => SetProperty(ref _SelectedExtractions, value, "SelectedExtractions");
    }

    public ObservableCollection<string> SelectedExtractionTags
    {
        get => _SelectedExtractionTags; set
        {
            SetProperty(ref _SelectedExtractionTags, value, "SelectedExtractionTags");
        }
    }

    /// <summary>
    /// Feature class names only. The selected row's table is matched against them ignoring case.
    /// </summary>
    public ObservableCollection<string> InputFeatureClassOptions { get; set; }

    /// <summary>
    /// Checkable from-clause candidates. ValidateAdvancedFrom treats any name missing here as
    /// invalid.
    /// </summary>
    public ObservableCollection<AdvancedFromItemViewModel> AdvancedFromCBItems { get; set; }

    /// <summary>
    /// Holds every row, including rows flagged deleted (still shown until saved) and unsaved rows
    /// with ObjectID -1.
    /// </summary>
    public ExtractionQueryObservableCollection<ExtractionQueryViewModel> ExtQueries
    {
        get => _extQueries; set
        {
            SetProperty(ref _extQueries, value, () => ExtQueries);
        }
    }

    public ExtractionQueryViewModel SelectedExtraction
    {
        get => _selectedExtraction; set
        {
            // Changing the selection raises the handler in OnPropertyChanged, which reloads the
            // tag list and the table picker.
            SetProperty(ref _selectedExtraction, value, () => SelectedExtraction);
        }
    }

    public qualifyNames QualifyNamesSetting
    {
        get => _qualifyNamesSetting;
        set => SetProperty(ref _qualifyNamesSetting, value, () => QualifyNamesSetting);
    }

    /// <summary>
    /// True while the query rows are being read; feeds IsBusy.
    /// </summary>
    private bool PerformingTask;

    /// <summary>
    /// Selecting a row with TableName "runway" sets the picker to "Runway", if that name is in the
    /// options; that value is then written back to the row. With no match the picker becomes null,
    /// and the second case returns without touching the row, so an unlisted table name is kept.
    /// </summary>
    private void OnPropertyChanged(object o, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case "SelectedExtraction":
            {
                if (SelectedExtraction is null)
                {
                    return;
                }

                UpdateTags();
                SelectedFeatureClassInput = InputFeatureClassOptions.Where(x => x.Equals(SelectedExtraction.TableName, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                break;
            }
            case "SelectedFeatureClassInput":
                if (_selectedFeatureClass is null)
                {
                    return;
                }
                SelectedExtraction.TableName = _selectedFeatureClass;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pending edits mean any modified row, any row flagged deleted, or any unsaved row (ObjectID
    /// -1). A null or empty list has none.
    /// </summary>
    private bool CheckDataForChanges()
    {
        if (ExtQueries is not null && ExtQueries.Count > 0)
        {
            if (ExtQueries.Any(x => x.Modified) || ExtQueries.Any(x => x.Deleted) || ExtQueries.Any(x => x.ObjectID == -1))
            {
                return true;
            }
        }

        return false;
    }

    private void RefreshPane()
    {
        // An empty grid has nothing pending, so the has-changes state is cleared for it as well.
        if (ExtQueries is not null)
        {
            // Toggles a named application state from HasEdits, so anything conditioned on that
            // state follows the pending edits.
            if (HasEdits)
            {
                FrameworkApplication.State.Activate("esri_aviation_extractionQueryView_hasChangesState");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_aviation_extractionQueryView_hasChangesState");
            }
        }
    }

    /// <summary>
    /// Appends each checked candidate not already in the from clause, compared ignoring case, and
    /// unchecks every checked box. For example, from "Runway" with Runway and Airport checked
    /// becomes "Runway,Airport" before validation.
    /// </summary>
    private void AddCheckedItemsToFrom()
    {
        var newFrom = "";
        var currentFrom = SelectedExtraction.FromClause.Split(',').ToList();
        foreach (var from in AdvancedFromCBItems)
        {
            if (from.IsChecked)
            {
                if (!currentFrom.Any(o => o.Equals(from.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    newFrom += "," + from.Name;
                }
                from.IsChecked = false;
            }
        }
        ValidateAdvancedFrom(SelectedExtraction.FromClause + newFrom);
    }

    #region add/edit/save EQs

    /// <summary>
    /// Each row added here is watched, so any edit to it refreshes the pending state.
    /// </summary>
    private void AddExtractionQuery(ExtractionQueryViewModel eq)
    {
        eq.PropertyChanged += ExtractionQuery_PropertyChanged;
        ExtQueries.Add(eq);
    }

    /// <summary>
    /// A TableName change on the selected row also moves the table picker to match.
    /// </summary>
    private void ExtractionQuery_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "TableName" && sender == SelectedExtraction)
        {
            SelectedFeatureClassInput = (sender as ExtractionQueryViewModel).TableName;
        }
        RefreshPane();
    }

    /// <summary>
    /// Reuses a trailing row that is unsaved and incomplete instead of adding another blank one.
    /// Switching that row to simple resets its from clause to its table name alone.
    /// </summary>
    internal void OnCreateSimpleQuery()
    {
        if (ExtQueries is null)
        {
            return;
        }

        if (ExtQueries.Count != 0)
        {
            //check last one and see if it has an objectID of -1 and if
            // that is true, then just work on that one, if not, create a new one
            if (ExtQueries.Last().ObjectID == -1 && !ExtQueries.Last().Complete)
            {
                SelectedExtraction = ExtQueries.Last();
                SelectedExtraction.QueryType = QueryType.SIMPLE_QUERY;
                SelectedExtraction.FromClause = SelectedExtraction.TableName;
            }
            else
            {
                CreateNewQuery(QueryType.SIMPLE_QUERY);
            }
        }
        else
        {
            CreateNewQuery(QueryType.SIMPLE_QUERY);
        }
    }

    /// <summary>
    /// Same reuse rule as the simple case, but the reused row keeps its from clause.
    /// </summary>
    internal void OnCreateAdvancedQuery()
    {
        if (ExtQueries is null)
        {
            return;
        }

        if (ExtQueries.Count != 0)
        {
            //check last one and see if it has an objectID of -1 and if
            // that is true, then just work on that one, if not, create a new one
            if (ExtQueries.Last().ObjectID == -1 && !ExtQueries.Last().Complete)
            {
                SelectedExtraction = ExtQueries.Last();
                SelectedExtraction.QueryType = QueryType.ADVANCED_QUERY;
            }
            else
            {
                CreateNewQuery(QueryType.ADVANCED_QUERY);
            }
        }
        else
        {
            CreateNewQuery(QueryType.ADVANCED_QUERY);
        }
    }

    /// <summary>
    /// ObjectID -1 marks the row as not yet stored, which alone makes HasEdits true. The row is
    /// added before being selected, so the selection handlers see it in the grid.
    /// </summary>
    internal void CreateNewQuery(QueryType type)
    {
        long newOID = -1;
        IQueryBuilder qb = new QueryBuilderVM(_cimDataConnection.ToXml());
        var eqVM = new ExtractionQueryViewModel(ExtractionQueryFactory.CreateExtractionQuery("", "", "", "", "", type), qb) { ObjectID = newOID };
        AddExtractionQuery(eqVM);
        RefreshPane();
        SelectedExtraction = eqVM;
    }

    /// <summary>
    /// Stored rows are only flagged, so they stay reversible until the save deletes them from the
    /// dataset. Unsaved rows (ObjectID -1) are removed from the grid at once, since the dataset has
    /// nothing to delete.
    /// </summary>
    internal void DeleteQuery()
    {
        if (SelectedExtraction is not null || SelectedExtractions is not null)
        {
            if (SelectedExtractions.Count() > 1)
            {
                var recentlyAddedEQs = new List<ExtractionQueryViewModel>();
                foreach (var item in SelectedExtractions)
                {
                    if (item.ObjectID == -1)
                    {
                        recentlyAddedEQs.Add(item);
                    }
                    else
                    {
                        item.Deleted = true;
                    }
                }

                // Walks backwards so removing an item does not shift the indexes still to be
                // visited.
                for (var i = ExtQueries.Count - 1; i >= 0; i--)
                {
                    if (recentlyAddedEQs.Contains(ExtQueries[i]))
                    {
                        ExtQueries.RemoveAt(i);
                    }
                }
                RefreshPane();
                return;
            }

            if (SelectedExtraction is null)
            {
                return;
            }

            if (SelectedExtraction.ObjectID == -1)
            {
                ExtQueries.Remove(SelectedExtraction);
            }
            else
            {
                SelectedExtraction.Deleted = true;
            }
            RefreshPane();
        }
    }

    /// <summary>
    /// Only clears the deleted flag. Unsaved rows that DeleteQuery removed cannot come back this
    /// way.
    /// </summary>
    internal void UndoDelete()
    {
        if (SelectedExtractions.Count > 1)
        {
            foreach (var extraction in SelectedExtractions)
            {
                extraction.Deleted = false;
            }
        }
        else
        {
            SelectedExtraction.Deleted = false;
        }
        RefreshPane();
    }

    /// <summary>
    /// All or nothing: one incomplete row blocks the whole save, including pending deletions.
    /// </summary>
    internal void OnSave()
    {
        if (ExtQueries.Any(o => !o.Complete))
        {
            MessageBox.Show($"{ExtractionQuerySettings.IncompleteQuery}", $"{ExtractionQuerySettings.Warning}", MessageBoxButton.OK);
            return;
        }
        else
        {
            SaveChanges();
        }
    }

    /// <summary>
    /// Sends the IDs of flagged rows to DeleteQueries first, even when there are none, then sends
    /// modified rows to CreateNewQueries. On an exception the message is shown and no reload
    /// happens, so the local flags and rows stay as they were.
    /// </summary>
    internal async void SaveChanges()
    {
        var tableOIDs = ExtQueries.Where(x => x.Deleted).ToArray();
        List<long> OIDs = new();
        foreach (var item in tableOIDs)
        {
            OIDs.Add(item.ObjectID);
        }

        try
        {
            await QueuedTask.Run(() =>
            {
                // call an existing function to delete queries by oid
                AviationModule.AviationChartingService.DeleteQueries(_cimDataConnection.ToXml(), _DatasetFound, OIDs.ToArray());
            });

            List<ExtractionQueryStruct> newEqs = new();
            GetModifiedExtractions(ref newEqs);

            if (newEqs.Count > 0)
            {
                var newEQsArray = newEqs.ToArray();
                await QueuedTask.Run(() =>
                {
                    AviationModule.AviationChartingService.CreateNewQueries(_cimDataConnection.ToXml(), _DatasetFound, newEQsArray, newEQsArray.Length);
                });
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show($"{ex.Message}", $"{ExtractionQuerySettings.Error}", MessageBoxButton.OK);
            return;
        }

        // Not awaited: RefreshPane runs on the current rows, and the reload refreshes the pending
        // state again when it finishes.
        LoadInformation();
        RefreshPane();
    }

    /// <summary>
    /// Clears deleted flags, reverts modified rows, and drops unsaved rows. Unsaved rows are
    /// removed in a second pass so ExtQueries is not changed while it is enumerated. The cleared
    /// selection makes OnPropertyChanged return early.
    /// </summary>
    internal void DiscardAllChanges()
    {
        List<ExtractionQueryViewModel> eqs = ExtQueries.ToList();
        List<ExtractionQueryViewModel> deleteEQs = new();
        foreach (var vm in eqs)
        {
            if (vm.Deleted)
            {
                vm.Deleted = false;
            }
            if (vm.Modified)
            {
                vm.RevertChanges();
            }
            if (vm.ObjectID == -1)
            {
                deleteEQs.Add(vm);
            }
        }

        foreach (var vm in deleteEQs)
        {
            ExtQueries.Remove(vm);
        }

        SelectedExtraction = null;
        RefreshPane();
    }

    /// <summary>
    /// Reverting can change the row's tags, so the view's tag list is rebuilt from the row.
    /// </summary>
    internal void DiscardSelectedExtractionChanges()
    {
        SelectedExtraction.RevertChanges();
        UpdateTags();
    }

    /// <summary>
    /// The Clear raises Reset, which TagCollectionChanged ignores. Each Add finds the tag already
    /// on the row, so the row's tags are left unchanged. Requires a selected row.
    /// </summary>
    private void UpdateTags()
    {
        _SelectedExtractionTags.Clear();
        foreach (var tag in SelectedExtraction.Tags)
        {
            _SelectedExtractionTags.Add(tag);
        }
    }

    /// <summary>
    /// Returns when nothing is selected or the input matches the current from clause ignoring case.
    /// Empty input resets the from clause to the table name. Otherwise the input is stored, then
    /// split into names found among the candidates and names not found. If the row's table is not
    /// among the found names, the clause is rebuilt as the table followed by the found names only.
    /// For example, table Runway and input "Airport,Foo" gives "Runway,Airport". Input "Runway,Foo"
    /// is kept as typed.
    /// </summary>
    internal void ValidateAdvancedFrom(string fromInput)
    {
        if (SelectedExtraction is null || fromInput.Equals(SelectedExtraction.FromClause, StringComparison.InvariantCultureIgnoreCase))
        {
            return;
        }
        SelectedExtraction.FromClause = fromInput;

        if (fromInput == string.Empty)
        {
            SelectedExtraction.FromClause = SelectedExtraction.TableName;
            return;
        }

        var tables = fromInput.Split(',');
        List<string> valid = new();
        List<string> invalid = new();
        foreach (var table in tables)
        {
            if (AdvancedFromCBItems.Any(o => o.Name.Equals(table, StringComparison.InvariantCultureIgnoreCase)))
            {
                valid.Add(table);
            }
            else
            {
                invalid.Add(table);
            }
        }

        if (!valid.Any(o => o.Equals(SelectedExtraction.TableName, StringComparison.InvariantCultureIgnoreCase)))
        {
            valid.Insert(0, SelectedExtraction.TableName);
            var adjustedFromInput = string.Join(",", valid);
            SelectedExtraction.FromClause = adjustedFromInput;
        }
    }

    public ICommand CutCommand
    {
        get
        {
            // Each command is built on first read and cached in its field, so every binding shares
            // one instance. Where given, the second delegate decides whether the command can run.
            _cutCommand ??= new RelayCommand(() => OnCut(), () => CanCut, true, true);
            return _cutCommand;
        }
    }
    public ICommand DeleteCommand
    {
        get
        {
            // No can-execute delegate, so the command is always offered.
            _deleteCommand ??= new RelayCommand(() => DeleteQuery(), true);
            return _deleteCommand;
        }
    }

    public ICommand UndoDeleteCommand
    {
        get
        {
            _undoDeleteCommand ??= new RelayCommand(() => UndoDelete(), () => CanRestore, true, true);
            return _undoDeleteCommand;
        }
    }

    public ICommand RevertChangesCommand
    {
        get
        {
            _revertSelectedExtractionChanges ??= new RelayCommand(() => DiscardSelectedExtractionChanges(), () => HasChanges, true, true);
            return _revertSelectedExtractionChanges;
        }
    }

    private RelayCommand _cutCommand;
    private RelayCommand _deleteCommand;
    private RelayCommand _undoDeleteCommand;
    private RelayCommand _revertSelectedExtractionChanges;
    private RelayCommand _removeCommand;
    private RelayCommand _addCheckedFromsCommand;

    public ICommand AddCheckedFromCommand
    {
        get
        {
            _addCheckedFromsCommand ??= new RelayCommand(() => AddCheckedItemsToFrom(), true);
            return _addCheckedFromsCommand;
        }
    }

    #endregion add/edit/save EQs

    #region ClipBoard

    private bool CanCopy => SelectedExtraction is not null;
    private bool CanDelete => SelectedExtraction is not null;
    /// <summary>
    /// Any non-whitespace text enables paste even if it will not parse. Without text, a stored
    /// ExtractionQuery object is required.
    /// </summary>
    private bool CanPaste
    {
        get
        {
            var text = VirtualClipboard.GetText();
            if (!string.IsNullOrWhiteSpace(text))
            {
                return true;
            }

            var ido = VirtualClipboard.GetDataObject();
            var extrQuery = ido?.GetData(typeof(ExtractionQuery));
            return extrQuery is not null;
        }
    }

    private bool CanCut => CanCopy && CanDelete;
    private bool CanRestore => SelectedExtraction is not null && SelectedExtraction.Deleted;
    private bool HasChanges => SelectedExtraction is not null && SelectedExtraction.Modified;
    private bool HasEdits => CheckDataForChanges();

    /// <summary>
    /// Several selected rows are copied as text, one line per row. Each line holds six fields
    /// joined by "||" in the order ExtractionTextToModel reads them, e.g. "Main||Runway||LEN &gt;
    /// 3000||Runway||RWY||SIMPLE_QUERY". A single row is copied as an ExtractionQuery object. The
    /// clipboard is cleared first so text and an older object never coexist.
    /// </summary>
    public void OnCopy()
    {
        if (CanCopy)
        {
            VirtualClipboard.Clear();
            if (SelectedExtractions.Count() > 1)
            {
                var output = string.Join(Environment.NewLine, SelectedExtractions.OfType<ExtractionQueryViewModel>().Select(p => string.Format(@"{0}||{1}||{2}||{3}||{4}||{5}", p.Description, p.TableName, p.Filter, p.FromClause, p.Tag, p.QueryType)));
                VirtualClipboard.SetText(output);
                return;
            }
            var selected = new ExtractionQuery(SelectedExtraction.TableName, SelectedExtraction.Filter, SelectedExtraction.FromClause, SelectedExtraction.Tag, SelectedExtraction.Description, SelectedExtraction.QueryType);
            if (selected != null)
            {
                VirtualClipboard.SetDataObject(selected, false);
            }
        }
        RefreshPane();
    }

    /// <summary>
    /// Splits the text into lines on '\n', dropping empty lines. A single line with fewer than six
    /// parts discards the whole paste, not just that line. Parts beyond the sixth are ignored, and
    /// an unknown query type name makes Enum.Parse throw.
    /// </summary>
    private static List<IExtractionQuery> ExtractionTextToModel(string clipboardExtractions)
    {
        List<IExtractionQuery> export = new();
        var lines = clipboardExtractions.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (var line in lines)
        {
            // Split on the whole string "||" and keep empty parts, so an empty field or a single
            // '|' inside a field stays in its place.
            var info = line.Split(new[] { "||" }, StringSplitOptions.None).ToList();
            if (info.Count < 6)
            {
                return new();
            }

            var Description = info[0];
            var TableName = info[1];
            var Filter = info[2];
            var FromClause = info[3];
            var Tag = info[4];
            var qType = (QueryType)Enum.Parse(typeof(QueryType), info[5]);
            var t = ExtractionQueryFactory.CreateExtractionQuery(TableName, Filter, FromClause, Tag, Description, qType);
            export.Add(t);
        }
        return export;
    }

    /// <summary>
    /// Text takes priority over a stored object. Each pasted query becomes a new row.
    /// </summary>
    public void OnPaste()
    {
        if (CanPaste)
        {
            var clipboardText = VirtualClipboard.GetText();
            var clipboardData = VirtualClipboard.GetDataObject();

            if (!string.IsNullOrWhiteSpace(clipboardText))
            {
                foreach (var extraction in ExtractionTextToModel(VirtualClipboard.GetText()))
                {
                    PasteExtractionQuery(extraction);
                }
            }
            else
            {
                var paste = clipboardData.GetData(typeof(ExtractionQuery)) as ExtractionQuery;
                if (paste is not null)
                {
                    PasteExtractionQuery(paste);
                }
            }
        }
        RefreshPane();
    }

    /// <summary>
    /// Modified and ObjectID -1 make the copy count as a pending edit. On save it is passed to
    /// CreateNewQueries, provided it is complete.
    /// </summary>
    public void PasteExtractionQuery(IExtractionQuery copiedQuery)
    {
        var newQuery = new ExtractionQueryViewModel(copiedQuery, new QueryBuilderVM(_cimDataConnection.ToXml()))
        {
            Modified = true,
            ObjectID = -1
        };
        AddExtractionQuery(newQuery);
    }

    /// <summary>
    /// Stored rows that were cut stay in the grid, flagged deleted until saved.
    /// </summary>
    public void OnCut()
    {
        OnCopy();
        DeleteQuery();
    }

    #endregion ClipBoard

    #region ClipBoard-Aviation
    /// <summary>
    /// The pane's clipboard hooks reuse the synchronous handlers and return already-completed
    /// tasks.
    /// </summary>
    protected override Task<bool> CanCopyAsync() => Task.FromResult(CanCopy);
    protected override Task CopyAsync()
    {
        OnCopy();
        return Task.FromResult(0);
    }
    protected override Task<bool> CanDeleteAsync() => Task.FromResult(CanDelete);
    protected override Task DeleteAsync()
    {
        DeleteQuery();
        return Task.FromResult(0);
    }
    protected override Task<bool> CanCutAsync() => Task.FromResult(CanCut);

    protected override Task CutAsync()
    {
        OnCut();
        return Task.FromResult(0);
    }
    protected override Task<bool> CanPasteAsync() => Task.FromResult(CanPaste);

    protected override Task PasteAsync()
    {
        OnPaste();
        return Task.FromResult(0);
    }
    #endregion
}
