/*
 * Backs the historical-traffic sub-page of the traffic settings property page. It exposes bindable
 * properties for the profiles table, the first and last time-slice fields, the slice duration and
 * start time, the streets-profiles join table, the free-flow field and its units, and one profile
 * ID field per weekday, and writes each edit into the schema's TrafficDataModel. InitializeSubPage
 * must run first: it builds the candidate table arrays, seeds every property from the model and
 * builds seven weekday rows. After that, setters push values to the model only when
 * ParentPage.IsInitialized and a model exists, then cascade: a table choice refreshes its field
 * candidates, which re-validate the chosen fields and recompute the derived slice totals.
 * UpdateStatus then picks a single message by severity, and Validate treats an Error message as
 * invalid.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Relies on inherited members such as ParentPage, NetworkDatasetSchemaProps, SetProperty,
	/// SetModified, IsDelaySetModified and the message properties, since none of them is declared
	/// here.
	/// </summary>
	internal sealed class TrafficSettingsHistoricalSubPage : TrafficSettingsSubPageBase
	{
		#region Private & Static Fields

		private string _historicalTrafficProfilesTableName = string.Empty;
		private string _historicalTrafficStreetsProfilesJoinTableName = string.Empty;
		private bool _supportsSpeedUnitsDomain;
		/// <summary>
		/// Backing value of TrafficProfileDataUnitsDomain. The two flags below each set it when
		/// turned on, but the domain setter never writes back to them.
		/// </summary>
		private UnitsDomain _trafficProfileDataUnitsDomain;
		private bool _isTrafficProfileDataSpeedUnitsDomain;
		private bool _isTrafficProfileDataTimeUnitsDomain;
		private string _firstTimeSliceFieldName = string.Empty;
		private string _lastTimeSliceFieldName = string.Empty;
		/// <summary>
		/// These four values and the calendar finish time are derived in UpdateDerivedValues; only
		/// the minutes per slice is also written to the model.
		/// </summary>
		private int _totalNumberOfTimeSlices;
		private int _minutesPerTimeSlice;
		private int _maxMinutesPerTimeSlice;
		private int _totalMinutesOfAllTimeSlices;
		/// <summary>
		/// Both calendar values start at DefaultDateTime until InitializeSubPage or
		/// UpdateDerivedValues assigns them.
		/// </summary>
		private DateTime _firstTimeSliceStartTimeForCalendar = DefaultDateTime;
		private DateTime _lastTimeSliceFinishTimeForCalendar = DefaultDateTime;
		private string _freeflowFieldName = string.Empty;
		private NetworkAttributeUnitsDescriptor _freeflowSpeedUnitsDescriptor;
		private NetworkAttributeUnitsDescriptor _freeflowTimeUnitsDescriptor;

		#endregion Private & Static Fields

		#region Public Collection Properties

		/// <summary>
		/// The profiles-table and time-slice candidate collections are replaced wholesale by their
		/// refresh code, while the free-flow and profile ID collections are cleared and refilled in
		/// place, so those instances stay the same for anything bound to them.
		/// </summary>
		private ObservableCollection<string> _candidateHistoricalTrafficProfilesTableNames = new ObservableCollection<string>();
		private ObservableCollection<string> _candidateFirstTimeSliceFieldNames = new ObservableCollection<string>();
		private ObservableCollection<string> _candidateLastTimeSliceFieldNames = new ObservableCollection<string>();

		private ObservableCollection<string> _candidateHistoricalTrafficStreetsProfilesJoinTableNames = new ObservableCollection<string>();
		private ObservableCollection<string> _candidateFreeflowFieldNames = new ObservableCollection<string>();
		private ObservableCollection<NetworkAttributeUnitsDescriptor> _candidateFreeflowSpeedUnits = new ObservableCollection<NetworkAttributeUnitsDescriptor>();
		private ObservableCollection<NetworkAttributeUnitsDescriptor> _candidateFreeflowTimeUnits = new ObservableCollection<NetworkAttributeUnitsDescriptor>();
		private ObservableCollection<string> _candidateProfileIDFieldNames = new ObservableCollection<string>();
		/// <summary>
		/// One row per weekday, built in InitializeSubPage in display order; each row calls back
		/// into UpdatedProfileIDAssignment and RefreshProfileIDAssignments.
		/// </summary>
		private ObservableCollection<TrafficStreetsProfileIDFieldAssignmentViewModel> _profileIDFieldAssignments = new ObservableCollection<TrafficStreetsProfileIDFieldAssignmentViewModel>();

		#endregion Public Collection Properties

		#region [Data]

		#region Historical Traffic Profiles

		/// <summary>Indicator if this TrafficData framework object supports "Speed" traffic profiles unit descriptor; otherwise, only support "Time" unit descriptor.</summary>
		public bool SupportsSpeedUnitsDomain
		{
			// Set only during InitializeSubPage from the schema properties; nothing here writes it
			// back.
			get { return _supportsSpeedUnitsDomain; }
			set { SetProperty(ref _supportsSpeedUnitsDomain, value, nameof(SupportsSpeedUnitsDomain)); }
		}

		/// <summary>Units domain ("Speed" or "Time") of the traffic profile data.</summary>
		public UnitsDomain TrafficProfileDataUnitsDomain
		{
			get { return _trafficProfileDataUnitsDomain; }
			set
			{
				// Acts only on a real change while the page is initialized and has a traffic
				// model. The free-flow field moves into the slot matching the new domain, and the
				// other slot is emptied, so the model never names the field under both.
				if (SetProperty(ref _trafficProfileDataUnitsDomain, value, nameof(TrafficProfileDataUnitsDomain)) &&
					ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
				{
					string speedMeasurementName = string.Empty;
					string travelTimeMeasurementName = string.Empty;
					// Example: switching from Speed to Time with FreeflowFieldName "F" gives
					// travel time "F" and speed empty. Any other domain value leaves both names
					// empty.
					switch (value)
					{
						case UnitsDomain.Time:
							travelTimeMeasurementName = FreeflowFieldName;
							break;
						case UnitsDomain.Speed:
							speedMeasurementName = FreeflowFieldName;
							break;
					}

					theTrafficDataInstance.JoinTableBaseSpeedFieldName = speedMeasurementName;
					theTrafficDataInstance.JoinTableBaseTravelTimeFieldName = travelTimeMeasurementName;

					// Keeps the parent page's copy in step, because InitializeSubPage reads the
					// domain back from ParentPage.HistoricalUnitsDomain.
					ParentPage.HistoricalUnitsDomain = value;

					// The free-flow candidates depend on the domain: Speed accepts any numeric
					// column and Time only floating-point ones, so the join-table fields must be
					// re-filtered.
					RefreshTrafficStreetsProfilesJoinTableFieldNames();
					SetModified();
				}
			}
		}

		public bool IsTrafficProfileDataSpeedUnitsDomain
		{
			get { return _isTrafficProfileDataSpeedUnitsDomain; }
			set
			{
				// Only turning a flag on changes the domain. Turning it off just stores false, so
				// a switch needs the opposite flag to be set to true.
				if (SetProperty(ref _isTrafficProfileDataSpeedUnitsDomain, value, nameof(IsTrafficProfileDataSpeedUnitsDomain)) && value)
				{
					TrafficProfileDataUnitsDomain = UnitsDomain.Speed;
				}
			}
		}

		public bool IsTrafficProfileDataTimeUnitsDomain
		{
			get { return _isTrafficProfileDataTimeUnitsDomain; }
			set
			{
				if (SetProperty(ref _isTrafficProfileDataTimeUnitsDomain, value, nameof(IsTrafficProfileDataTimeUnitsDomain)) && value)
				{
					TrafficProfileDataUnitsDomain = UnitsDomain.Time;
				}
			}
		}

		/// <summary>
		/// Filled in InitializeSubPage from the schema sources; HistoricalTrafficProfilesTable
		/// searches it by name.
		/// </summary>
		private NDSchemaSource[] CandidateHistoricalTrafficProfilesTables { get; set; }

		public string HistoricalTrafficProfilesTableName
		{
			get { return _historicalTrafficProfilesTableName; }
			set
			{
				// The model's profiles table name is updated before the refresh, so that the
				// refreshed field candidates come from the new table.
				if (SetProperty(ref _historicalTrafficProfilesTableName, value, nameof(HistoricalTrafficProfilesTableName)))
				{
					if (ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
					{
						theTrafficDataInstance.ProfilesTableName = value;
						try
						{
							// The flag is raised around the refresh, during which the cascaded
							// time-slice setters call SetModified. The finally block resets it
							// even when the refresh throws; that exception is logged and
							// swallowed, and one SetModified on the Historical sub-page follows.
							IsDelaySetModified = true;
							RefreshTrafficProfilesTableFieldNames();
						}
						catch (Exception ex)
						{
							ExceptionLogger.Log(ex, nameof(HistoricalTrafficProfilesTableName));
						}
						finally
						{
							IsDelaySetModified = false;
						}

						(ParentPage.GetSubPage(TrafficSettingsItemType.Historical)).SetModified();
					}
				}
			}
		}

		public ObservableCollection<string> CandidateHistoricalTrafficProfilesTableNames
		{
			get { return _candidateHistoricalTrafficProfilesTableNames; }
			set { SetProperty(ref _candidateHistoricalTrafficProfilesTableNames, value, nameof(CandidateHistoricalTrafficProfilesTableNames)); }
		}

		/// <summary>
		/// Filled in InitializeSubPage; HistoricalTrafficStreetsProfilesJoinTable searches it by
		/// name.
		/// </summary>
		private NDSchemaSource[] CandidateHistoricalTrafficStreetsProfilesJoinTables { get; set; }

		public string HistoricalTrafficStreetsProfilesJoinTableName
		{
			get { return _historicalTrafficStreetsProfilesJoinTableName; }
			set
			{
				// Same pattern as the profiles table: the model's join table name is written
				// first, then the join-table field candidates are rebuilt with the delay flag
				// raised, and the flag is always reset.
				if (SetProperty(ref _historicalTrafficStreetsProfilesJoinTableName, value, nameof(HistoricalTrafficStreetsProfilesJoinTableName)))
				{
					if (ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
					{
						theTrafficDataInstance.JoinTableName = value;
						try
						{
							IsDelaySetModified = true;
							RefreshTrafficStreetsProfilesJoinTableFieldNames();
						}
						catch (Exception ex)
						{
							ExceptionLogger.Log(ex, nameof(HistoricalTrafficStreetsProfilesJoinTableName));
						}
						finally
						{
							IsDelaySetModified = false;
						}

						(ParentPage.GetSubPage(TrafficSettingsItemType.Historical)).SetModified();
					}
				}
			}
		}

		public ObservableCollection<string> CandidateHistoricalTrafficStreetsProfilesJoinTableNames
		{
			get { return _candidateHistoricalTrafficStreetsProfilesJoinTableNames; }
			set { SetProperty(ref _candidateHistoricalTrafficStreetsProfilesJoinTableNames, value, nameof(CandidateHistoricalTrafficStreetsProfilesJoinTableNames)); }
		}

		public string FirstTimeSliceFieldName
		{
			get { return _firstTimeSliceFieldName; }
			set
			{
				// The last-slice candidates must begin at this field, so changing it rebuilds
				// them, which also recomputes the derived totals.
				if (SetProperty(ref _firstTimeSliceFieldName, value, nameof(FirstTimeSliceFieldName)))
				{
					if (ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
					{
						theTrafficDataInstance.FirstTimeSliceFieldName = value;
						RefreshLastStartTimeField();
						SetModified();
					}
				}
			}
		}

		public ObservableCollection<string> CandidateFirstTimeSliceFieldNames
		{
			get { return _candidateFirstTimeSliceFieldNames; }
			set { SetProperty(ref _candidateFirstTimeSliceFieldNames, value, nameof(CandidateFirstTimeSliceFieldNames)); }
		}

		public string LastTimeSliceFieldName
		{
			get { return _lastTimeSliceFieldName; }
			set
			{
				// Recomputes the slice count, which is measured from the first field's column to
				// this one's.
				if (SetProperty(ref _lastTimeSliceFieldName, value, nameof(LastTimeSliceFieldName)))
				{
					if (ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
					{
						theTrafficDataInstance.LastTimeSliceFieldName = value;
						UpdateDerivedValues();
						SetModified();
					}
				}
			}
		}

		public ObservableCollection<string> CandidateLastTimeSliceFieldNames
		{
			get { return _candidateLastTimeSliceFieldNames; }
			set { SetProperty(ref _candidateLastTimeSliceFieldNames, value, nameof(CandidateLastTimeSliceFieldNames)); }
		}

		public int TotalNumberOfTimeSlices
		{
			get { return _totalNumberOfTimeSlices; }
			set { SetProperty(ref _totalNumberOfTimeSlices, value, nameof(TotalNumberOfTimeSlices)); }
		}

		public int MinutesPerTimeSlice
		{
			get { return _minutesPerTimeSlice; }
			set
			{
				// The 'is var' pattern plus the null check behaves the same as the '{ }' pattern
				// used by the other setters.
				if (SetProperty(ref _minutesPerTimeSlice, value, nameof(MinutesPerTimeSlice)) &&
					ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is var theTrafficDataInstance &&
					theTrafficDataInstance != null)
				{
					// Pushed to the model before the derived totals are recomputed. Example: 24
					// slices of 60 minutes gives 1440 total minutes.
					theTrafficDataInstance.TimeSliceDurationInMinutes = value;
					UpdateDerivedValues();
					SetModified();
				}
			}
		}

		/// <summary>
		/// Derived upper bound: 1440 minutes divided by the slice count, using integer division, or
		/// 1440 when there are zero or one slices.
		/// </summary>
		public int MaxMinutesPerTimeSlice
		{
			get { return _maxMinutesPerTimeSlice; }
			set { SetProperty(ref _maxMinutesPerTimeSlice, value, nameof(MaxMinutesPerTimeSlice)); }
		}

		public int TotalMinutesOfAllTimeSlices
		{
			get { return _totalMinutesOfAllTimeSlices; }
			set { SetProperty(ref _totalMinutesOfAllTimeSlices, value, nameof(TotalMinutesOfAllTimeSlices)); }
		}

		/// <summary>
		/// Placeholder date used until real calendar values are assigned.
		/// </summary>
		private static DateTime DefaultDateTime { get; } = new DateTime(2000, 1, 1);

		public DateTime FirstTimeSliceStartTimeForCalendar
		{
			get { return _firstTimeSliceStartTimeForCalendar; }
			set
			{
				// Only the time of day is kept for the model: it is re-based onto the variant
				// epoch from DateTimeUtility, so any date part chosen in the calendar control is
				// dropped. Example: a value of 07:30 on any day is stored as the variant epoch
				// plus 07:30. The property itself keeps the full value it was given.
				if (SetProperty(ref _firstTimeSliceStartTimeForCalendar, value, nameof(FirstTimeSliceStartTimeForCalendar)))
				{
					DateTime baseVariantEpochOfCalendarControl = DateTimeUtility.GetBaseVariantEpochDateTime();
					TimeSpan timeOfDay = value.TimeOfDay;
					DateTime firstTimeSliceStartTime = baseVariantEpochOfCalendarControl.Add(timeOfDay);

					if (ParentPage.IsInitialized &&
						NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
					{
						theTrafficDataInstance.FirstTimeSliceStartTime = firstTimeSliceStartTime;
						UpdateDerivedValues();
						SetModified();
					}
				}
			}
		}

		public DateTime LastTimeSliceFinishTimeForCalendar
		{
			get { return _lastTimeSliceFinishTimeForCalendar; }
			// Display-only derived value set by UpdateDerivedValues as the start time plus the
			// total minutes; it is never written to the model.
			set { SetProperty(ref _lastTimeSliceFinishTimeForCalendar, value, nameof(LastTimeSliceFinishTimeForCalendar)); }
		}

		public string FreeflowFieldName
		{
			get { return _freeflowFieldName; }
			set
			{
				// Writes only the slot of the current domain and leaves the other slot as it is,
				// unlike the domain setter, which empties it.
				if (SetProperty(ref _freeflowFieldName, value, nameof(FreeflowFieldName)))
				{
					if (ParentPage.IsInitialized && NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance)
					{
						switch (TrafficProfileDataUnitsDomain)
						{
							case UnitsDomain.Time:
								theTrafficDataInstance.JoinTableBaseTravelTimeFieldName = value;
								break;
							case UnitsDomain.Speed:
								theTrafficDataInstance.JoinTableBaseSpeedFieldName = value;
								break;
						}

						SetModified();
					}
				}
			}
		}

		public ObservableCollection<string> CandidateFreeflowFieldNames
		{
			get { return _candidateFreeflowFieldNames; }
			set { SetProperty(ref _candidateFreeflowFieldNames, value, nameof(CandidateFreeflowFieldNames)); }
		}

		public NetworkAttributeUnitsDescriptor FreeflowSpeedUnitsDescriptor
		{
			get { return _freeflowSpeedUnitsDescriptor; }
			set
			{
				// A null descriptor, for example when NetworkAttributeUnitsEnumManager.Find finds
				// no match, is stored in the property but not written to the model.
				if (SetProperty(ref _freeflowSpeedUnitsDescriptor, value, nameof(FreeflowSpeedUnitsDescriptor)))
				{
					if (ParentPage.IsInitialized &&
						NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance &&
						value != null)
					{
						theTrafficDataInstance.JoinTableBaseSpeedUnits = value.Enum2Value;
						SetModified();
					}
				}
			}
		}

		public ObservableCollection<NetworkAttributeUnitsDescriptor> CandidateFreeflowSpeedUnits
		{
			get { return _candidateFreeflowSpeedUnits; }
			set { SetProperty(ref _candidateFreeflowSpeedUnits, value, nameof(CandidateFreeflowSpeedUnits)); }
		}

		public NetworkAttributeUnitsDescriptor FreeflowTimeUnitsDescriptor
		{
			get { return _freeflowTimeUnitsDescriptor; }
			set
			{
				// Same rule as the speed units: a null value changes the property but not the
				// model.
				if (SetProperty(ref _freeflowTimeUnitsDescriptor, value, nameof(FreeflowTimeUnitsDescriptor)))
				{
					if (ParentPage.IsInitialized &&
						NetworkDatasetSchemaProps.TrafficDataModel is { } theTrafficDataInstance &&
						value != null)
					{
						theTrafficDataInstance.JoinTableBaseTravelTimeUnits = value.Enum2Value;
						SetModified();
					}
				}
			}
		}

		public ObservableCollection<NetworkAttributeUnitsDescriptor> CandidateFreeflowTimeUnits
		{
			get { return _candidateFreeflowTimeUnits; }
			set { SetProperty(ref _candidateFreeflowTimeUnits, value, nameof(CandidateFreeflowTimeUnits)); }
		}

		public ObservableCollection<string> CandidateProfileIDFieldNames
		{
			get { return _candidateProfileIDFieldNames; }
			set { SetProperty(ref _candidateProfileIDFieldNames, value, nameof(CandidateProfileIDFieldNames)); }
		}

		public ObservableCollection<TrafficStreetsProfileIDFieldAssignmentViewModel> ProfileIDFieldAssignments
		{
			get { return _profileIDFieldAssignments; }
			set { SetProperty(ref _profileIDFieldAssignments, value, nameof(ProfileIDFieldAssignments)); }
		}

		/// <summary>
		/// Case-insensitive lookup by the chosen name. It yields null when no candidate matches,
		/// for example for an empty name, and that null is what the refresh methods and
		/// UpdateDerivedValues pass on to FieldsUtility.
		/// </summary>
		private NDSchemaSource HistoricalTrafficProfilesTable => CandidateHistoricalTrafficProfilesTables.FirstOrDefault(st => string.Equals(st.TableName, HistoricalTrafficProfilesTableName, StringComparison.OrdinalIgnoreCase));
		private NDSchemaSource HistoricalTrafficStreetsProfilesJoinTable => CandidateHistoricalTrafficStreetsProfilesJoinTables.FirstOrDefault(st => string.Equals(st.TableName, HistoricalTrafficStreetsProfilesJoinTableName, StringComparison.OrdinalIgnoreCase));

		/// <summary>
		/// The profile ID methods use this to ignore any profile ID array whose length is not
		/// exactly 7 and any weekday index outside 0 to 6.
		/// </summary>
		private static int CountDaysOfWeek => 7;

		#endregion Historical Traffic Profiles

		#endregion [Data]

		#region Constructors

		/// <summary>
		/// Registers as the Historical item type with its localized header. All real setup is
		/// deferred to InitializeSubPage.
		/// </summary>
		public TrafficSettingsHistoricalSubPage(TrafficSettingsPropertyPage parentPage) :
			base(TrafficSettingsItemType.Historical, parentPage, TrafficSettingsPropertyPageViewRes.HistoricalTrafficSubPageHeaderWithAccessKey)
		{
			_ = FrameworkApplication.TestMode;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Hides the message first; UpdateStatus then rebuilds it and sets ShowMessageLabel again
		/// from whatever message remains.
		/// </summary>
		internal override void ResetSubPageSchemaEditStatus()
		{
			ShowMessageLabel = false;

			UpdateStatus();
		}

		/// <summary>
		/// The order of steps matters. Each table name is assigned before its refresh, and the
		/// refresh is then called explicitly, because the setters refresh only on a change while
		/// the parent page is initialized. The profile ID array is normalised last, after both
		/// refreshes.
		/// </summary>
		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();

			// Unsupported pages keep the base initialization only, with no candidates and no
			// values.
			if (ParentPage.IsUnsupported) { return; }

			var theTrafficDataInstance = NetworkDatasetSchemaProps.TrafficDataModel;
			// Only schema sources whose geometry type is mitaDorNull are considered. Each table
			// list then keeps the sources whose auxiliary flags include its own flag.
			NDSchemaSource[] potentialCandidateTables = NetworkDatasetSchemaProps.SchemaSourceItemStructs.Where(s => s.GeometryTypeEnumValue == mitaDorType.mitaDorNull).ToArray();
			CandidateHistoricalTrafficProfilesTables = potentialCandidateTables.Where(ts => (ts.SchemaSourceAuxiliaryTypesEnumFlag & NDSchemaSourceAuxiliaryTypesEnumFlag.HistoricalTrafficProfilesTable) == NDSchemaSourceAuxiliaryTypesEnumFlag.HistoricalTrafficProfilesTable).ToArray();
			CandidateHistoricalTrafficProfilesTableNames = new ObservableCollection<string>(CandidateHistoricalTrafficProfilesTables.Select(ts => ts.TableName));

			SupportsSpeedUnitsDomain = NetworkDatasetSchemaProps.SupportsSpeedUnitsDomain;
			var eHistoricalUnitsDomain = ParentPage.HistoricalUnitsDomain;
			// The Time flag is set first and the Speed flag is its negation, so any stored domain
			// other than Time is shown as Speed.
			IsTrafficProfileDataTimeUnitsDomain = eHistoricalUnitsDomain == UnitsDomain.Time;
			IsTrafficProfileDataSpeedUnitsDomain = !IsTrafficProfileDataTimeUnitsDomain;

			// The field names are assigned before the table name, so that the refresh below can
			// keep them when they are still valid candidates, or replace them when they are not.
			FirstTimeSliceFieldName = theTrafficDataInstance?.FirstTimeSliceFieldName ?? string.Empty;
			LastTimeSliceFieldName = theTrafficDataInstance?.LastTimeSliceFieldName ?? string.Empty;
			HistoricalTrafficProfilesTableName = theTrafficDataInstance?.ProfilesTableName ?? string.Empty;
			RefreshTrafficProfilesTableFieldNames();
			// NOTE: Fields should now all be raised to allow for dependent property to also correctly update.

			CandidateHistoricalTrafficStreetsProfilesJoinTables = potentialCandidateTables.Where(ts => (ts.SchemaSourceAuxiliaryTypesEnumFlag & NDSchemaSourceAuxiliaryTypesEnumFlag.HistoricalTrafficStreetsProfilesJoinTable) == NDSchemaSourceAuxiliaryTypesEnumFlag.HistoricalTrafficStreetsProfilesJoinTable).ToArray();
			CandidateHistoricalTrafficStreetsProfilesJoinTableNames = new ObservableCollection<string>(CandidateHistoricalTrafficStreetsProfilesJoinTables.Select(ts => ts.TableName));

			// Reads the free-flow field from the slot that matches the domain chosen above.
			FreeflowFieldName = !IsTrafficProfileDataSpeedUnitsDomain ? theTrafficDataInstance?.JoinTableBaseTravelTimeFieldName ?? string.Empty : theTrafficDataInstance?.JoinTableBaseSpeedFieldName ?? string.Empty;
			// Defaults to 60 minutes per slice when there is no traffic model.
			MinutesPerTimeSlice = theTrafficDataInstance?.TimeSliceDurationInMinutes ?? 60;
			// The displayed start time is the model's time of day placed on the managed epoch
			// date, or midnight when there is no model.
			var d1 = DateTimeUtility.GetBaseManagedEpochDateTime();
			var ts1 = theTrafficDataInstance?.FirstTimeSliceStartTime.TimeOfDay ?? TimeSpan.Zero;
			var d2 = d1.Add(ts1);
			FirstTimeSliceStartTimeForCalendar = d2;

			// Defaults to kilometers per hour and minutes when there is no model. The descriptors
			// are set before the candidate lists are replaced, and a null list becomes an empty
			// collection.
			esriNetworkAttributeUnits2 defaultSpeedUnits = theTrafficDataInstance?.JoinTableBaseSpeedUnits ?? esriNetworkAttributeUnits2.esriNAUKilometersPerHour;
			FreeflowSpeedUnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(defaultSpeedUnits);
			esriNetworkAttributeUnits2 defaultTimeUnits = theTrafficDataInstance?.JoinTableBaseTravelTimeUnits ?? esriNetworkAttributeUnits2.esriMinutes;
			FreeflowTimeUnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(defaultTimeUnits);
			CandidateFreeflowSpeedUnits = new ObservableCollection<NetworkAttributeUnitsDescriptor>(NetworkAttributeUnitsEnumManager.SpeedNetworkAttributeUnitsDescriptors ?? []);
			CandidateFreeflowTimeUnits = new ObservableCollection<NetworkAttributeUnitsDescriptor>(NetworkAttributeUnitsEnumManager.TimeNetworkAttributeUnitsDescriptors ?? []);

			HistoricalTrafficStreetsProfilesJoinTableName = theTrafficDataInstance?.JoinTableName ?? string.Empty;
			// This refresh also runs RefreshProfileIDAssignments. That call does nothing if the
			// model's array is not yet 7 long; normalisation follows below.
			RefreshTrafficStreetsProfilesJoinTableFieldNames();
			// NOTE: Fields should now all be raised to allow for dependent property to also correctly update.

			var cultureInvariantDayEnum = CultureInfo.InvariantCulture.DateTimeFormat.FirstDayOfWeek;
			var cultureCurrentDayEnum = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			// DayOfWeek values run from Sunday as 0 to Saturday as 6, and the invariant culture's
			// first day is Sunday, so this is 0 minus the current first day. Example: a culture
			// whose week starts on Monday gives 0 - 1 = -1, and ArrayUtility.Rotate shifts the
			// rows by that amount.
			int numOfRotations = cultureInvariantDayEnum - cultureCurrentDayEnum; // Using invariant (as DayOfWeek enum values are immutable) is correct as starting index zero is always represented by `DayOfWeek.Sunday`
			// Enum order, Sunday to Saturday, matches the index that each day's field name has in
			// the model's array.
			var theTotalDaysOfWeekAsOrderedEnumNamesArray = Enum.GetValues<DayOfWeek>();
			string[] profileIDFieldNamesSchemaReference = theTrafficDataInstance?.JoinTableProfileIDFieldNames ?? PropertyPageConstants.EmptyStrings;
			// Forces exactly 7 names: extras are dropped and missing ones are padded with empty
			// strings. Example: 5 stored names get 2 empty strings appended.
			if (profileIDFieldNamesSchemaReference.Length > theTotalDaysOfWeekAsOrderedEnumNamesArray.Length)
			{
				profileIDFieldNamesSchemaReference = [.. profileIDFieldNamesSchemaReference.Take(theTotalDaysOfWeekAsOrderedEnumNamesArray.Length)];
			}
			else if (profileIDFieldNamesSchemaReference.Length < theTotalDaysOfWeekAsOrderedEnumNamesArray.Length)
			{
				int countNewFieldNamesToLengthenPartiallyFilledArray = theTotalDaysOfWeekAsOrderedEnumNamesArray.Length - profileIDFieldNamesSchemaReference.Length;
				string[] newFieldNames = [.. Enumerable.Repeat(string.Empty, countNewFieldNamesToLengthenPartiallyFilledArray)];
				profileIDFieldNamesSchemaReference = [.. profileIDFieldNamesSchemaReference, .. newFieldNames];
			}

			// The normalised array is written back, so that later per-day updates can index it by
			// (int)DayOfWeek.
			if (theTrafficDataInstance is not null) { theTrafficDataInstance.JoinTableProfileIDFieldNames = profileIDFieldNamesSchemaReference; }

			// Zip pairs each day with the name at the same index before the rotation, so the
			// rotation changes only the display order, not which day maps to which name.
			var displayOrderFieldAssignments = theTotalDaysOfWeekAsOrderedEnumNamesArray.Zip(profileIDFieldNamesSchemaReference, (DayOfWeek dow, string fn) => new TrafficStreetsProfileIDFieldAssignmentViewModel(dow, fn, this)).ToArray();
			// Then we need to shift the array positions by 'numOfRotations'
			ArrayUtility.Rotate(displayOrderFieldAssignments, numOfRotations);

			// Cleared and refilled in place, so the bound collection instance stays the same.
			ProfileIDFieldAssignments.Clear();
			ProfileIDFieldAssignments.AddRange(displayOrderFieldAssignments);

			// Derived totals are computed from the final field and time values, and then the
			// status message is rebuilt.
			UpdateDerivedValues();
			ResetSubPageSchemaEditStatus();
		}

		/// <summary>
		/// Drops each row's ItemsView reference. The rows themselves stay in the collection.
		/// </summary>
		internal override void UninitializeSubPage()
		{
			foreach (var fe in ProfileIDFieldAssignments)
			{
				fe.ItemsView = null;
			}

			_ = FrameworkApplication.TestMode;
		}

		/// <summary>
		/// A later rule replaces the message only while MessageType compares greater than the type
		/// that rule sets. The checks therefore run from Error to Warning to Info, and a message
		/// set earlier at an equal or lower value stays.
		/// </summary>
		internal override void UpdateStatus()
		{
			base.UpdateStatus();

			// Holds only the historical bits that the parent page reports as missing; None means
			// nothing is missing.
			TrafficSchemaTypeEnumFlag theConfiguredTrafficComponentsFlags = ParentPage.MissingFlags & TrafficSchemaTypeEnumFlag.HistoricalCategory;
			var isAllHistoricalTrafficComponentsValidFromSchemaProperties = theConfiguredTrafficComponentsFlags == TrafficSchemaTypeEnumFlag.None;
			// True when nothing is missing, or when at least one historical bit is still present.
			// False only when every historical category bit is missing.
			var isAllHistoricalTrafficComponentsNotConfigured = isAllHistoricalTrafficComponentsValidFromSchemaProperties || !((theConfiguredTrafficComponentsFlags & TrafficSchemaTypeEnumFlag.HistoricalCategory) == TrafficSchemaTypeEnumFlag.HistoricalCategory);
			// Editing is allowed only when traffic is active and the schema allows unrestricted
			// updates; CanEditItems takes this value at the end.
			var isHistoricalTrafficActiveAndUnrestrictedSchema = ParentPage.IsTrafficActive && NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted == true;
			// With traffic inactive, this Info message is the only rule applied.
			if (!ParentPage.IsTrafficActive)
			{
				MessageType = MessageType.Info;
				MessageLabel = TrafficSettingsPropertyPageViewRes.Historical_Info_Traffic_Not_IsActive;
			}
			else if (isHistoricalTrafficActiveAndUnrestrictedSchema)
			{
				// Evaluate if the schema type is 'optional' (thus, we can downgrade the error to a 'warning')
				bool isHistoricalTrafficComponentOptionalValue = NetworkDatasetSchemaProps?.IsHistoricalConfigurationAnOptionalTrafficComponent == true;
				bool isHistoricalTrafficComponentRequired = !isHistoricalTrafficComponentOptionalValue;
				// Error when the historical component is required and every historical bit is
				// missing.
				if (MessageType > MessageType.Error && isHistoricalTrafficComponentRequired && !isAllHistoricalTrafficComponentsNotConfigured)
				{
					MessageLabel = TrafficSettingsPropertyPageViewRes.Historical_Error_RequiredButNotConfigured;
					MessageType = MessageType.Error;
				}

				if (MessageType > MessageType.Error)
				{
					// Some, but not all, components are missing: the error lists their localized
					// headers.
					if (!isAllHistoricalTrafficComponentsValidFromSchemaProperties && isAllHistoricalTrafficComponentsNotConfigured)
					{
						string missingComponents = GetMissingHistoricalComponentsAsLocalizedString(theConfiguredTrafficComponentsFlags);
						MessageLabel = string.Format(TrafficSettingsPropertyPageViewRes.Historical_Error_MissingComponentsFormat1Arg, missingComponents);
						MessageType = MessageType.Error;
					}
				}

				if (MessageType > MessageType.Error)
				{
					// A total over 1440 minutes is an error on its own. Otherwise the start time
					// of day plus the total must not pass 1440. Example: a 22:00 start (1320) with
					// 4 slices of 60 minutes gives 1560, so the error is that it ends past
					// midnight. Ending exactly at midnight is accepted.
					if (TotalMinutesOfAllTimeSlices > 24 * 60) // 24-hours * 60-minutes-per-hour = 1440 total minutes-per-day
					{
						// Overflow not allowed on transition to midnight
						MessageLabel = TrafficSettingsPropertyPageViewRes.Historical_Error_TotalMinutesOfAllTimeSlicesGreaterThan24Hours;
						MessageType = MessageType.Error;
					}
					else if ((FirstTimeSliceStartTimeForCalendar.TimeOfDay.TotalMinutes + TotalMinutesOfAllTimeSlices) > (24.0 * 60.0)) // 24-hours * 60-minutes-per-hour = 1440 total minutes-per-day
					{
						// Again overflow not allowed on transition to midnight
						MessageLabel = TrafficSettingsPropertyPageViewRes.Historical_Error_LastTimeSliceEndsPastMidnight;
						MessageType = MessageType.Error;
					}
				}

				if (MessageType > MessageType.Warning)
				{
					// Also evaluate if the traffic historical schemas are using 'same' tables as existing live traffic schemas
					var theLiveTrafficSubPage = ParentPage.GetSubPage(TrafficSettingsItemType.Live) as TrafficSettingsLiveSubPage;
					var trafficProfileAssignmentsTableName = HistoricalTrafficStreetsProfilesJoinTableName;
					var tmcLiveTrafficProfilesTableName = theLiveTrafficSubPage?.LiveTMCTrafficProps?.LiveTrafficTableName;
					if (!string.IsNullOrWhiteSpace(trafficProfileAssignmentsTableName) && !string.IsNullOrWhiteSpace(tmcLiveTrafficProfilesTableName) && string.Equals(trafficProfileAssignmentsTableName, tmcLiveTrafficProfilesTableName, StringComparison.InvariantCultureIgnoreCase))
					{
						MessageLabel = TrafficSettingsPropertyPageViewRes.General_Warning_SameTableIsAssignedForBothHistoricalAndLiveUsage;
						MessageType = MessageType.Warning;
					}
				}

				// An optional component with every historical bit missing gets an Info message
				// instead of an error.
				if (MessageType > MessageType.Info && !isAllHistoricalTrafficComponentsNotConfigured && isHistoricalTrafficComponentOptionalValue)
				{
					MessageLabel = TrafficSettingsPropertyPageViewRes.Historical_Info_OptionalButNotConfigured;
					MessageType = MessageType.Info;
				}

				if (MessageType > MessageType.Info)
				{
					// Info when everything is configured but the first and last fields span only
					// one slice.
					if (isAllHistoricalTrafficComponentsValidFromSchemaProperties && TotalNumberOfTimeSlices == 1)
					{
						MessageLabel = TrafficSettingsPropertyPageViewRes.Historical_Info_OnlyOneTimeSliceDefined;
						MessageType = MessageType.Info;
					}
				}
			}

			ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);
			CanEditItems = isHistoricalTrafficActiveAndUnrestrictedSchema;
		}

		/// <summary>
		/// Builds a comma-style list of localized headers, or an empty string for None. A missing
		/// table hides its field-level entries, because only the table header is added in that
		/// case. Any missing profile ID bit adds a single header.
		/// </summary>
		private static string GetMissingHistoricalComponentsAsLocalizedString(TrafficSchemaTypeEnumFlag missingFlags)
		{
			if (missingFlags == TrafficSchemaTypeEnumFlag.None) { return string.Empty; }

			var collectMissingHistoricalTrafficComponents = new List<string>();
			if ((missingFlags & TrafficSchemaTypeEnumFlag.TrafficProfilesCategory) != 0)
			{
				if (missingFlags.HasFlag(TrafficSchemaTypeEnumFlag.ProfilesTableName))
				{
					collectMissingHistoricalTrafficComponents.Add(TrafficSettingsPropertyPageViewRes.Historical_ProfilesTableHeader);
				}
				else
				{
					if (missingFlags.HasFlag(TrafficSchemaTypeEnumFlag.FirstTimeSliceFieldName)) { collectMissingHistoricalTrafficComponents.Add(TrafficSettingsPropertyPageViewRes.Historical_FirstTimeSliceFieldHeader); }
					if (missingFlags.HasFlag(TrafficSchemaTypeEnumFlag.LastTimeSliceFieldName)) { collectMissingHistoricalTrafficComponents.Add(TrafficSettingsPropertyPageViewRes.Historical_LastTimeSliceFieldHeader); }
				}
			}
			if ((missingFlags & TrafficSchemaTypeEnumFlag.ProfileAssignmentCategory) != 0)
			{
				if (missingFlags.HasFlag(TrafficSchemaTypeEnumFlag.JoinTableName))
				{
					collectMissingHistoricalTrafficComponents.Add(TrafficSettingsPropertyPageViewRes.Historical_StreetsProfilesJoinTableHeader);
				}
				else
				{
					if (missingFlags.HasFlag(TrafficSchemaTypeEnumFlag.JoinTableFreeflowFieldName)) { collectMissingHistoricalTrafficComponents.Add(TrafficSettingsPropertyPageViewRes.Historical_TrafficProfilesFreeflowGenericFieldHeader); }
					if ((missingFlags & TrafficSchemaTypeEnumFlag.JoinTableProfileIDFieldNameCategory) != 0) { collectMissingHistoricalTrafficComponents.Add(TrafficSettingsPropertyPageViewRes.Historical_TrafficProfileAssignmentDayOfWeekToProfileIDMappingsHeader); }
				}
			}

			var displayText = string.Join(StringUtility.DefaultListDelimiter(forceSpaceAtEnd: true), [.. collectMissingHistoricalTrafficComponents]);
			return displayText;
		}

		/// <summary>
		/// The slice count is the index of the last field minus the index of the first, plus one.
		/// Example: indexes 3 and 26 give 24 slices, a 60-minute maximum, and with 60 minutes per
		/// slice, 1440 total minutes. A negative first index, or a last index before the first,
		/// gives 0 slices, a 1440 maximum, 0 total minutes and a finish time equal to the start.
		/// </summary>
		private void UpdateDerivedValues()
		{
			var theSchemaInstance = HistoricalTrafficProfilesTable;

			int firstStartIndexZeroBasedTsfIndex = FieldsUtility.QueryFieldIndex(theSchemaInstance, FirstTimeSliceFieldName);
			int lastForwardInclusiveZeroBasedTsfIndex = FieldsUtility.QueryFieldIndex(theSchemaInstance, LastTimeSliceFieldName);
			TotalNumberOfTimeSlices = firstStartIndexZeroBasedTsfIndex >= 0 && lastForwardInclusiveZeroBasedTsfIndex >= firstStartIndexZeroBasedTsfIndex ? (lastForwardInclusiveZeroBasedTsfIndex - firstStartIndexZeroBasedTsfIndex) + 1 : 0;
			MaxMinutesPerTimeSlice = TotalNumberOfTimeSlices > 1 ? (24 * 60) / TotalNumberOfTimeSlices : (24 * 60);
			TotalMinutesOfAllTimeSlices = TotalNumberOfTimeSlices * MinutesPerTimeSlice;
			LastTimeSliceFinishTimeForCalendar = FirstTimeSliceStartTimeForCalendar.AddMinutes(TotalMinutesOfAllTimeSlices);
		}

		#region ObservableCollections Data Update

		/// <summary>
		/// First-slice candidates are the floating-point numeric columns of the chosen profiles
		/// table.
		/// </summary>
		private void RefreshTrafficProfilesTableFieldNames()
		{
			var theSchemaInstance = HistoricalTrafficProfilesTable;

			int[] numericTypeColumnIndexes = FieldsUtility.QueryNumericFloatingTypesFieldIndexes(theSchemaInstance);
			string[] candidateFieldNamesFiltered = FieldsUtility.QueryFieldNames(theSchemaInstance, numericTypeColumnIndexes);

			// NOTE: The initial value of the rule always needs to first defaulted to current property value
			string fieldNameDefault = FirstTimeSliceFieldName;
			// The current name is kept if it is a candidate, compared case-insensitively.
			// Otherwise the only candidate is used when there is exactly one, and an empty name
			// when there are none or several.
			if (string.IsNullOrWhiteSpace(fieldNameDefault) || !candidateFieldNamesFiltered.Contains(fieldNameDefault, StringComparer.InvariantCultureIgnoreCase))
			{
				// Given default value now appears to be invalid; use a single candidate if there is exactly one
				fieldNameDefault = string.Empty;
				if (candidateFieldNamesFiltered.Length == 1)
				{
					fieldNameDefault = candidateFieldNamesFiltered.First();
				}
			}

			CandidateFirstTimeSliceFieldNames = new ObservableCollection<string>(candidateFieldNamesFiltered);
			FirstTimeSliceFieldName = fieldNameDefault;
			// Called unconditionally, because the setter above rebuilds the last-slice candidates
			// only on a change while the page is initialized.
			RefreshLastStartTimeField(); // <- NOTE: Initializes property using dependent candidates
		}

		private void RefreshTrafficStreetsProfilesJoinTableFieldNames()
		{
			var theSchemaInstance = HistoricalTrafficStreetsProfilesJoinTable;

			// Columns named in DataSourceFieldViewModel.KeywordFieldNames are excluded from both
			// the free-flow and the profile ID candidates.
			HashSet<int> removeColumnIndices = [.. FieldsUtility.QueryFieldIndexes(theSchemaInstance, DataSourceFieldViewModel.KeywordFieldNames)];

			HashSet<int> candidateNumericTypeColumnIndexes = TrafficProfileDataUnitsDomain == UnitsDomain.Speed ? [.. FieldsUtility.QueryNumericTypesFieldIndexes(theSchemaInstance)] : [.. FieldsUtility.QueryNumericFloatingTypesFieldIndexes(theSchemaInstance)];
			candidateNumericTypeColumnIndexes.ExceptWith(removeColumnIndices); // <- Remove keyword column indices
			string[] candidateFieldNamesFiltered = FieldsUtility.QueryFieldNames(theSchemaInstance, [.. candidateNumericTypeColumnIndexes]);
			// NOTE: The initial value of the rule always needs to first defaulted to current property value
			string fieldNameDefault = FreeflowFieldName;
			// Same keep, single-candidate or empty rule as for the first time-slice field.
			if (string.IsNullOrWhiteSpace(fieldNameDefault) || !candidateFieldNamesFiltered.Contains(fieldNameDefault, StringComparer.InvariantCultureIgnoreCase))
			{
				// Given default value now appears to be invalid; use a single candidate if there is exactly one
				fieldNameDefault = string.Empty;
				if (candidateFieldNamesFiltered.Length == 1)
				{
					fieldNameDefault = candidateFieldNamesFiltered.First();
				}
			}

			CandidateFreeflowFieldNames.Clear();
			CandidateFreeflowFieldNames.AddRange(candidateFieldNamesFiltered);
			FreeflowFieldName = fieldNameDefault;

			// Profile ID candidates are limited to integral numeric columns.
			HashSet<int> candidateProfileIdTypeColumnIndexes = [.. FieldsUtility.QueryNumericIntegralTypesFieldIndexes(theSchemaInstance)];
			candidateProfileIdTypeColumnIndexes.ExceptWith(removeColumnIndices); // <- Remove keyword column indices
			string[] candidateProfileIDFieldNamesFiltered = FieldsUtility.QueryFieldNames(theSchemaInstance, [.. candidateProfileIdTypeColumnIndexes]);
			CandidateProfileIDFieldNames.Clear();
			CandidateProfileIDFieldNames.AddRange(candidateProfileIDFieldNamesFiltered);

			// Each weekday row reloads its own candidates before the stored assignments are
			// checked against the new list.
			var refreshAssignments = ProfileIDFieldAssignments;
			if (refreshAssignments?.Any() == true)
			{
				foreach (var dowProfileIDFieldName in refreshAssignments)
				{
					dowProfileIDFieldName.RefreshCandidateFieldNames();
				}
			}
			RefreshProfileIDAssignments(); // <- NOTE: Initializes property using dependent candidates
		}

		/// <summary>
		/// Last-slice candidates are the floating-point columns from the FieldsUtility overload
		/// that takes the first field's index, cut to the leading run of consecutive indexes. This
		/// keeps the count computed in UpdateDerivedValues meaningful.
		/// </summary>
		private void RefreshLastStartTimeField()
		{
			var theSchemaInstance = HistoricalTrafficProfilesTable;

			int zeroBasedFirstTimeSliceFieldIndex = FieldsUtility.QueryFieldIndex(theSchemaInstance, FirstTimeSliceFieldName);
			int[] numericTypeColumnIndexes = FieldsUtility.QueryNumericFloatingTypesFieldIndexes(theSchemaInstance, zeroBasedFirstTimeSliceFieldIndex);
			if (zeroBasedFirstTimeSliceFieldIndex >= 0)
			{
				// FirstOrDefault on an empty array gives 0, so iPrevious becomes -1. The first
				// element always passes, and the run stops at the first gap. Example: 4, 5, 6, 8,
				// 9 keeps 4, 5, 6. The cut is skipped when the first field is not found.
				int iPrevious = numericTypeColumnIndexes.FirstOrDefault() - 1;
				numericTypeColumnIndexes = [.. numericTypeColumnIndexes.TakeWhile(i =>
				{
					var result = i == iPrevious + 1;
					iPrevious = i;
					return result;
				})];
			}
			string[] candidateFieldNamesFiltered = FieldsUtility.QueryFieldNames(theSchemaInstance, numericTypeColumnIndexes);

			// NOTE: The initial value of the rule always needs to first defaulted to current property value
			string fieldNameDefault = LastTimeSliceFieldName;
			// An invalid last field falls back to the first field, which gives a single slice.
			if (string.IsNullOrWhiteSpace(fieldNameDefault) || !candidateFieldNamesFiltered.Contains(fieldNameDefault, StringComparer.InvariantCultureIgnoreCase))
			{
				// Given default value now appears to be invalid, default to the 'first' time slice field value instead
				fieldNameDefault = FirstTimeSliceFieldName;
			}

			CandidateLastTimeSliceFieldNames = new ObservableCollection<string>(candidateFieldNamesFiltered);
			LastTimeSliceFieldName = fieldNameDefault;

			// Called unconditionally, because the LastTimeSliceFieldName setter recomputes only on
			// a change while the page is initialized.
			UpdateDerivedValues();
		}

		#endregion ObservableCollections Data Update

		/// <summary>Event Handler for <see cref="TrafficStreetsProfileIDFieldAssignmentViewModel"/> derived types to propagate the assignment, to within the network dataset schema</summary>
		internal void UpdatedProfileIDAssignment(DayOfWeek dow, string fieldName)
		{
			// Does nothing without a model, before the parent page is initialized, when the stored
			// array is not 7 long, or for a weekday outside 0 to 6. The model array is indexed by
			// (int)dow, so the display rotation plays no part.
			var theTrafficDataInstance = NetworkDatasetSchemaProps.TrafficDataModel;
			if (theTrafficDataInstance is null) { return; }

			// Then propagate the change event
			if (ParentPage.IsInitialized)
			{
				string[] existingFieldNamesEachmentMapping = theTrafficDataInstance.JoinTableProfileIDFieldNames;
				if (existingFieldNamesEachmentMapping?.Length != CountDaysOfWeek) { return; }

				var dowCastInt = (int)dow;
				if (dowCastInt < 0 || dowCastInt >= CountDaysOfWeek) { return; }

				var doWExistingFieldAssignment = theTrafficDataInstance.JoinTableProfileIDFieldNames[dowCastInt];
				var fieldCount = CandidateProfileIDFieldNames?.Count ?? 0;
				// Normalises the input: a blank name, no candidates or a name not in the list
				// gives null; otherwise the candidate's own spelling, matched case-insensitively.
				fieldName = string.IsNullOrWhiteSpace(fieldName) || fieldCount <= 0 ? null : CandidateProfileIDFieldNames?.FirstOrDefault(n => n.Equals(fieldName, StringComparison.OrdinalIgnoreCase));

				var clearFieldAssignment = doWExistingFieldAssignment is null && fieldName is null;
				var newDowAssignment = doWExistingFieldAssignment is { } && fieldName is { };
				if (clearFieldAssignment) { return; }
				// Skips when both values are null, or when both are set and equal ignoring case.
				// Example: a stored empty string with a blank input is not null, so null is
				// written and SetModified is called.
				if (newDowAssignment && string.Equals(fieldName, doWExistingFieldAssignment, StringComparison.OrdinalIgnoreCase)) { return; }

				// Change detected: update both the historical version and the subpage layer up through the hierarchy
				existingFieldNamesEachmentMapping[dowCastInt] = fieldName;

				SetModified();
			}
		}

		/// <summary>Event Handler for <see cref="TrafficStreetsProfileIDFieldAssignmentViewModel"/> derived types to refresh the display format of this subpage (front side); schema-to-UI</summary>
		internal void RefreshProfileIDAssignments()
		{
			// Uses the same normalisation as UpdatedProfileIDAssignment for all 7 days, checking
			// the model's stored names against the current candidates. Stored names that are not
			// candidates become null. No SetModified is called, because this is a schema-to-UI
			// refresh rather than a user edit.
			var theTrafficDataInstance = NetworkDatasetSchemaProps.TrafficDataModel;
			if (theTrafficDataInstance is null) { return; }

			string[] existingFieldNamesEachmentMapping = theTrafficDataInstance.JoinTableProfileIDFieldNames;
			if (existingFieldNamesEachmentMapping?.Length != CountDaysOfWeek) { return; }

			var fieldCount = CandidateProfileIDFieldNames?.Count ?? 0;
			for (int zBnDowCastInt = 0; zBnDowCastInt < CountDaysOfWeek; zBnDowCastInt++)
			{
				var doWExistingFieldAssignment = existingFieldNamesEachmentMapping[zBnDowCastInt];
				string chosenFieldAssignment = string.Empty;
				chosenFieldAssignment = string.IsNullOrWhiteSpace(doWExistingFieldAssignment) || fieldCount <= 0 ? null : CandidateProfileIDFieldNames?.FirstOrDefault(n => n.Equals(doWExistingFieldAssignment, StringComparison.OrdinalIgnoreCase));

				var clearFieldAssignment = doWExistingFieldAssignment is null && chosenFieldAssignment is null;
				var newDowAssignment = doWExistingFieldAssignment is not null && chosenFieldAssignment is not null;
				if (clearFieldAssignment) { continue; }
				if (newDowAssignment && string.Equals(chosenFieldAssignment, doWExistingFieldAssignment, StringComparison.OrdinalIgnoreCase)) { continue; }

				// Change detected: update the historical version (but not the subpage layer since we're actually 'refreshing'/'over-writing' the 'schema-to-UI' model in this case)
				existingFieldNamesEachmentMapping[zBnDowCastInt] = chosenFieldAssignment;
			}
		}

		public override void Validate()
		{
			// A schema without traffic is always valid. Otherwise the result depends on the
			// MessageType left by the last UpdateStatus run.
			if (!NetworkDatasetSchemaProps.UsesTraffic)
			{
				IsValid = true;
				return;
			}

			// We are valid if there are NO fields with Error Messages
			IsValid = MessageType != MessageType.Error;
		}

		#endregion
	}
}
