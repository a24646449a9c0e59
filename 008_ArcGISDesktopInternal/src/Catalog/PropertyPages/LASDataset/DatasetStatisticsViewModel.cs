/*
 * Shows point statistics for one selected LAS dataset item on a property page and lets the user
 * calculate or refresh them. InitializeAsync checks the selection and the connection, starts the
 * shared property session, then calls CalculateProperties. CalculateProperties reads a property
 * set of statistics and refills four bound collections and the status controls.
 * CalculateStatistics runs the calculation under a cancelable progress dialog. Only when no error,
 * cancellation or bad file is reported does it read the results back and mark the page modified.
 * Commit, cancel and uninitialize go to the same session singleton, and two small name/value item
 * classes follow.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
    {
    /// <summary>
    /// Each collection has its own lock object. Every write in this class happens under the
    /// matching lock: clearing, the class-flag loop, and the loaders that receive the lock. This
    /// lets WPF observe changes made off the UI thread.
    /// </summary>
    internal class DatasetStatisticsViewModel : ProjectItemPropertyPage
        {
        private ObservableCollection<StatsReturnItem> _returnsCollection = new ObservableCollection<StatsReturnItem>();
        private ObservableCollection<StatsClassCodeItem> _classCodesCollection = new ObservableCollection<StatsClassCodeItem>();
        private ObservableCollection<StatsAttributeItem> _attributesCollection = new ObservableCollection<StatsAttributeItem>();
        private ObservableCollection<StatsClassFlagItem> _classFlagsCollection = new ObservableCollection<StatsClassFlagItem>();

        private ArcGIS.Desktop.Core.Item _projectItem;

        private bool _enableStatistics;

        private string _statsCaption; 
        private bool _forceRecalculate;
        private bool _enableForceRecalculate;
        private string _statusNotes;

        /// <summary>
        /// These instances are registered with WPF in the constructor and also passed to the
        /// LasUtils loaders, so code that writes a collection must use its own lock and no other.
        /// </summary>
        private object _returnsCollectionLock = new object();
        private object _classCodesCollectionLock = new object();
        private object _attributesCollectionLock = new object();
        private object _classFlagsCollectionLock = new object();

        private bool _showStatsStatusCtrls;

        #region Constructors

        public DatasetStatisticsViewModel() : base()
            {
            // need to lock on a collection for thread safety
            BindingOperations.EnableCollectionSynchronization(ReturnsCollection, _returnsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ClassCodesCollection, _classCodesCollectionLock);
            BindingOperations.EnableCollectionSynchronization(AttributesCollection, _attributesCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ClassFlagsCollection, _classFlagsCollectionLock);
            }

        ~DatasetStatisticsViewModel()
            {
            }

        #endregion Constructors
        #region Properties

        public ObservableCollection<StatsReturnItem> ReturnsCollection
            {
            get { return _returnsCollection; }
            set { SetProperty(ref _returnsCollection, value, () => ReturnsCollection); }
            }

        public ObservableCollection<StatsClassCodeItem> ClassCodesCollection
            {
            get { return _classCodesCollection; }
            set { SetProperty(ref _classCodesCollection, value, () => ClassCodesCollection); }
            }

        public ObservableCollection<StatsAttributeItem> AttributesCollection
            {
            get { return _attributesCollection; }
            set { SetProperty(ref _attributesCollection, value, () => AttributesCollection); }
            }

        public ObservableCollection<StatsClassFlagItem> ClassFlagsCollection
            {
            get { return _classFlagsCollection; }
            set { SetProperty(ref _classFlagsCollection, value, () => ClassFlagsCollection); }
            }

        public bool EnableStatistics
            {
            get { return _enableStatistics; }
            set { SetProperty(ref _enableStatistics, value, () => EnableStatistics); }
            }

        public string StatsCaption
            {
            get { return _statsCaption; }
            set { SetProperty(ref _statsCaption, value, () => StatsCaption); }
            }

        public bool ForceRecalculate
            {
            get { return _forceRecalculate; }
            set
                {
                // Setting the flag also copies it into EnableStatistics, so checking the box
                // enables the calculate button and unchecking it disables the button. Any code
                // that resets ForceRecalculate must set EnableStatistics afterwards or its value
                // is lost.
                SetProperty(ref _forceRecalculate, value, () => ForceRecalculate);
                EnableStatistics = ForceRecalculate;
                }
            }

        public bool EnableForceRecalculate
            {
            get { return _enableForceRecalculate; }
            set { SetProperty(ref _enableForceRecalculate, value, () => EnableForceRecalculate); }
            }

        public string StatusNotes
            {
            get { return _statusNotes; }
            set { SetProperty(ref _statusNotes, value, () => StatusNotes); }
            }
        public bool ShowStatsStatusCtrls
            {
            get { return _showStatsStatusCtrls; }
            set { SetProperty(ref _showStatsStatusCtrls, value, () => ShowStatsStatusCtrls); }
            }


        #endregion Properties

        #region Overrides

        protected override async Task InitializeAsync()
            {
            try
                {
                // the base class property will first check whether the selected item supports properties
                // IsSingleProjectItemSelected & IsProjectItemSelected 
                await base.InitializeAsync();
                // Each early return here and below exits the whole method, so IsEnabled at the end
                // is set only after success or after a caught exception.
                if (!CanShowProperties)
                    {
                    return;
                    }

                // check DB connection ready
                if (DataConnection == null)
                    {
                    PushErrorMessage(Resources.Error_CannotConnectToDatabase, true);
                    return;
                    }

                if (this.ProjectItemManager == null || !this.IsSingleProjectItem)
                    {
                    Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, select one item only");
                    return;
                    }

                if (this.ProjectItemManager.ProjectItems == null || !this.IsProjectItemSelected)
                    {
                    Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, nothing is selected");
                    return;
                    }

                //Save item ref
                _projectItem = this.ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                    {
                    Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, selected item is null");
                    return;
                    }

                // The session is started before statistics are read. Uninitialize, CommitAsync or
                // CancelAsync later close it.
                var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
                if (session != null)
                    session.OnInitialize();

                // CalculateProperties catches its own read failure and returns without throwing,
                // so the lines after it still run.
                await CalculateProperties();

                // if we get to here, we've have got the LAS properties and are ready to show
                ShowView = true;

                }
            catch (Exception ex)
                {
                // Any exception in the steps above hides the view and pushes a generic retrieval
                // error. Only the exception message is traced, not the stack.
                ShowView = false;
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);
                Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
                Trace.WriteLine("--- DatasetStatisticsViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- DatasetStatisticsViewModel : end ---");
                }

            // Enable the property dialog
            IsEnabled = true;
            }


        /// <summary>
        /// Declared async void to match the override. The base teardown runs first, and the session
        /// uninitialize is awaited inside this method, but callers cannot wait for it to finish.
        /// </summary>
        protected override async void Uninitialize()
            {
            base.Uninitialize();

            var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
            if (session != null)
                await session.OnUninitialize();
            }

        /// <summary>
        /// Passes the page's modified flag and the current item to the session. SetIsModified
        /// raises that flag after a successful calculation.
        /// </summary>
        protected override async Task CommitAsync()
            {
            var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
            if (session != null)
                await session.OnCommit(IsModified, ProjectItem);
            }

        protected override async Task CancelAsync()
            {
            var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
            if (session != null)
                await session.OnCancel(IsModified);
            }

        #endregion Overrides

        #region ICommands

        public ICommand CalculateStatisticsCmd
            {
            get
                {
                // A new RelayCommand is built on each read. It can always execute, and the command
                // does not await the Task returned by CalculateStatistics.
                return new RelayCommand(() => CalculateStatistics(), () => true, false, false);
                }
            }

        #endregion ICommands

        internal async Task CalculateStatistics()
            {
            try
                {
                var cpsProgressor = new CancelableProgressorSource(
                    new ProgressDialog(LASPropertyPagesRes.CalculateStatistics, LASPropertyPagesRes.CancelCalculation, false));

                if (cpsProgressor == null)
                    throw new Exception("unable to create progress dialog");

                // ForceRecalculate is passed through to the helper, and the progressor lets the
                // user cancel from the dialog. The result is a property set carrying outcome
                // flags.
                var propSet = await Analyst3DDatasetHelper.CalculateLasStatisticsAsync(ProjectItem.ItemInfoValue, ForceRecalculate, cpsProgressor.Progressor);

                if (propSet != null)
                    {
                    bool isError = false;
                    bool isCancelled = false;
                    long numBadFiles = 0;
                    // Each key is read only when present, so a missing key counts as false or
                    // zero. Example: IS_ERROR false, IS_CANCELLED false and NUM_BAD_FILES 3 give
                    // the bad-files message and stop.
                    if (propSet.ContainsKey("IS_ERROR"))
                        isError = Convert.ToBoolean(propSet.GetValue("IS_ERROR"));
                    if (propSet.ContainsKey("IS_CANCELLED"))
                        isCancelled = Convert.ToBoolean(propSet.GetValue("IS_CANCELLED"));
                    if (propSet.ContainsKey("NUM_BAD_FILES"))
                        numBadFiles = Convert.ToInt64(propSet.GetValue("NUM_BAD_FILES"));
                    string msg = string.Empty;
                    // Error outranks cancellation, which outranks bad files, so at most one
                    // message is shown.
                    if (isError)
                        {
                        msg = LASPropertyPagesRes.ErrorStats;
                        }
                    else if (isCancelled)
                        {
                        msg = LASPropertyPagesRes.ProcessCancelled;
                        }
                    else if (numBadFiles > 0)
                        {
                        msg = string.Format(LASPropertyPagesRes.NumberOfBadFiles, numBadFiles);
                        }

                    if (!string.IsNullOrEmpty(msg))
                        {
                        DialogManager.ShowMessageBox(msg, string.Empty, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return; // don't continue to read back statistics
                        }

                    // Reloading refreshes all four lists and the status controls from the newly
                    // calculated statistics.
                    await CalculateProperties();

                    // Marks the page dirty so the session sees the change on commit. SetIsModified
                    // ignores this when a LAS file is selected.
                    SetIsModified(true);

                    }
                }
            catch (Exception ex)
                {
                // A null property set or any exception ends the method quietly, with only this
                // trace.
                Trace.WriteLine("--------> DatasetStatisticsViewModel : Failed when calculating statistics: \n" + ex);
                }

            }

        internal async Task CalculateProperties()
            {
            INativePropertySet propertySet;
            try
                {
                // A failed read is only traced. The collections and status controls keep their
                // previous contents because the clearing below is never reached.
                propertySet = await Analyst3DDatasetHelper.GetLasDatasetStatsFromItemInfoAsync(ProjectItem.ItemInfoValue);
                }
            catch (Exception ex)
                {
                Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n" + ex);
                return;
                }

            // A null set is treated as an unsupported data type: the view is hidden and an error
            // is pushed.
            if (propertySet == null)
                {
                ShowView = false;
                PushErrorMessage(Resources.Error_UnsupportedDataType, true);
                return;
                }

            // the statistics status controls are not shown for a selected zLAS file
            ShowStatsStatusCtrls = !FrameworkApplication.State.Contains("esri_project_zlasFileSelected");


            // clear colls            
            lock (_returnsCollectionLock)
            {
                // Each list is cleared under its own lock before reloading, so a second call
                // replaces rows rather than appending them.
                ReturnsCollection.Clear();
            }
            
            lock (_classCodesCollectionLock)
            {
                ClassCodesCollection.Clear();
            }
            
            lock (_attributesCollectionLock)
            {
                AttributesCollection.Clear();
            }
            
            lock (_classFlagsCollectionLock)
            {
                ClassFlagsCollection.Clear();
            }
            
            // first, calculate stats status
            int catalogItemNumFiles = 0;
            // NUM_FILES defaults to 0 when absent. In the no-statistics branch this keeps the
            // calculate button disabled.
            if (propertySet.ContainsKey("NUM_FILES"))
                catalogItemNumFiles = Convert.ToInt32(propertySet.GetValue("NUM_FILES"));

            bool bExistsStatsMDCS = false;
            bool bStatsMDCSUpToDate = false;
            // The status flags and controls are updated only when they are shown. For a zLAS file,
            // EnableStatistics, StatsCaption and StatusNotes keep their earlier values.
            if (ShowStatsStatusCtrls)
                {
                Analyst3DDatasetUtils.LasUtils.GetStatsStatus(propertySet, ref bExistsStatsMDCS, ref bStatsMDCSUpToDate);

                EnableForceRecalculate = false;
                // Through its setter this also sets EnableStatistics to false, which is why both
                // branches below assign EnableStatistics after this line.
                ForceRecalculate = false;
                if (bExistsStatsMDCS)
                    {
                    // Turn on the checkbox
                    EnableForceRecalculate = true;
                    EnableStatistics = bStatsMDCSUpToDate;
                    // With statistics present, the caption becomes Update and the checkbox can
                    // request a forced recalculation.
                    StatsCaption = LASPropertyPagesRes.Update;
                    }
                else
                    {
                    // Turn off the checkbox, turn on the button
                    EnableStatistics = catalogItemNumFiles > 0;
                    StatsCaption = LASPropertyPagesRes.Calculate;

                    }
                }
            // now, populate returns
            Analyst3DDatasetUtils.LasUtils.LoadReturnsStats(propertySet, ReturnsCollection, _returnsCollectionLock);

            // then class codes
            Analyst3DDatasetUtils.LasUtils.LoadClassCodesStats(propertySet, ClassCodesCollection, _classCodesCollectionLock);

            // then attributes
            Analyst3DDatasetUtils.LasUtils.LoadAttributesStats(propertySet, AttributesCollection, _attributesCollectionLock);

            // then class flags
            if (propertySet.ContainsKey("SPECIAL_POINTS"))
                {
                // The value is expected as a two-dimensional object array, with rows indexed by
                // the first dimension and columns by the second. Any other type yields null from
                // the cast and is skipped.
                var flagsArray = propertySet.GetValue("SPECIAL_POINTS") as object[,];
                if (flagsArray != null)
                    {
                    lock (_classFlagsCollectionLock)
                    {
                        string convertedValue = null;
                        long lFlagVal = 1;

                        // Every row produces one item, even when all its cells are null. Null
                        // cells leave that column unset on the item.
                        for (int row = 0; row < flagsArray.GetLength(0); row++)
                        {
                            var classFlag = new StatsClassFlagItem();
                            for (int col = 0; col < flagsArray.GetLength(1); col++)
                            {
                                if (flagsArray[row, col] != null)
                                {
                                    convertedValue = Convert.ToString(flagsArray[row, col]);
                                    if (col == 0) // map the first collection to the friendly name
                                    {
                                        // Column 0 holds a numeric flag value that is cast to
                                        // LasClassFlag and replaced by its label. If the text does
                                        // not parse as a long, the raw text is kept. Example: a
                                        // cell holding 2 becomes the label for flag value 2.
                                        if (long.TryParse(convertedValue, out lFlagVal))
                                        {
                                            convertedValue = Analyst3DDatasetUtils.LasUtils.GetClassFlagLabel((LasClassFlag)lFlagVal);
                                        }
                                    }
                                        
                                    classFlag.SetPropsFromIndex(col, convertedValue);
                                }
                            }
                            // Adding happens inside the lock taken above, like every other write
                            // to this collection.
                            ClassFlagsCollection.Add(classFlag);
                        }
                    }
                    }
                }

            // The note is chosen in priority order. A positive NUM_BAD_FILES count comes first,
            // then the two flags from GetStatsStatus, and otherwise the note is empty.
            if (ShowStatsStatusCtrls)
                {
                int catalogItemNumBadFiles = 0;
                if (propertySet.ContainsKey("NUM_BAD_FILES"))
                    catalogItemNumBadFiles = Convert.ToInt32(propertySet.GetValue("NUM_BAD_FILES"));

                if (catalogItemNumBadFiles > 0)
                    {
                    StatusNotes = string.Format(LASPropertyPagesRes.StatsNotes, catalogItemNumBadFiles);
                    }
                else if (bExistsStatsMDCS & bStatsMDCSUpToDate)
                    {
                    StatusNotes = LASPropertyPagesRes.StatsNotesOutOfDate; 
                    }
                else if (bExistsStatsMDCS)
                    {
                    StatusNotes = LASPropertyPagesRes.StatsNotesUpToDate; 
                    }
                else // no stats at all
                    {
                    StatusNotes = string.Empty; 
                    }
                }
            }


        internal void SetIsModified(bool modified)
            {
            // IsModified changes only while tracking applies. When a LAS file is selected, calls
            // are ignored and the page is not marked dirty from here.
            if (TrackingIsModifiedFlag)
                IsModified = modified;
            }

        #region Helpers

        private bool TrackingIsModifiedFlag
            {
            // Evaluated from the current application state on every read, so the result follows
            // the state at the moment of the call.
            get
                {
                // the modified flag is not tracked for a selected LAS file
                return !FrameworkApplication.State.Contains("esri_project_lasFileSelected");
                }
            }

        #endregion Helpers

        }
    /// <summary>
    /// One name/value row. ShowExpander starts false and ExpandedCollection starts empty. The
    /// properties raise no change notifications, so a bound view sees only values set before
    /// binding.
    /// </summary>
    internal class FileDetailsGeneralItem
        {

        private ObservableCollection<FileDetailsGeneralExpandedItem> _expandedCollection
            = new ObservableCollection<FileDetailsGeneralExpandedItem>();

        public FileDetailsGeneralItem(string name, string value)
            {
            ShowExpander = false;
            Name = name;
            Value = value;
            }

        public bool ShowExpander { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }

        public ObservableCollection<FileDetailsGeneralExpandedItem> ExpandedCollection
            {
            get { return _expandedCollection; }
            set { _expandedCollection = value; }
            }
        }

    /// <summary>
    /// The element type of FileDetailsGeneralItem.ExpandedCollection: a name/value pair set in the
    /// constructor, with plain properties that raise no change notifications.
    /// </summary>
    internal class FileDetailsGeneralExpandedItem
        {
        public FileDetailsGeneralExpandedItem(string expandedName, string expandedValue)
            {
            ExpandedName = expandedName;
            ExpandedValue = expandedValue;
            }

        public string ExpandedName { get; set; }
        public string ExpandedValue { get; set; }

        }
    }
