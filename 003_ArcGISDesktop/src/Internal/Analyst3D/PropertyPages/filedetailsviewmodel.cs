/*
 * Backs a property page that shows details and statistics for one LAS file of a dataset, picked by
 * its index. InitializeAsync shows the view and calls CalculateProperties. CalculateProperties
 * fetches a native property set for the file through the parent page's dataset and sets the
 * statistics action state. It then fills five bound collections: the general rows here, and the
 * class code, extent, returns and attribute rows through LasUtils. CalculateStatistics asks the
 * dataset helper to compute statistics for this file, then reloads through CalculateProperties and
 * marks the parent page modified. Each collection is paired with its own lock so WPF bindings
 * tolerate changes made off the UI thread while that lock is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.UI;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Extensions;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    /// <summary>
    /// The parent LasFilesViewModel supplies the dataset, the schema and the modified flag; with a
    /// null parent both loading methods return at once and nothing changes.
    /// </summary>
    internal class FileDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// These two backing fields are also written by LoadExtentStats through out parameters,
        /// which bypasses the setters below.
        /// </summary>
        private string _xyLinearUnit = "";
        private string _zUnit = "";
        private bool _showView;
        private string _statsCaption = "";
        private readonly LasFilesViewModel _parentPageVM;
        private bool _enableStatistics;
        private bool _forceRecalculate;
        private bool _enableForceRecalculate;
        private readonly RelayCommand _calculateStatisticsCmd;

        /// <summary>
        /// There is one lock per collection. Each is registered with WPF in the constructor and is
        /// either taken by LoadGeneralStats or handed to the LasUtils loader for the matching
        /// collection, so writes and binding reads share the same lock.
        /// </summary>
        private readonly object _generalCollectionLock = new object();
        private readonly object _classCodesCollectionLock = new object();
        private readonly object _extentCollectionLock = new object();
        private readonly object _returnsCollectionLock = new object();
        private readonly object _attributesCollectionLock = new object();

        public ObservableCollection<FileDetailsGeneralItem> GeneralCollection { get; } = new ObservableCollection<FileDetailsGeneralItem>();

        public ObservableCollection<StatsClassCodeItem> ClassCodesCollection { get; } = new ObservableCollection<StatsClassCodeItem>();

        public ObservableCollection<ExtentItem> ExtentCollection { get; } = new ObservableCollection<ExtentItem>();

        public ObservableCollection<StatsReturnItem> ReturnsCollection { get; } = new ObservableCollection<StatsReturnItem>();

        public ObservableCollection<StatsAttributeItem> AttributesCollection { get; } = new ObservableCollection<StatsAttributeItem>();

        public FileDetailsViewModel(long fileIndex, Item projectItem, LasFilesViewModel parentPageVM)
        {
            FileIndex = fileIndex;

            _parentPageVM = parentPageVM;

            // EnableCollectionSynchronization makes WPF take the given lock when it reads the
            // collection, so any code that changes a collection from a worker thread must hold
            // that same lock.
            BindingOperations.EnableCollectionSynchronization(GeneralCollection, _generalCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ClassCodesCollection, _classCodesCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ExtentCollection, _extentCollectionLock);
            BindingOperations.EnableCollectionSynchronization(ReturnsCollection, _returnsCollectionLock);
            BindingOperations.EnableCollectionSynchronization(AttributesCollection, _attributesCollectionLock);

            // The command runs CalculateStatistics and its can-execute check always returns true.
            _calculateStatisticsCmd = new RelayCommand(() => CalculateStatistics(), () => true, false, false);
        }
        /// <summary>
        /// The finalizer disconnects the command; it runs only when the garbage collector collects
        /// this instance, not when the page closes.
        /// </summary>
        ~FileDetailsViewModel()
        {
            _calculateStatisticsCmd.Disconnect();
        }

        public bool ShowView
        {
            get { return _showView; }
            set { SetProperty(ref _showView, value, () => ShowView); }
        }

        public long FileIndex { get; }

        public string XYLinearUnit
        {
            get { return _xyLinearUnit; }
            private set { SetProperty(ref _xyLinearUnit, value, () => XYLinearUnit); }
        }

        public string ZUnit
        {
            get { return _zUnit; }
            private set { SetProperty(ref _zUnit, value, () => ZUnit); }
        }

        public bool EnableStatistics
        {
            get { return _enableStatistics; }
            private set { SetProperty(ref _enableStatistics, value, () => EnableStatistics); }
        }

        public string StatsCaption
        {
            get { return _statsCaption; }
            private set { SetProperty(ref _statsCaption, value, () => StatsCaption); }
        }

        public bool ForceRecalculate
        {
            get { return _forceRecalculate; }
            set
            {
                SetProperty(ref _forceRecalculate, value, () => ForceRecalculate);
                // EnableStatistics follows this value, so ticking the force option enables the
                // statistics action and unticking it disables the action again.
                EnableStatistics = ForceRecalculate;
            }
        }

        public bool EnableForceRecalculate
        {
            get { return _enableForceRecalculate; }
            set { SetProperty(ref _enableForceRecalculate, value, () => EnableForceRecalculate); }
        }

        public ICommand CalculateStatisticsCmd
        {
            get { return _calculateStatisticsCmd; }
        }

        /// <summary>
        /// Computes statistics for this file only, passing ForceRecalculate and a cancelable
        /// progress dialog to the dataset helper. A non-null result triggers a reload of every
        /// collection and marks the parent page modified; a null result leaves the page as it is.
        /// Any exception is written to trace output and not rethrown, so the command's caller sees
        /// no failure.
        /// </summary>
        internal async Task CalculateStatistics()
        {
            if (_parentPageVM == null)
            {
                return;
            }

            try
            {
                CancelableProgressorSource actionProgressorSource = new CancelableProgressorSource(
                    new ProgressDialog(LASPropertyPagesRes.CalculateStatistics, LASPropertyPagesRes.CancelCalculation, false));
                if (actionProgressorSource == null)
                {
                    throw new Exception("unable to create progress dialog");
                }

                // The helper takes an array of indices; this page always sends exactly one.
                long[] fileIndices = { FileIndex };
                INativePropertySet result = await Analyst3DDatasetHelper.CalculateLasFilesDetailsStatisticsAsync(
                    _parentPageVM.DatasetInterop, fileIndices, ForceRecalculate, actionProgressorSource.Progressor);

                if (result != null)
                {
                    await CalculateProperties();
                    _parentPageVM.SetIsModified(true);

                    // ERROR_FILES lists the indices of files whose statistics failed, and they are
                    // shown together in one warning box.
                    if (result.ContainsKey("ERROR_FILES"))
                    {
                        object[] fileList = ((IEnumerable)result.GetValue("ERROR_FILES")).Cast<object>().ToArray();
                        if (fileList != null && fileList.GetLength(0) > 0)
                        {
                            string errorFileIndices = LASPropertyPagesRes.ErrorStatsFileIndices;
                            // Each index is appended, followed by a comma unless it is the last.
                            // The check runs after appending and stops once i passes 50. With 60
                            // failed files, indices 0 through 51 are written (52 numbers, the last
                            // also followed by a comma), then an ellipsis and the too-many-files
                            // text. With 3 files the text is the prefix plus "a, b, c".
                            for (int i = 0; i < fileList.GetLength(0); i++)
                            {
                                // Convert.ToInt64 throws on a non-numeric entry; that exception
                                // lands in the catch below and no box is shown.
                                errorFileIndices += Convert.ToInt64(fileList[i]);
                                if (i < fileList.GetLength(0) - 1)
                                {
                                    errorFileIndices += ", ";
                                }

                                if (i > 50)
                                {
                                    errorFileIndices += "... ";
                                    errorFileIndices += LASPropertyPagesRes.ErrorStatsTooManyFiles;
                                    break;
                                }
                            }
                            DialogManager.ShowMessageBox(errorFileIndices, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("--------> FileDetailsViewModel : Failed when calculating statistics: \n" + ex);
            }
        }

        /// <summary>
        /// The view is shown before the first load. CalculateProperties sets ShowView back to
        /// false on failure, and it then stays hidden.
        /// </summary>
        internal async Task InitializeAsync()
        {
            ShowView = true;

            await CalculateProperties();
    }

    /// <summary>
    /// Fetches the file's property set without a progressor and refills the page from it. A
    /// retrieval failure or a null set hides the view and returns before any flag changes.
    /// Otherwise the flags follow LasUtils.GetStatsStatus. With existing statistics properties, the
    /// force option is offered, the action is enabled only if statistics are calculated, and the
    /// caption reads Update. Without them the action is enabled and reads Calculate. A failure
    /// while filling the collections hides the view, but rows already loaded stay.
    /// </summary>
    internal async Task CalculateProperties()
        {
            if (_parentPageVM == null)
            {
                return;
            }

            INativePropertySet propertySet;
            try
            {
                propertySet = await Analyst3DDatasetHelper.GetLasFileDetailsStatsAsync(_parentPageVM.DatasetInterop, FileIndex, Progressor.None);
            }
            catch (Exception ex)
            {
                ShowView = false;
                Trace.WriteLine("--------> LAS FileDetailsViewModel : Initialize failed, exception while retrieving LAS file details properties: \n" + ex);
                return;
            }

            if (propertySet == null)
            {
                ShowView = false;
                return;
            }

            (bool existsStatProps, bool statsCalculated) = LasUtils.GetStatsStatus(propertySet);

            // Both flags are cleared first; clearing ForceRecalculate also clears
            // EnableStatistics, which the branch below then sets again.
            EnableForceRecalculate = false;
            ForceRecalculate = false;

            if (existsStatProps)
            {
                EnableForceRecalculate = true;
                EnableStatistics = statsCalculated;
                StatsCaption = LASPropertyPagesRes.Update;
            }
            else
            {
                EnableStatistics = true;
                StatsCaption = LASPropertyPagesRes.Calculate;
            }

            try
            {
                LoadGeneralStats(propertySet);

                // The schema is fetched before class codes because LoadClassCodesStats takes it as
                // input; the general stats above need no schema.
                LasSchema lasSchema = await _parentPageVM.GetLasSchemaForDatasetPropertyPage();
                LasUtils.LoadClassCodesStats(propertySet, ClassCodesCollection, _classCodesCollectionLock, lasSchema);

                // The units go straight into the backing fields, so change notifications are
                // raised by hand below; without them bound unit labels keep showing the old text.
                LasUtils.LoadExtentStats(propertySet, ExtentCollection, _extentCollectionLock, out _xyLinearUnit, out _zUnit);
                NotifyPropertyChanged("XYLinearUnit");
                NotifyPropertyChanged("ZUnit");

                LasUtils.LoadReturnsStats(propertySet, ReturnsCollection, _returnsCollectionLock);

                LasUtils.LoadAttributesStats(propertySet, AttributesCollection, _attributesCollectionLock);

            }
            catch (Exception ex)
            {
                ShowView = false;
                Trace.WriteLine("--------> LAS FileDetailsViewModel : Initialize failed, exception while populating LAS file details properties: \n" + ex);
            }
        }

        /// <summary>
        /// Adds or updates the general row named uiSetKey with the value under nativeSetKey
        /// converted to a string, and returns that row. When the key is absent it returns null and
        /// touches nothing, so a row from an earlier load keeps its old value.
        /// </summary>
        FileDetailsGeneralItem AssignDetailsGeneralItem(INativePropertySet propertySet, string nativeSetKey, string uiSetKey)
        {
            if (propertySet.ContainsKey(nativeSetKey))
            {
                return UpdateDetailsGeneralItem(uiSetKey, (Convert.ToString(propertySet.GetValue(nativeSetKey)) ?? ""));
            }
            return null;
        }

        /// <summary>
        /// Matches rows by display name with an ordinal comparison. An existing row is updated in
        /// place, so its position and expanded children survive a refresh; otherwise a new row is
        /// appended at the end. Two keys mapped to the same display name share one row, and the
        /// later value wins.
        /// </summary>
        FileDetailsGeneralItem UpdateDetailsGeneralItem(string name, string itemValue)
        {
            FileDetailsGeneralItem item = GeneralCollection.FirstOrDefault(x => string.Equals(name, x.Name));
            if (item != null)
            {
                item.Value = itemValue;
            }
            else
            {
                item = new FileDetailsGeneralItem(name, itemValue);
                GeneralCollection.Add(item);
            }
            return item;
        }

        /// <summary>
        /// Writes the child entry only when the key exists; an absent key adds nothing.
        /// </summary>
        void AssignDetailsGeneralExpandedItem(INativePropertySet propertySet, FileDetailsGeneralItem item, string nativeSetKey, string uiSetKey)
        {
            if (propertySet.ContainsKey(nativeSetKey))
            {
                UpdateDetailsGeneralExpandedItem(item, uiSetKey, (Convert.ToString(propertySet.GetValue(nativeSetKey)) ?? ""));
            }
        }

        /// <summary>
        /// Uses the same add-or-update rule as general rows, applied to one item's expanded child
        /// entries and matched by child name.
        /// </summary>
        void UpdateDetailsGeneralExpandedItem(FileDetailsGeneralItem item, string name, string itemValue)
        {
            FileDetailsGeneralExpandedItem expandedItem = item.ExpandedCollection.FirstOrDefault(x => string.Equals(name, x.ExpandedName));
            if (expandedItem != null)
            {
                expandedItem.ExpandedValue = itemValue;
            }
            else
            {
                expandedItem = new FileDetailsGeneralExpandedItem(name, itemValue);
                item.ExpandedCollection.Add(expandedItem);
            }
        }

        /// <summary>
        /// Fills GeneralCollection while holding its lock. Rows are created in the order of the
        /// calls below on the first load, and later loads update them where they already are.
        /// </summary>
        void LoadGeneralStats(INativePropertySet propertySet)
        {
            // general file details
            lock (_generalCollectionLock)
            {
                AssignDetailsGeneralItem(propertySet, "NAME", LASPropertyPagesRes.Name);
                AssignDetailsGeneralItem(propertySet, "VERSION", LASPropertyPagesRes.Version);
                AssignDetailsGeneralItem(propertySet, "ZLAS_VERSION", LASPropertyPagesRes.ZLasVersion);
                AssignDetailsGeneralItem(propertySet, "POINT_COUNT", LASPropertyPagesRes.PointCount);
                AssignDetailsGeneralItem(propertySet, "FILE_SIZE", LASPropertyPagesRes.FileSize);
                AssignDetailsGeneralItem(propertySet, "UNCOMPRESSED_FILE_SIZE", LASPropertyPagesRes.UncompressedDataSizeLabel.TrimEnd(':'));

                // The raw value is written first and then replaced by Yes or No under the same row
                // name.
                AssignDetailsGeneralItem(propertySet, "REARRANGED", LASPropertyPagesRes.IsArranged);
                if (propertySet.ContainsKey("REARRANGED"))
                {
                    string arrangedString = Convert.ToBoolean(propertySet.GetValue("REARRANGED")) ? LASPropertyPagesRes.Yes : LASPropertyPagesRes.No;
                    UpdateDetailsGeneralItem(LASPropertyPagesRes.IsArranged, arrangedString);
                }

                // XY coordinate system
                FileDetailsGeneralItem projectionItem = AssignDetailsGeneralItem(propertySet, "SPATIAL_REF", LASPropertyPagesRes.XYCoordinateSystem);
                if (projectionItem != null)
                {
                    // Children are rebuilt from scratch on every load; clearing first stops
                    // entries from an earlier load from piling up, since new names would otherwise
                    // be appended.
                    projectionItem.ExpandedCollection.Clear();

                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_NAME", LASPropertyPagesRes.Projection);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_WKID", LASPropertyPagesRes.WKID);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_PREV_WKID", LASPropertyPagesRes.PreviousWKID);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_AUTHORITY_NAME", LASPropertyPagesRes.Authority);

                    if (propertySet.ContainsKey("PROJECTION_PARAMS"))
                    {
                        // PROJECTION_PARAMS is read as a two-dimensional array, with the parameter
                        // name in column 0 and its value in column 1, giving one child per row; a
                        // value of any other shape is ignored.
                        if (propertySet.GetValue("PROJECTION_PARAMS") is object[,] projectionParams)
                        {
                            for (int parameterIndex = 0; parameterIndex < projectionParams.GetLength(0); parameterIndex++)
                            {
                                UpdateDetailsGeneralExpandedItem(projectionItem, Convert.ToString(projectionParams[parameterIndex, 0]), Convert.ToString(projectionParams[parameterIndex, 1]));
                            }
                        }
                    }

                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_LINEAR_UNIT", LASPropertyPagesRes.LinearUnit);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_DATUM", LASPropertyPagesRes.Datum);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_DATUM_WKID", LASPropertyPagesRes.DatumWKID);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_DATUM_PREV_WKID", LASPropertyPagesRes.DatumPreviousWKID);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_DATUM_AUTHORITY_NAME", LASPropertyPagesRes.DatumAuthority);

                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_PRIME_MERIDIAN", LASPropertyPagesRes.PrimeMeridian);
                    AssignDetailsGeneralExpandedItem(propertySet, projectionItem, "PROJECTION_ANGULAR_UNIT", LASPropertyPagesRes.AngularUnit);

                    // NO_PROJECTION adds a child stating it, and the line below hides the
                    // expander; children added above stay in the collection but are not shown
                    // through the expander.
                    if (propertySet.ContainsKey("NO_PROJECTION"))
                    {
                        UpdateDetailsGeneralExpandedItem(projectionItem, LASPropertyPagesRes.XYCoordinateSystem, LASPropertyPagesRes.NoProjection);
                    }

                    projectionItem.ShowExpander = !(propertySet.ContainsKey("NO_PROJECTION"));
                }
                else
                {
                    // Without SPATIAL_REF the row itself shows the no-projection text.
                    UpdateDetailsGeneralItem(LASPropertyPagesRes.XYCoordinateSystem, LASPropertyPagesRes.NoProjection);
                }

                // Z coordinate system
                FileDetailsGeneralItem vcsItem = AssignDetailsGeneralItem(propertySet, "VCS_NAME", LASPropertyPagesRes.ZCoordinateSystem);
                if (vcsItem != null)
                {
                    vcsItem.ExpandedCollection.Clear();

                    AssignDetailsGeneralExpandedItem(propertySet, vcsItem, "VCS_WKID", LASPropertyPagesRes.VerticalWKID);
                    AssignDetailsGeneralExpandedItem(propertySet, vcsItem, "VCS_AUTHORITY_NAME", LASPropertyPagesRes.VerticalAuthority);
                    if (propertySet.ContainsKey("VCS_POSITIVE_DIRECTION"))
                    {
                        // Any value above zero reads as positive up, and zero or negatives read as
                        // positive down. The value must fit in Int16, or Convert throws and the
                        // caller's catch hides the view.
                        string directionString = Convert.ToInt16(propertySet.GetValue("VCS_POSITIVE_DIRECTION")) > 0 ? LASPropertyPagesRes.PositiveUp : LASPropertyPagesRes.PositiveDown;
                        UpdateDetailsGeneralExpandedItem(vcsItem, LASPropertyPagesRes.VerticalDirection, directionString);
                    }
                    AssignDetailsGeneralExpandedItem(propertySet, vcsItem, "VCS_VERTICAL_SHIFT", LASPropertyPagesRes.VerticalShift);
                    AssignDetailsGeneralExpandedItem(propertySet, vcsItem, "VCS_LINEAR_UNIT", LASPropertyPagesRes.VerticalLinearUnit);
                    AssignDetailsGeneralExpandedItem(propertySet, vcsItem, "VCS_DATUM", LASPropertyPagesRes.VerticalDatum);

                    if (propertySet.ContainsKey("NO_PROJECTION"))
                    {
                        UpdateDetailsGeneralExpandedItem(vcsItem, LASPropertyPagesRes.ZCoordinateSystem, LASPropertyPagesRes.NoProjection);
                    }

                    vcsItem.ShowExpander = !(propertySet.ContainsKey("NO_PROJECTION"));
                }
                else
                {
                    UpdateDetailsGeneralItem(LASPropertyPagesRes.ZCoordinateSystem, LASPropertyPagesRes.NoProjection);
                }

                AssignDetailsGeneralItem(propertySet, "DATE", LASPropertyPagesRes.DateCreated);
                AssignDetailsGeneralItem(propertySet, "OFFSET", LASPropertyPagesRes.XYZOffsets);
                AssignDetailsGeneralItem(propertySet, "KEY_POINTS", LASPropertyPagesRes.ModelKeyPoints);
                AssignDetailsGeneralItem(propertySet, "SYNTHETIC_POINTS", LASPropertyPagesRes.SyntheticPoints);
                AssignDetailsGeneralItem(propertySet, "OVERLAP_POINTS", LASPropertyPagesRes.OverlayPoints);
                AssignDetailsGeneralItem(propertySet, "WITHHELD_POINTS", LASPropertyPagesRes.WithheldPoints);
                if (propertySet.ContainsKey("HAS_RGB"))
                {
                    string rgbString = Convert.ToBoolean(propertySet.GetValue("HAS_RGB")) ? LASPropertyPagesRes.Yes : LASPropertyPagesRes.No;
                    UpdateDetailsGeneralItem(LASPropertyPagesRes.HasRGB, rgbString);
                }
                // When HAS_GPS_TIME is present, the row text comes from GPS_TIME_STANDARD: true
                // gives the standard label, false the weekly one. Without HAS_GPS_TIME the row
                // reads No.
                if (propertySet.ContainsKey("HAS_GPS_TIME"))
                {
                    string timeString = Convert.ToBoolean(propertySet.GetValue("GPS_TIME_STANDARD")) ? LASPropertyPagesRes.GPSTimeStandard : LASPropertyPagesRes.GPSTimeWeekly;
                    UpdateDetailsGeneralItem(LASPropertyPagesRes.HasGPSTime, timeString);
                }
                else
                {
                    UpdateDetailsGeneralItem(LASPropertyPagesRes.HasGPSTime, LASPropertyPagesRes.No);
                }

                AssignDetailsGeneralItem(propertySet, "SYSTEM_ID", LASPropertyPagesRes.SystemID);
                AssignDetailsGeneralItem(propertySet, "SOFTWARE", LASPropertyPagesRes.GeneratingSoftware);
                AssignDetailsGeneralItem(propertySet, "PROJECT_ID", LASPropertyPagesRes.ProjectID);
                AssignDetailsGeneralItem(propertySet, "FILE_SOURCE_ID", LASPropertyPagesRes.FileSourceID);

                // VLRs
                FileDetailsGeneralItem vlrItem = AssignDetailsGeneralItem(propertySet, "VLR_COUNT", LASPropertyPagesRes.VLRCount);
                if (vlrItem != null)
                {
                    vlrItem.ExpandedCollection.Clear();

                    if (propertySet.ContainsKey("VLR_STATS"))
                    {
                        if (propertySet.GetValue("VLR_STATS") is object[,] vlrStats)
                        {
                            // Each VLR_STATS row becomes a child named from column 0, with the
                            // ID-and-size label followed by column 1; rows with the same name
                            // collapse into one child.
                            for (int statIndex = 0; statIndex < vlrStats.GetLength(0); statIndex++)
                            {
                                UpdateDetailsGeneralExpandedItem(vlrItem, Convert.ToString(vlrStats[statIndex, 0]), LASPropertyPagesRes.IDAndSize + Convert.ToString(vlrStats[statIndex, 1]));
                            }
                        }
                    }

                    // The over-limit note is added as a child with an empty name.
                    if (propertySet.ContainsKey("VLR_OVER_LIMIT"))
                    {
                        if (Convert.ToBoolean(propertySet.GetValue("VLR_OVER_LIMIT")))
                        {
                            UpdateDetailsGeneralExpandedItem(vlrItem, "", LASPropertyPagesRes.VLROverlimit);
                        }
                    }

                    // The expander appears only when at least one child was added.
                    vlrItem.ShowExpander = vlrItem.ExpandedCollection.Count > 0;
                }

                // EVLRs
                FileDetailsGeneralItem evlrItem = AssignDetailsGeneralItem(propertySet, "EVLR_COUNT", LASPropertyPagesRes.EVLRCount);
                // EVLR rows follow the same rules as the VLR rows above, including the same
                // over-limit text.
                if (evlrItem != null)
                {
                    evlrItem.ExpandedCollection.Clear();

                    if (propertySet.ContainsKey("EVLR_STATS"))
                    {
                        if (propertySet.GetValue("EVLR_STATS") is object[,] evlrStats)
                        {
                            for (int statIndex = 0; statIndex < evlrStats.GetLength(0); statIndex++)
                            {
                                UpdateDetailsGeneralExpandedItem(evlrItem, Convert.ToString(evlrStats[statIndex, 0]), LASPropertyPagesRes.IDAndSize + Convert.ToString(evlrStats[statIndex, 1]));
                            }
                        }
                    }

                    if (propertySet.ContainsKey("EVLR_OVER_LIMIT"))
                    {
                        if (Convert.ToBoolean(propertySet.GetValue("EVLR_OVER_LIMIT")))
                        {
                            UpdateDetailsGeneralExpandedItem(evlrItem, "", LASPropertyPagesRes.VLROverlimit);
                        }
                    }

                    evlrItem.ShowExpander = evlrItem.ExpandedCollection.Count > 0;
                }
            }
        }
    }
}
