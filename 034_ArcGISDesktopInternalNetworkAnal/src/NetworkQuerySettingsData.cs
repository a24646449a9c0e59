using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
	/// <summary>
	/// Immutable summary of network query parameters for one of the Transportation NA Network Analysis tasks.
	/// </summary>
	public struct NetworkQuerySettingsData : IEquatable<NetworkQuerySettingsData>
	{   
		#region constructors
		/// <summary>
		/// When you call this constructor, you are passing data into an object
		/// that promises never to change the values during the lifetime of the object.
		/// </summary>
		internal NetworkQuerySettingsData(
			TravelModeContextType travelModeCtxtType = TravelModeContextType.None,
			string travelModeCtxtName = "",
			NASynchronizeUsageType timeUsage = NASynchronizeUsageType.None,
			DayOfWeek dayOfWeek = DayOfWeek.Sunday, // arbitrary
			DateTime calendarDate = default(DateTime), // Jan 1, 0001
			DateTime timeOfDay = default(DateTime), // Jan 1, 0001
			NATimeReferenceUsageFlag timeReferenceUsage = NATimeReferenceUsageFlag.Undefined)
		{
			TravelModeContextType = travelModeCtxtType;
			TravelModeContextName = travelModeCtxtName;
			TimeUsage = timeUsage;
			DayOfWeek = dayOfWeek;
			CalendarDate = calendarDate;
			TimeOfDay = timeOfDay;
			TimeReferenceUsage = timeReferenceUsage;
		}
		#endregion
		#region readonly properties
		/// <summary>
		/// Default settings: no travel mode, time not used, today's date and 8 AM local time.
		/// </summary>
		public static NetworkQuerySettingsData DefaultFactory
		{
			get
			{
				// The object initializer assigns through the private setters, so every field here
				// overrides the default(DateTime) that the constructor would leave. Example: if
				// StaticToday is midnight of a Tuesday, TimeOfDay becomes 08:00 that Tuesday and
				// DayOfWeek is Tuesday.
				return new NetworkQuerySettingsData
				{
					TravelModeContextType = TravelModeContextType.None,
					TravelModeContextName = string.Empty,
					TimeUsage = NASynchronizeUsageType.None,
					DayOfWeek = StaticToday.DayOfWeek,
					CalendarDate = StaticToday,
					TimeOfDay = StaticToday.AddHours(8),
					TimeReferenceUsage = NATimeReferenceUsageFlag.DateTimeIsLocal
				};
			}
		}
		/// <summary>
		/// Whether the service supports travel modes and whether the user selected a travel mode.
		/// </summary>
		public TravelModeContextType TravelModeContextType { get; private set; }
		/// <summary>
		/// Selected context travel mode name.
		/// </summary>
		public string TravelModeContextName { get; private set; }
		/// <summary>
		/// Whether time info is undefined,
		/// irrelevant to query execution, or at least one time field is relevant.
		/// </summary>
		internal NASynchronizeUsageType TimeUsage { get; private set; }
		/// <summary>
		/// Only if TimeUsage is NASynchronizeUsageType.DayOfWeek.
		/// </summary>
		public DayOfWeek DayOfWeek { get; private set; }
		/// <summary>
		/// Only if TimeUsage is NASynchronizeUsageType.CustomDateAndTimeOfDay.
		/// </summary>
		internal DateTime CalendarDate { get; private set; }
		/// <summary>
		/// Only if TimeUsage is NASynchronizeUsageType.CustomDateAndTimeOfDay, or NASynchronizeUsageType.Today.
		/// </summary>
		internal DateTime TimeOfDay { get; private set; }
		/// <summary>
		/// Flag values about date and time to use in queries, how to interpret timezoneless values.
		/// </summary>
		internal NATimeReferenceUsageFlag TimeReferenceUsage { get; private set; }
		#endregion
		#region readonly fields
		/// <summary>
		/// Captured once per process by the static constructor, so DefaultFactory keeps returning
		/// the date the type was first used, even after midnight passes in a long session.
		/// </summary>
		internal static DateTime StaticToday { get; private set; }
		static NetworkQuerySettingsData() { StaticToday = DateTime.Today; }
		#endregion
		/// <summary>
		/// Finds the candidate whose context type and name both match this object's travel mode.
		/// </summary>
		/// <param name="candidates">Travel modes to search.</param>
		/// <returns>Index of the first matching candidate, or -1.</returns>
		public int FindMatchedTravelMode(TravelModeContextData[] candidates)
		{
			// A null array yields -1, the same as no match, so callers cannot tell the two apart.
			if (candidates == null)
				return -1; // not found, no data assigned. 
			// Copied to locals so the lambda captures plain values instead of this struct.
			TravelModeContextType searchType = TravelModeContextType;
			string searchName = TravelModeContextName;
			// Returns the first match only; with duplicate type and name pairs, later entries are
			// never found.
			return Array.FindIndex(candidates, (TravelModeContextData candidate) =>
			{
				return (candidate.ContextType == searchType) && (candidate.Name == searchName);
			});
		}
		#region overrides
		#region Equality
		public bool Equals(NetworkQuerySettingsData other)
		{
			// Compare subset of travel mode properties.
			if (TravelModeContextType != other.TravelModeContextType) return false;
			// Ordinal string comparison: a null name and an empty name are not equal here, though
			// the default constructor argument and DefaultFactory both use an empty string.
			if (TravelModeContextName != other.TravelModeContextName) return false;
			// Compare subset of query parameters.
			if (TimeUsage != other.TimeUsage) return false;
			// Time fields count only when TimeUsage says they are used, so two values that differ
			// only in an unused field, such as a stale DayOfWeek, are still equal.
			if (UsesDayOfWeek && DayOfWeek != other.DayOfWeek) return false;
			if (UsesCalendarDate && CalendarDate != other.CalendarDate) return false;
			if (UsesTimeOfDay && TimeOfDay != other.TimeOfDay) return false;
			// TimeReferenceUsage is ignored unless time matters (TimeUsage neither None nor
			// TimeIgnored), because it only says how timezoneless times are read.
			if (IsTimeAware && TimeReferenceUsage != other.TimeReferenceUsage) return false;
			// No hidden fields, no reflection-driven fields, no data from outside of this object.
			return true;
		}
		public override bool Equals(object objOther)
		{
			// A boxed value of this struct unboxes here; any other type, or null, is unequal.
			if (objOther is NetworkQuerySettingsData)
			{
				NetworkQuerySettingsData data = (NetworkQuerySettingsData)objOther;
				return Equals(data);
			}
			return false;
		}
		public override int GetHashCode()
		{   // Define the identity of the object based upon the same fields that matter for operator.Equals method.
			// Only fields that Equals always compares are hashed; the time fields are compared
			// conditionally on TimeUsage, so hashing them could give equal values different
			// hashes.
			return 42 + ((TravelModeContextType.GetHashCode() * 17) +
				((TravelModeContextName != null) ? TravelModeContextName.GetHashCode() : 51) * 5 + // * 5 is arbitrary
				(TimeUsage.GetHashCode() * 13));
		}
		#endregion
		#endregion
		#region readonly convenience properties
		/// <summary>
		/// i.e. TimeUsage is neither None nor TimeIgnored.
		/// </summary>
		public bool IsTimeAware { get { return TimeUsage != NASynchronizeUsageType.None && TimeUsage != NASynchronizeUsageType.TimeIgnored; } }
		/// <summary>
		/// whether the day of week is used
		/// </summary>
		public bool UsesDayOfWeek { get { return TimeUsage == NASynchronizeUsageType.DayOfWeek; } }
		/// <summary>
		/// whether the calendar date is used
		/// </summary>
		public bool UsesCalendarDate { get { return TimeUsage == NASynchronizeUsageType.CustomDateAndTimeOfDay; } }
		/// <summary>
		/// whether the time of day is used
		/// </summary>
		public bool UsesTimeOfDay { get { return UsesDayOfWeek || UsesCalendarDate || TimeUsage == NASynchronizeUsageType.Today; } }
		#endregion
	}
}
