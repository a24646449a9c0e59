/*
 * Backs the historical traffic sub page of the network dataset traffic settings property page,
 * where the user picks a traffic profiles table, its first and last time slice fields, the slice
 * duration and start time, and a streets-profiles join table with a free-flow field, its units and
 * one profile ID field per weekday. InitializeSubPage reads the TrafficData model from
 * NetworkDatasetSchemaProps into bindable properties and builds the candidate table and field
 * lists. Once ParentPage.IsInitialized is true, most property setters write the new value back
 * into that TrafficData, refresh the dependent field lists and call SetModified.
 * UpdateDerivedValues recomputes the slice totals and finish time. UpdateStatus and Validate turn
 * the result into a message and a validity flag.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class TrafficSettingsHistoricalTrafficSubPage : TrafficSettingsSubPageBase
    {
        /// <summary>
        /// Runs before any instance field initializer, so DefaultDateTime already holds 1 January
        /// 2000 when _firstTimeSliceStartTime and _lastTimeSliceFinishTime take it as their
        /// starting value.
        /// </summary>
        static TrafficSettingsHistoricalTrafficSubPage()
        {
            DefaultDateTime = new System.DateTime(2000, 1, 1);
        }   // static constructor

        /// <summary>
        /// Registers this sub page with the base class under
        /// TrafficSettingsItemType.HistoricalTraffic, which is also the key other code would pass
        /// to ParentPage.GetSubPage. The header text comes from the resource string.
        /// </summary>
        public TrafficSettingsHistoricalTrafficSubPage(TrafficSettingsPropertyPage parentPage)
            : base(TrafficSettingsItemType.HistoricalTraffic, parentPage,
                  ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes.HistoricalTrafficSubPageHeaderWithAccessKey)
        {
            if (FrameworkApplication.TestMode)
            {
            }
        }   // constructor

        #region Overrides

        /// <summary>
        /// Runs after base initialization. Order matters here: each table name and its selected
        /// field names are assigned before the matching Refresh method runs, because the refresh
        /// looks the table up by name and keeps a field only if it is still among the new
        /// candidates.
        /// </summary>
        internal override void InitializeSubPage()
        {
            base.InitializeSubPage();
            // An unsupported parent page leaves every property at its default; the candidate table
            // arrays are then never assigned.
            if (this.ParentPage.IsUnsupported)
            {
                return;
            }

            TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;

            // Only source schemas whose GeometryType is mitaDorType.mitaDorNull are considered.
            // The two lists below filter this set by separate AuxiliarySchemaTypesFlag bits, so
            // one table can appear in both.
            NDSourceSchema[] candidateFeatureDataTables = [.. this.NetworkDatasetSchemaProps.DataSourceSchemaItemStructs.Where(s => s.GeometryType == mitaDorType.mitaDorNull)];
            // A table qualifies only if the historical-profiles-table bit is set in its flag word;
            // any other bits it carries are ignored.
            CandidateHistoricalTrafficProfilesTables = [.. candidateFeatureDataTables.Where(ts => (ts.AuxiliarySchemaTypesFlag & (int)esriNDSourceSchemaTypeEnum.esriNDSSTEnumHistoricalProfilesTable) == (int)esriNDSourceSchemaTypeEnum.esriNDSSTEnumHistoricalProfilesTable)];
            CandidateHistoricalTrafficProfilesTableNames = [.. CandidateHistoricalTrafficProfilesTables.Select(ts => ts.TableName)];

            SupportsSpeedUnitsDomain = this.NetworkDatasetSchemaProps.SupportsSpeedUnitsDomain;

            // The parent page owns the units domain. Setting the time flag and then its negation
            // makes exactly one of the two flags true, and that setter pushes the matching domain
            // into TrafficProfileDataUnitsDomain.
            UnitsDomain units = ParentPage.TrafficProfileDataUnitsDomain;
            IsTrafficProfileDataTimeUnitsDomain = units == UnitsDomain.Time;
            IsTrafficProfileDataSpeedUnitsDomain = !IsTrafficProfileDataTimeUnitsDomain;

            FirstTimeSliceFieldName = td.FirstTimeSliceFieldName;
            LastTimeSliceFieldName = td.LastTimeSliceFieldName;

            // Assigned before RefreshTrafficProfilesTableFieldNames, because
            // HistoricalTrafficProfilesTable resolves the table from this name.
            HistoricalTrafficProfilesTableName = td.ProfilesTableName;
            RefreshTrafficProfilesTableFieldNames();

            CandidateHistoricalTrafficStreetsProfilesJoinTables = [.. candidateFeatureDataTables.Where(ts => (ts.AuxiliarySchemaTypesFlag & (int)esriNDSourceSchemaTypeEnum.esriNDSSTEnumJoinTableHistorical) == (int)esriNDSourceSchemaTypeEnum.esriNDSSTEnumJoinTableHistorical)];
            CandidateHistoricalTrafficStreetsProfilesJoinTableNames = [.. CandidateHistoricalTrafficStreetsProfilesJoinTables.Select(ts => ts.TableName)];

            // The free-flow field is read from the speed or the travel-time column of the model,
            // depending on the domain just chosen.
            FreeflowFieldName = IsTrafficProfileDataSpeedUnitsDomain ? td.JoinTableBaseSpeedFieldName : td.JoinTableBaseTravelTimeFieldName;
            MinutesPerTimeSlice = td.TimeSliceDurationInMinutes;
            // Only the time of day is taken from the model and moved onto the managed epoch date.
            // The FirstTimeSliceStartTime setter reverses this onto the variant epoch, so the date
            // part is never carried between the two.
            System.DateTime base_datetime = DateTimeUtility.GetBaseManagedEpochDateTime();
            System.TimeSpan time = td.FirstTimeSliceStartTime.TimeOfDay;
            System.DateTime derived_datetime = base_datetime.Add(time);
            FirstTimeSliceStartTime = derived_datetime;

            esriNetworkAttributeUnits2 speedUnits = td.JoinTableBaseSpeedUnits;
            FreeflowSpeedUnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(speedUnits);
            esriNetworkAttributeUnits2 timeUnits = td.JoinTableBaseTravelTimeUnits;
            FreeflowTimeUnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(timeUnits);

            // A null descriptor list from the manager gives an empty collection rather than a null
            // one.
            CandidateFreeflowSpeedUnits = new System.Collections.ObjectModel.ObservableCollection<NetworkAttributeUnitsDescriptor>(NetworkAttributeUnitsEnumManager.SpeedNetworkAttributeUnitsDescriptors ?? System.Array.Empty<NetworkAttributeUnitsDescriptor>());
            CandidateFreeflowTimeUnits = new System.Collections.ObjectModel.ObservableCollection<NetworkAttributeUnitsDescriptor>(NetworkAttributeUnitsEnumManager.TimeNetworkAttributeUnitsDescriptors ?? System.Array.Empty<NetworkAttributeUnitsDescriptor>());

            // Assigned after FreeflowFieldName and the units, so the join-table refresh can keep
            // the existing free-flow selection if that field is still a valid candidate.
            HistoricalTrafficStreetsProfilesJoinTableName = td.JoinTableName;
            RefreshTrafficStreetsProfilesJoinTableFieldNames();

            int firstDayOfWeek = (CultureInfo.InvariantCulture.DateTimeFormat.FirstDayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
            System.DayOfWeek[] arrayDaysOfWeek = Enum.GetValues<System.DayOfWeek>();
            // Forces exactly one profile ID field name per DayOfWeek value (seven). For example, 9
            // names keep the first 7, and 5 names get 2 empty strings appended. The result is
            // written back into the model so later length checks against CountDaysOfWeek pass.
            string[] countryViewStreetsFieldNames = td.JoinTableProfileIDFieldNames ?? System.Array.Empty<string>();
            if (countryViewStreetsFieldNames.Length > arrayDaysOfWeek.Length)
            {
                countryViewStreetsFieldNames = [.. countryViewStreetsFieldNames.Take(arrayDaysOfWeek.Length)];
            }
            else if (countryViewStreetsFieldNames.Length < arrayDaysOfWeek.Length)
            {
                int mensurationsCount = arrayDaysOfWeek.Length - countryViewStreetsFieldNames.Length;
                string[] mensurations = [.. Enumerable.Repeat(string.Empty, mensurationsCount)];
                countryViewStreetsFieldNames = [.. countryViewStreetsFieldNames.Concat(mensurations)];
            }
            td.JoinTableProfileIDFieldNames = countryViewStreetsFieldNames;

            bool isEditable = NetworkDatasetSchemaProps.IsDatasetEditable;

            // Pairs each day with its field name by position, so entry i belongs to (DayOfWeek)i.
            TrafficStreetsProfileIDFieldAssignmentViewModel[] allAssignments = [.. arrayDaysOfWeek.Zip(countryViewStreetsFieldNames, (dow, fn) => new TrafficStreetsProfileIDFieldAssignmentViewModel(dow, fn, isEditable, this))];
            // Only the order of the view models is rotated for display. Each view model keeps its
            // own DayOfWeek, and td.JoinTableProfileIDFieldNames stays indexed by (int)DayOfWeek,
            // which UpdatedProfileIDAssignment relies on.
            ArrayUtility.Rotate(allAssignments, firstDayOfWeek);
            // The collection instance is cleared and refilled, not replaced, so existing bindings
            // to ProfileIDFieldAssignments keep working.
            ProfileIDFieldAssignments.Clear();
            ProfileIDFieldAssignments.AddRange(allAssignments);

            // Runs once the start time and the slice duration are both set, since the totals and
            // the finish time depend on them.
            UpdateDerivedValues();

            // The label is hidden first; UpdateStatus shows it again only if it sets a non-blank
            // message.
            ShowMessageLabel = false;
            UpdateStatus();
        }   // InitializeSubPage

        /// <summary>
        /// Detaches each per-day assignment view model from its items view. The assignments stay in
        /// ProfileIDFieldAssignments until the next InitializeSubPage clears and rebuilds them.
        /// </summary>
        internal override void UninitializeSubPage()
        {
            foreach (TrafficStreetsProfileIDFieldAssignmentViewModel assignment in ProfileIDFieldAssignments)
            {
                assignment.ItemsView = null;
            }

            if (FrameworkApplication.TestMode)
            {
            }
        }   // UninitializeSubPage

        #endregion Overrides

        #region Public Properties

        private bool _canEditItems = false;
        /// <summary>
        /// Set by UpdateStatus from the dataset's editability on every status pass.
        /// </summary>
        public bool CanEditItems
        {
            get
            {
                return _canEditItems;
            }
            set
            {
                SetProperty(ref _canEditItems, value, () => CanEditItems);
            }
        }   // CanEditItems property

        private bool _canUpdateTrafficFeedProps = false;
        public bool CanUpdateTrafficFeedProps
        {
            get
            {
                return _canUpdateTrafficFeedProps;
            }
            set
            {
                SetProperty(ref _canUpdateTrafficFeedProps, value, () => CanUpdateTrafficFeedProps);
            }
        }   // CanUpdateTrafficFeedProps property

        private bool _supportsSpeedUnitsDomain = false;
        /// <summary>
        /// Copied from NetworkDatasetSchemaProps during InitializeSubPage; nothing in this class
        /// writes it back.
        /// </summary>
        public bool SupportsSpeedUnitsDomain
        {
            get
            {
                return _supportsSpeedUnitsDomain;
            }
            set
            {
                SetProperty(ref _supportsSpeedUnitsDomain, value, () => SupportsSpeedUnitsDomain);
            }
        }   // SupportsSpeedUnitsDomain property

        private UnitsDomain _trafficProfileDataUnitsDomain = UnitsDomain.None;
        /// <summary>
        /// Single source for the free-flow field's meaning. On a change after initialization, the
        /// free-flow name goes into the speed or travel-time column of the model and the other
        /// column is cleared. For None, both are cleared. The value is then pushed to the parent
        /// page, and the join-table field lists are rebuilt because the allowed free-flow field
        /// types depend on the domain.
        /// </summary>
        public UnitsDomain TrafficProfileDataUnitsDomain
        {
            get
            {
                return _trafficProfileDataUnitsDomain;
            }
            set
            {
                if (SetProperty(ref _trafficProfileDataUnitsDomain, value, () => TrafficProfileDataUnitsDomain))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        string speedFieldName = string.Empty;
                        string timeFieldName = string.Empty;
                        switch (value)
                        {
                            case UnitsDomain.Speed:
                                speedFieldName = FreeflowFieldName;
                                break;
                            case UnitsDomain.Time:
                                timeFieldName = FreeflowFieldName;
                                break;
                        }
                        td.JoinTableBaseSpeedFieldName = speedFieldName;
                        td.JoinTableBaseTravelTimeFieldName = timeFieldName;

                        ParentPage.TrafficProfileDataUnitsDomain = value;
                        RefreshTrafficStreetsProfilesJoinTableFieldNames();

                        SetModified();
                    }
                }
            }
        }   // TrafficProfileDataUnitsDomain property

        private bool _isTrafficProfileDataSpeedUnitsDomain = false;
        /// <summary>
        /// Paired with IsTrafficProfileDataTimeUnitsDomain like radio buttons. Only a change to
        /// true selects the domain; a change to false does nothing, which relies on the partner
        /// flag being set true.
        /// </summary>
        public bool IsTrafficProfileDataSpeedUnitsDomain
        {
            get
            {
                return _isTrafficProfileDataSpeedUnitsDomain;
            }
            set
            {
                if (SetProperty(ref _isTrafficProfileDataSpeedUnitsDomain, value, () => IsTrafficProfileDataSpeedUnitsDomain))
                {
                    if (value)
                    {
                        TrafficProfileDataUnitsDomain = UnitsDomain.Speed;
                    }
                }
            }
        }   // IsTrafficProfileDataSpeedUnitsDomain property

        private bool _isTrafficProfileDataTimeUnitsDomain = false;
        public bool IsTrafficProfileDataTimeUnitsDomain
        {
            get
            {
                return _isTrafficProfileDataTimeUnitsDomain;
            }
            set
            {
                if (SetProperty(ref _isTrafficProfileDataTimeUnitsDomain, value, () => IsTrafficProfileDataTimeUnitsDomain))
                {
                    if (value)
                    {
                        TrafficProfileDataUnitsDomain = UnitsDomain.Time;
                    }
                }
            }
        }   // IsTrafficProfileDataTimeUnitsDomain property

        private string _historicalTrafficProfilesTableName = string.Empty;
        /// <summary>
        /// After initialization, a new name is stored in the model and the first and last slice
        /// field lists are rebuilt for the new table. IsDelaySetModified is true for the whole
        /// refresh and is reset in finally, so an exception, which is logged and not rethrown,
        /// cannot leave it set.
        /// </summary>
        public string HistoricalTrafficProfilesTableName
        {
            get
            {
                return _historicalTrafficProfilesTableName;
            }
            set
            {
                if (SetProperty(ref _historicalTrafficProfilesTableName, value, () => HistoricalTrafficProfilesTableName))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        td.ProfilesTableName = value;

                        try
                        {
                            IsDelaySetModified = true;
                            RefreshTrafficProfilesTableFieldNames();
                        }
                        catch (System.Exception ex)
                        {
                            ExceptionLogger.Log(ex);
                        }
                        finally
                        {
                            IsDelaySetModified = false;
                        }
                    }
                }
            }
        }   // HistoricalTrafficProfilesTableName property

        private string _historicalTrafficStreetsProfilesJoinTableName = string.Empty;
        /// <summary>
        /// Same pattern as the profiles table name, but the join-table field lists are rebuilt
        /// instead. The live traffic sub page is then asked to recompute its status, since the
        /// duplicate-table check in UpdateStatus compares this name with the live traffic table
        /// name.
        /// </summary>
        public string HistoricalTrafficStreetsProfilesJoinTableName
        {
            get
            {
                return _historicalTrafficStreetsProfilesJoinTableName;
            }
            set
            {
                if (SetProperty(ref _historicalTrafficStreetsProfilesJoinTableName, value, () => HistoricalTrafficStreetsProfilesJoinTableName))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        td.JoinTableName = value;

                        try
                        {
                            IsDelaySetModified = true;
                            RefreshTrafficStreetsProfilesJoinTableFieldNames();
                        }
                        catch (System.Exception ex)
                        {
                            ExceptionLogger.Log(ex);
                        }
                        finally
                        {
                            IsDelaySetModified = false;
                        }

                        ParentPage.GetSubPage(TrafficSettingsItemType.LiveTraffic).UpdateStatus();
                    }
                }
            }
        }   // HistoricalTrafficStreetsProfilesJoinTableName property

        private string _firstTimeSliceFieldName = string.Empty;
        /// <summary>
        /// A new first slice field changes which fields can be the last slice, so the last-field
        /// candidates and the derived totals are recomputed before marking the page modified.
        /// </summary>
        public string FirstTimeSliceFieldName
        {
            get
            {
                return _firstTimeSliceFieldName;
            }
            set
            {
                if (SetProperty(ref _firstTimeSliceFieldName, value, () => FirstTimeSliceFieldName))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        td.FirstTimeSliceFieldName = value;
                        RefreshLastStartTimeField();

                        SetModified();
                    }
                }
            }
        }   // FirstTimeSliceFieldName property

        private string _lastTimeSliceFieldName = string.Empty;
        /// <summary>
        /// The last slice field decides the slice count, so the derived totals are recomputed after
        /// the model is updated.
        /// </summary>
        public string LastTimeSliceFieldName
        {
            get
            {
                return _lastTimeSliceFieldName;
            }
            set
            {
                if (SetProperty(ref _lastTimeSliceFieldName, value, () => LastTimeSliceFieldName))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        td.LastTimeSliceFieldName = value;
                        UpdateDerivedValues();

                        SetModified();
                    }
                }
            }
        }   // LastTimeSliceFieldName property

        private int _totalNumberOfTimeSlices = 0;
        /// <summary>
        /// Derived only, in UpdateDerivedValues; the setter just raises change notification.
        /// </summary>
        public int TotalNumberOfTimeSlices
        {
            get
            {
                return _totalNumberOfTimeSlices;
            }
            set
            {
                SetProperty(ref _totalNumberOfTimeSlices, value, () => TotalNumberOfTimeSlices);
            }
        }   // TotalNumberOfTimeSlices property

        private int _minutesPerTimeSlice = 0;
        /// <summary>
        /// User-editable slice duration. After initialization it goes to
        /// td.TimeSliceDurationInMinutes and feeds TotalMinutesOfAllTimeSlices through
        /// UpdateDerivedValues.
        /// </summary>
        public int MinutesPerTimeSlice
        {
            get
            {
                return _minutesPerTimeSlice;
            }
            set
            {
                if (SetProperty(ref _minutesPerTimeSlice, value, () => MinutesPerTimeSlice))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        td.TimeSliceDurationInMinutes = value;
                        UpdateDerivedValues();

                        SetModified();
                    }
                }
            }
        }   // MinutesPerTimeSlice property

        private int _maxMinutesPerTimeSlice = 0;
        /// <summary>
        /// Derived upper bound for MinutesPerTimeSlice: a day's minutes divided by the slice count.
        /// Nothing here enforces it.
        /// </summary>
        public int MaxMinutesPerTimeSlice
        {
            get
            {
                return _maxMinutesPerTimeSlice;
            }
            set
            {
                SetProperty(ref _maxMinutesPerTimeSlice, value, () => MaxMinutesPerTimeSlice);
            }
        }   // MaxMinutesPerTimeSlice property

        private int _totalMinutesOfAllTimeSlices = 0;
        /// <summary>
        /// Slice count times slice duration. UpdateStatus reports an error when this exceeds a day,
        /// or when the start time plus this value passes midnight.
        /// </summary>
        public int TotalMinutesOfAllTimeSlices
        {
            get
            {
                return _totalMinutesOfAllTimeSlices;
            }
            set
            {
                SetProperty(ref _totalMinutesOfAllTimeSlices, value, () => TotalMinutesOfAllTimeSlices);
            }
        }   // TotalMinutesOfAllTimeSlices property

        /// <summary>
        /// Starting value for the two time properties until InitializeSubPage or
        /// UpdateDerivedValues replaces it.
        /// </summary>
        static System.DateTime DefaultDateTime { get; }

        private System.DateTime _firstTimeSliceStartTime = DefaultDateTime;
        /// <summary>
        /// Holds the value on the managed epoch date for binding. The model receives only its time
        /// of day, moved onto the variant epoch date. For example, 07:30 on any date is stored as
        /// 07:30 on that epoch date.
        /// </summary>
        public System.DateTime FirstTimeSliceStartTime
        {
            get
            {
                return _firstTimeSliceStartTime;
            }
            set
            {
                if (SetProperty(ref _firstTimeSliceStartTime, value, () => FirstTimeSliceStartTime))
                {
                    System.DateTime base_datetime = DateTimeUtility.GetBaseVariantEpochDateTime();
                    System.TimeSpan time = value.TimeOfDay;
                    System.DateTime derived_datetime = base_datetime.Add(time);

                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        td.FirstTimeSliceStartTime = derived_datetime;
                        UpdateDerivedValues();

                        SetModified();
                    }
                }
            }
        }   // FirstTimeSliceStartTime property

        private System.DateTime _lastTimeSliceFinishTime = DefaultDateTime;
        /// <summary>
        /// Derived only: FirstTimeSliceStartTime plus TotalMinutesOfAllTimeSlices, so it can fall
        /// on the following day.
        /// </summary>
        public System.DateTime LastTimeSliceFinishTime
        {
            get
            {
                return _lastTimeSliceFinishTime;
            }
            set
            {
                SetProperty(ref _lastTimeSliceFinishTime, value, () => LastTimeSliceFinishTime);
            }
        }   // LastTimeSliceFinishTime property

        private string _freeflowFieldName = string.Empty;
        /// <summary>
        /// The name goes into whichever model column the current domain selects. With domain None
        /// the model is left unchanged, but the page is still marked modified.
        /// </summary>
        public string FreeflowFieldName
        {
            get
            {
                return _freeflowFieldName;
            }
            set
            {
                if (SetProperty(ref _freeflowFieldName, value, () => FreeflowFieldName))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        switch (TrafficProfileDataUnitsDomain)
                        {
                            case UnitsDomain.Time:
                                td.JoinTableBaseTravelTimeFieldName = value;
                                break;
                            case UnitsDomain.Speed:
                                td.JoinTableBaseSpeedFieldName = value;
                                break;
                        }

                        SetModified();
                    }
                }
            }
        }   // FreeflowFieldName property

        private NetworkAttributeUnitsDescriptor _freeflowSpeedUnitsDescriptor = null;
        /// <summary>
        /// A null selection is ignored for the model and does not mark the page modified, so the
        /// last stored units stay in place.
        /// </summary>
        public NetworkAttributeUnitsDescriptor FreeflowSpeedUnitsDescriptor
        {
            get
            {
                return _freeflowSpeedUnitsDescriptor;
            }
            set
            {
                if (SetProperty(ref _freeflowSpeedUnitsDescriptor, value, () => FreeflowSpeedUnitsDescriptor))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        if (value != null)
                        {
                            td.JoinTableBaseSpeedUnits = value.Enum2Value;

                            SetModified();
                        }
                    }
                }
            }
        }   // FreeflowSpeedUnitsDescriptor property

        private NetworkAttributeUnitsDescriptor _freeflowTimeUnitsDescriptor = null;
        /// <summary>
        /// Same rule as the speed units: only a non-null descriptor reaches
        /// td.JoinTableBaseTravelTimeUnits.
        /// </summary>
        public NetworkAttributeUnitsDescriptor FreeflowTimeUnitsDescriptor
        {
            get
            {
                return _freeflowTimeUnitsDescriptor;
            }
            set
            {
                if (SetProperty(ref _freeflowTimeUnitsDescriptor, value, () => FreeflowTimeUnitsDescriptor))
                {
                    TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
                    if (this.ParentPage.IsInitialized && td != null)
                    {
                        if (value != null)
                        {
                            td.JoinTableBaseTravelTimeUnits = value.Enum2Value;

                            SetModified();
                        }
                    }
                }
            }
        }   // FreeflowTimeUnitsDescriptor property

        /// <summary>
        /// Source schemas flagged as historical profiles tables, assigned in InitializeSubPage.
        /// HistoricalTrafficProfilesTable searches them by name.
        /// </summary>
        private NDSourceSchema[] CandidateHistoricalTrafficProfilesTables { get; set; }

        private System.Collections.ObjectModel.ObservableCollection<string> _candidateHistoricalTrafficProfilesTableNames = [];
        /// <summary>
        /// Names of the profiles-table candidates, in the same order as
        /// CandidateHistoricalTrafficProfilesTables.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> CandidateHistoricalTrafficProfilesTableNames
        {
            get
            {
                return _candidateHistoricalTrafficProfilesTableNames;
            }
            set
            {
                SetProperty(ref _candidateHistoricalTrafficProfilesTableNames, value, () => CandidateHistoricalTrafficProfilesTableNames);
            }
        }   // CandidateHistoricalTrafficProfilesTableNames property

        /// <summary>
        /// Source schemas flagged as historical join tables, searched by
        /// HistoricalTrafficStreetsProfilesJoinTable.
        /// </summary>
        private NDSourceSchema[] CandidateHistoricalTrafficStreetsProfilesJoinTables { get; set; }

        private System.Collections.ObjectModel.ObservableCollection<string> _candidateHistoricalTrafficStreetsProfilesJoinTableNames = [];
        public System.Collections.ObjectModel.ObservableCollection<string> CandidateHistoricalTrafficStreetsProfilesJoinTableNames
        {
            get
            {
                return _candidateHistoricalTrafficStreetsProfilesJoinTableNames;
            }
            set
            {
                SetProperty(ref _candidateHistoricalTrafficStreetsProfilesJoinTableNames, value, () => CandidateHistoricalTrafficStreetsProfilesJoinTableNames);
            }
        }   // CandidateHistoricalTrafficStreetsProfilesJoinTableNames property

        private System.Collections.ObjectModel.ObservableCollection<string> _candidateFirstTimeSliceFieldNames = [];
        /// <summary>
        /// Floating-point numeric fields of the selected profiles table. This collection is
        /// replaced, not refilled, on each refresh.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> CandidateFirstTimeSliceFieldNames
        {
            get
            {
                return _candidateFirstTimeSliceFieldNames;
            }
            set
            {
                SetProperty(ref _candidateFirstTimeSliceFieldNames, value, () => CandidateFirstTimeSliceFieldNames);
            }
        }   // CandidateFirstTimeSliceFieldNames property

        private System.Collections.ObjectModel.ObservableCollection<string> _candidateLastTimeSliceFieldNames = [];
        /// <summary>
        /// Floating-point fields forming one unbroken index run starting from the first slice
        /// field; see RefreshLastStartTimeField.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> CandidateLastTimeSliceFieldNames
        {
            get
            {
                return _candidateLastTimeSliceFieldNames;
            }
            set
            {
                SetProperty(ref _candidateLastTimeSliceFieldNames, value, () => CandidateLastTimeSliceFieldNames);
            }
        }   // CandidateLastTimeSliceFieldNames property

        private System.Collections.ObjectModel.ObservableCollection<string> _candidateFreeflowFieldNames = [];
        /// <summary>
        /// Numeric fields of the join table, other than keyword fields. This collection is refilled
        /// in place, unlike the slice field lists.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> CandidateFreeflowFieldNames
        {
            get
            {
                return _candidateFreeflowFieldNames;
            }
            set
            {
                SetProperty(ref _candidateFreeflowFieldNames, value, () => CandidateFreeflowFieldNames);
            }
        }   // CandidateFreeflowFieldNames property

        private System.Collections.ObjectModel.ObservableCollection<NetworkAttributeUnitsDescriptor> _candidateFreeflowSpeedUnits = [];
        public System.Collections.ObjectModel.ObservableCollection<NetworkAttributeUnitsDescriptor> CandidateFreeflowSpeedUnits
        {
            get
            {
                return _candidateFreeflowSpeedUnits;
            }
            set
            {
                SetProperty(ref _candidateFreeflowSpeedUnits, value, () => CandidateFreeflowSpeedUnits);
            }
        }   // CandidateFreeflowSpeedUnits property

        private System.Collections.ObjectModel.ObservableCollection<NetworkAttributeUnitsDescriptor> _candidateFreeflowTimeUnits = [];
        public System.Collections.ObjectModel.ObservableCollection<NetworkAttributeUnitsDescriptor> CandidateFreeflowTimeUnits
        {
            get
            {
                return _candidateFreeflowTimeUnits;
            }
            set
            {
                SetProperty(ref _candidateFreeflowTimeUnits, value, () => CandidateFreeflowTimeUnits);
            }
        }   // CandidateFreeflowTimeUnits property

        private System.Collections.ObjectModel.ObservableCollection<string> _candidateProfileIDFieldNames = [];
        /// <summary>
        /// Integral numeric fields of the join table, other than keyword fields, offered to every
        /// weekday assignment.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> CandidateProfileIDFieldNames
        {
            get
            {
                return _candidateProfileIDFieldNames;
            }
            set
            {
                SetProperty(ref _candidateProfileIDFieldNames, value, () => CandidateProfileIDFieldNames);
            }
        }   // CandidateProfileIDFieldNames property

        private System.Collections.ObjectModel.ObservableCollection<TrafficStreetsProfileIDFieldAssignmentViewModel> _profileIDFieldAssignments = [];
        /// <summary>
        /// One view model per weekday, in culture-rotated display order.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TrafficStreetsProfileIDFieldAssignmentViewModel> ProfileIDFieldAssignments
        {
            get
            {
                return _profileIDFieldAssignments;
            }
            set
            {
                SetProperty(ref _profileIDFieldAssignments, value, () => ProfileIDFieldAssignments);
            }
        }   // ProfileIDFieldAssignments property

        /// <summary>
        /// Finds the selected profiles table by name, ignoring case; when no candidate matches, the
        /// result is the default value.
        /// </summary>
        private NDSourceSchema HistoricalTrafficProfilesTable
        {
            get
            {
                return CandidateHistoricalTrafficProfilesTables.FirstOrDefault(st => string.Equals(st.TableName, HistoricalTrafficProfilesTableName, System.StringComparison.OrdinalIgnoreCase));
            }
        }   // HistoricalTrafficProfilesTable property

        /// <summary>
        /// Same case-insensitive lookup for the join table among the join-table candidates.
        /// </summary>
        private NDSourceSchema HistoricalTrafficStreetsProfilesJoinTable
        {
            get
            {
                return CandidateHistoricalTrafficStreetsProfilesJoinTables.FirstOrDefault(st => string.Equals(st.TableName, HistoricalTrafficStreetsProfilesJoinTableName, System.StringComparison.OrdinalIgnoreCase));
            }
        }   // HistoricalTrafficStreetsProfilesJoinTable property

        /// <summary>
        /// Expected length of td.JoinTableProfileIDFieldNames. Both assignment methods return
        /// without changes when the array has any other length.
        /// </summary>
        private static int CountDaysOfWeek
        {
            get
            {
                return 7;
            }
        }   // CountDaysOfWeek property

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Builds on the message left by base.UpdateStatus. Each error check runs only while
        /// MessageType still compares greater than Error, so the first error found is kept and
        /// later checks cannot overwrite it. The warning check runs only when neither an error nor
        /// a warning is set yet.
        /// </summary>
        internal override void UpdateStatus()
        {
            base.UpdateStatus();

            // Only the historical bits of the parent page's missing flags count here; missing
            // flags from other categories do not affect this page.
            TrafficSchemaTypeEnumFlag missingFlagsCategory = ParentPage.MissingFlags & TrafficSchemaTypeEnumFlag.HistoricalCategory;
            bool essentialPropertiesNotMissing = missingFlagsCategory == TrafficSchemaTypeEnumFlag.None;

            bool isEditable = this.NetworkDatasetSchemaProps?.IsDatasetEditable ?? false;
            if (!isEditable)
            {
                UpdateStatusAsNotEditable(this.NetworkDatasetSchemaProps);
            }
            else
            {
                // Missing profile-table properties are reported before the time-slice checks, and
                // missing profile assignments only after them.
                if (MessageType > MessageType.Error && !essentialPropertiesNotMissing && (missingFlagsCategory & TrafficSchemaTypeEnumFlag.TrafficProfilesCategory) != 0)
                {
                    MessageLabel = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes.Historical_Error_MissingProperties;
                    MessageType = MessageType.Error;
                }

                if (MessageType > MessageType.Error)
                {
                    // Example with a 1440-minute day: 100 slices of 15 minutes give 1500 minutes,
                    // which exceeds a day.
                    if (TotalMinutesOfAllTimeSlices > TimeUtility.NumberOfMinutesInADay)
                    {
                        MessageLabel = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes.Historical_Error_TotalMinutesOfAllTimeSlicesGreaterThan24Hours;
                        MessageType = MessageType.Error;
                    }
                    else if ((FirstTimeSliceStartTime - FirstTimeSliceStartTime.Date).TotalMinutes + TotalMinutesOfAllTimeSlices > TimeUtility.NumberOfMinutesInADay)
                    {
                        MessageLabel = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes.Historical_Error_LastTimeSliceEndsPastMidnight;
                        MessageType = MessageType.Error;
                    }
                }

                if (MessageType > MessageType.Error && !essentialPropertiesNotMissing && (missingFlagsCategory & TrafficSchemaTypeEnumFlag.ProfileAssignmentCategory) != 0)
                {
                    MessageLabel = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes.Historical_Error_MissingProperties;
                    MessageType = MessageType.Error;
                }

                if (MessageType > MessageType.Warning)
                {
                    TrafficSettingsLiveTrafficSubPage liveTraffic = (ParentPage.GetSubPage(TrafficSettingsItemType.LiveTraffic) as TrafficSettingsLiveTrafficSubPage);
                    string joinTableName = HistoricalTrafficStreetsProfilesJoinTableName;
                    string liveTrafficTableName = liveTraffic?.LiveTMCTrafficProps?.LiveTrafficTableName;

                    // The warning applies only when both names are non-blank and equal when case
                    // is ignored, meaning one table is used as both the historical join table and
                    // the live traffic table.
                    if (!string.IsNullOrWhiteSpace(joinTableName) && !string.IsNullOrWhiteSpace(liveTrafficTableName) && string.Equals(joinTableName, liveTrafficTableName, System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        MessageLabel = TrafficSettingsPropertyPageViewRes.TrafficStreetsTablesDuplicateAssignmentUsageWarning;
                        MessageType = MessageType.Warning;
                    }
                }
            }

            // Any non-blank message, error or warning, makes the label visible.
            ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);

            CanEditItems = isEditable;
        }   // UpdateStatus

        #endregion Public Methods

        #region Non Event Helpers

        /// <summary>
        /// Counts slices as the inclusive index range from the first to the last slice field. For
        /// example, indexes 3 to 98 give 96 slices, a 15-minute maximum for a 1440-minute day, and
        /// with a 15-minute duration a total of 1440 minutes, so a 07:00 start finishes at 07:00
        /// the next day. A missing first field or a last field before the first gives 0 slices.
        /// </summary>
        private void UpdateDerivedValues()
        {
            var table = HistoricalTrafficProfilesTable;

            var firstPeriodIndex = FieldsUtility.QueryFieldIndex(table, FirstTimeSliceFieldName);
            var lastPeriodIndex = FieldsUtility.QueryFieldIndex(table, LastTimeSliceFieldName);
            TotalNumberOfTimeSlices = (firstPeriodIndex >= 0 && lastPeriodIndex >= firstPeriodIndex) ? lastPeriodIndex - firstPeriodIndex + 1 : 0;
            // With 0 or 1 slices, the whole day is allowed for one slice.
            MaxMinutesPerTimeSlice = TotalNumberOfTimeSlices > 1 ? TimeUtility.NumberOfMinutesInADay / TotalNumberOfTimeSlices : TimeUtility.NumberOfMinutesInADay;
            TotalMinutesOfAllTimeSlices = TotalNumberOfTimeSlices * MinutesPerTimeSlice;
            LastTimeSliceFinishTime = FirstTimeSliceStartTime.AddMinutes(TotalMinutesOfAllTimeSlices);
        }   // UpdateDerivedValues

        /// <summary>
        /// Rebuilds the first-slice candidates from the floating-point fields of the selected
        /// table. The current first field is kept if it is still a candidate, ignoring case.
        /// Otherwise the selection is cleared, or set to the only candidate when there is exactly
        /// one.
        /// </summary>
        private void RefreshTrafficProfilesTableFieldNames()
        {
            var table = HistoricalTrafficProfilesTable;
            var validIndexes = FieldsUtility.QueryNumericFloatingTypesFieldIndexes(table);

            string[] candidateStreetNames = FieldsUtility.QueryFieldNames(table, validIndexes);
            string firstPeriodName = this.FirstTimeSliceFieldName;
            if (string.IsNullOrWhiteSpace(firstPeriodName) || !candidateStreetNames.Contains(firstPeriodName, System.StringComparer.InvariantCultureIgnoreCase))
            {
                firstPeriodName = string.Empty;
                if (candidateStreetNames.Length == 1)
                {
                    firstPeriodName = candidateStreetNames.First();
                }
            }

            CandidateFirstTimeSliceFieldNames = new System.Collections.ObjectModel.ObservableCollection<string>(candidateStreetNames);
            // The setter updates the model and the last-field list only when the value changes
            // after initialization, so the explicit refresh below still runs when it does not.
            FirstTimeSliceFieldName = firstPeriodName;

            RefreshLastStartTimeField();
        }   // RefreshTrafficProfilesTableFieldNames

        /// <summary>
        /// Rebuilds all join-table field lists for the current units domain and join table. Keyword
        /// fields are always excluded. Free-flow candidates are all numeric fields for Speed and
        /// only floating-point fields otherwise. Profile ID candidates are integral fields.
        /// </summary>
        private void RefreshTrafficStreetsProfilesJoinTableFieldNames()
        {
            var table = HistoricalTrafficStreetsProfilesJoinTable;
            var undesiredIndexes = FieldsUtility.QueryFieldIndexes(table, DataSourceFieldViewModel.KeywordFieldNames);
            var undesiredIndexesHash = new HashSet<int>(undesiredIndexes);

            var desiredIndexesHash = new HashSet<int>(TrafficProfileDataUnitsDomain == UnitsDomain.Speed ? FieldsUtility.QueryNumericTypesFieldIndexes(table) : FieldsUtility.QueryNumericFloatingTypesFieldIndexes(table));
            desiredIndexesHash.ExceptWith(undesiredIndexesHash);
            int[] validIndexes = [.. desiredIndexesHash];

            string[] candidateNames = FieldsUtility.QueryFieldNames(table, validIndexes);
            // The current free-flow field is kept if still offered, ignoring case; otherwise it is
            // cleared, or set to the only candidate when there is exactly one.
            string fieldFreeflow = FreeflowFieldName;
            if (string.IsNullOrWhiteSpace(fieldFreeflow) || !candidateNames.Contains(fieldFreeflow, System.StringComparer.InvariantCultureIgnoreCase))
            {
                fieldFreeflow = string.Empty;
                if (candidateNames.Length == 1)
                {
                    fieldFreeflow = candidateNames.First();
                }
            }

            CandidateFreeflowFieldNames.Clear();
            CandidateFreeflowFieldNames.AddRange(candidateNames);
            FreeflowFieldName = fieldFreeflow;

            desiredIndexesHash = new HashSet<int>(FieldsUtility.QueryNumericIntegralTypesFieldIndexes(table));
            desiredIndexesHash.ExceptWith(undesiredIndexesHash);
            string[] profileIDFieldNames = FieldsUtility.QueryFieldNames(table, [.. desiredIndexesHash]);

            CandidateProfileIDFieldNames.Clear();
            CandidateProfileIDFieldNames.AddRange(profileIDFieldNames);

            // Each weekday view model refreshes its own choices first; stored assignments that are
            // no longer candidates are then handled by RefreshProfileIDAssignments.
            var profileIDFieldAssignments = ProfileIDFieldAssignments;
            if (profileIDFieldAssignments != null && profileIDFieldAssignments.Any())
            {
                foreach (TrafficStreetsProfileIDFieldAssignmentViewModel assignment in profileIDFieldAssignments)
                {
                    assignment.RefreshCandidateFieldNames();
                }
            }

            RefreshProfileIDAssignments();
        }   // RefreshTrafficStreetsProfilesJoinTableFieldNames

        /// <summary>
        /// Rebuilds the last-slice candidates as the unbroken run of floating-point field indexes
        /// that starts the returned list. The TakeWhile stops at the first gap: [5, 6, 7, 9, 10]
        /// becomes [5, 6, 7]. A last field outside the run falls back to the first slice field,
        /// which gives a single slice.
        /// </summary>
        private void RefreshLastStartTimeField()
        {
            var table = HistoricalTrafficProfilesTable;
            var firstTimeSliceIndex = FieldsUtility.QueryFieldIndex(table, FirstTimeSliceFieldName);
            var validIndexes = FieldsUtility.QueryNumericFloatingTypesFieldIndexes(table, firstTimeSliceIndex);

            // With no resolvable first field the index list is left as returned, without the run
            // check.
            if (firstTimeSliceIndex >= 0)
            {
                // iPrevious starts one below the first index, so the first element always passes
                // and each later one must follow its predecessor by exactly 1.
                int iPrevious = validIndexes.FirstOrDefault() - 1;
                validIndexes = [.. validIndexes.TakeWhile(i =>
                {
                    bool result = i == iPrevious + 1;
                    iPrevious = i;
                    return result;
                })];
            }

            string[] candidateNames = FieldsUtility.QueryFieldNames(table, validIndexes);
            string fieldLast = LastTimeSliceFieldName;
            if (string.IsNullOrWhiteSpace(fieldLast) || !candidateNames.Contains(fieldLast, System.StringComparer.InvariantCultureIgnoreCase))
            {
                fieldLast = FirstTimeSliceFieldName;
            }

            CandidateLastTimeSliceFieldNames = new System.Collections.ObjectModel.ObservableCollection<string>(candidateNames);
            LastTimeSliceFieldName = fieldLast;

            UpdateDerivedValues();
        }   // RefreshLastStartTimeField

        /// <summary>
        /// Called by a weekday view model when its selection changes. It writes the day's field
        /// into the model at index (int)dow. The name is matched to a candidate ignoring case and
        /// stored in the candidate's own spelling; a blank name, no candidates or no match stores
        /// null. An unchanged value returns without calling SetModified.
        /// </summary>
        internal void UpdatedProfileIDAssignment(System.DayOfWeek dow, string fieldName)
        {
            TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
            if (td == null)
            {
                return;
            }

            if (this.ParentPage.IsInitialized)
            {
                var assignments = td.JoinTableProfileIDFieldNames;
                // Also covers a null array, since null?.Length is not equal to 7.
                if (assignments?.Length != CountDaysOfWeek)
                {
                    return;
                }

                var index = (int)dow;
                if (index < 0 || index >= CountDaysOfWeek)
                {
                    return;
                }

                var oldValue = td.JoinTableProfileIDFieldNames[index];

                int countCandidates = CandidateProfileIDFieldNames?.Count ?? 0;
                if (string.IsNullOrWhiteSpace(fieldName) || countCandidates <= 0)
                {
                    fieldName = null;
                }
                else
                {
                    fieldName = CandidateProfileIDFieldNames?.FirstOrDefault(n => n.Equals(fieldName, System.StringComparison.OrdinalIgnoreCase));
                }

                // Null and an equal name ignoring case both count as unchanged. An empty string
                // differs from null, so clearing an empty entry stores null and marks the page
                // modified.
                var newValueIsNull = oldValue == null && fieldName == null;
                var newValueIsNotNullAndEqOld = oldValue != null && fieldName != null && string.Equals(fieldName, oldValue, System.StringComparison.OrdinalIgnoreCase);
                if (newValueIsNull || newValueIsNotNullAndEqOld)
                {
                    return;
                }
                assignments[index] = fieldName;

                SetModified();
            }
        }   // UpdatedProfileIDAssignment

        /// <summary>
        /// Brings the stored weekday assignments in line with the current profile ID candidates.
        /// Names that are still offered are kept; blank entries and names that are no longer
        /// candidates become null. Unlike UpdatedProfileIDAssignment, it does not call SetModified.
        /// </summary>
        internal void RefreshProfileIDAssignments()
        {
            TrafficData td = this.NetworkDatasetSchemaProps.TrafficDataModel;
            if (td == null)
            {
                return;
            }

            var assignments = td.JoinTableProfileIDFieldNames;
            if (assignments?.Length != CountDaysOfWeek)
            {
                return;
            }

            var countCandidates = CandidateProfileIDFieldNames?.Count ?? 0;
            for (int index = 0; index < CountDaysOfWeek; ++index)
            {
                var oldFieldName = assignments[index];
                string newFieldName = string.Empty;

                if (string.IsNullOrWhiteSpace(oldFieldName) || countCandidates <= 0)
                {
                    newFieldName = null;
                }
                else
                {
                    newFieldName = CandidateProfileIDFieldNames?.FirstOrDefault(n => n.Equals(oldFieldName, System.StringComparison.OrdinalIgnoreCase));
                }

                var newValueIsNull = oldFieldName == null && newFieldName == null;
                var newValueIsNotNullAndEqOld = oldFieldName != null && newFieldName != null && string.Equals(newFieldName, oldFieldName, System.StringComparison.OrdinalIgnoreCase);
                if (newValueIsNull || newValueIsNotNullAndEqOld)
                {
                    continue;
                }
                assignments[index] = newFieldName;
            }
        }   // RefreshProfileIDAssignments

        #endregion Non Event Helpers

        /// <summary>
        /// Datasets without traffic support are always valid. Otherwise validity needs no error
        /// message from the last UpdateStatus and no missing historical flags, so UpdateStatus
        /// should run first for MessageType to be current.
        /// </summary>
        public override void Validate()
        {
            if (!ParentPage.NetworkDatasetSchemaProps.SupportsTraffic)
            {
                IsValid = true;
                return;
            }

            IsValid = MessageType != MessageType.Error && (ParentPage.MissingFlags & TrafficSchemaTypeEnumFlag.HistoricalCategory) == 0;
        }

    }   // TrafficSettingsHistoricalTrafficSubPage class
}   // namespace
