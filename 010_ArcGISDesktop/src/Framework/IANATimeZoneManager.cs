using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Threading.Tasks;


namespace ArcGIS.Desktop.Framework
{
	/// <summary>
	///Provides methods to discover time zones and convert time zone information using IANA Time Zone IDs.  Internal service will obtain and cache IANA data including mapping of IANA to Windows time zone IDs as supplied by the Windows operating system. 
	///
	/// https://learn.microsoft.com/en-us/windows/win32/intl/mapping-windows-and-iana-time-zone-ids
	/// 
	/// https://learn.microsoft.com/en-us/windows/win32/api/_intl/handling-dynamic-time-zones
	/// 
	/// An IANA time zone ID represents one of three kinds of time zone:
	///
	/// - Fixed Offset time zones can be recognized in three ways:
	///   - They all begin with the prefix "Etc/"; hence any ID beginning with the prefix "Etc/" represents a Fixed Offset time zone.
	///   - They include the following time zone abbreviations: CET, CST6CDT, EET, EST, EST5EDT, HST, MET, MST, MST7MDT, NET, PLT, PRC, PST8PDT, ROC, ROK, W-SU, WET.
	///   - They include the following IDs: -FT, -UTC, FT, MIT, UTC, UTC.
	/// - Rule time zones use periodic rules and can be recognized by the fact that their IDs usually have city names within them; however, because of aliases, the ID does not always represent the city in which the time zone is located. Also, Rule time zones include the UTC time zone, which is the only one without an offset or rule. Therefore, any ID other than a Fixed Offset or Rule time zone represents a Rule time zone.
	/// - Link time zones link to some other time zone but are not guaranteed to have an alias. The Linked time zone, however, could be either a Rule or Fixed Offset zone.
	/// </summary>
	public class IANATimeZoneManager
	{
		/// <summary>
		/// Compared with ==, so these IDs are case-sensitive.
		/// </summary>
		internal const string EmptyZoneId = "EMPTY_ID";
		internal const string UnknownZoneId = "UNKNOWN";
		internal const string SystemZoneId = "system";

		private static Internal.DesktopService.ITimeZoneService _timeZoneService;
		internal static Internal.DesktopService.ITimeZoneService TimeZoneService
		{
			get
			{
				// Resolved lazily on first use; if Find returns null, each later access tries
				// again.
				if (_timeZoneService == null)
				{
					_timeZoneService = Internal.Framework.Utilities.ServiceManager.Find<Internal.DesktopService.ITimeZoneService>();
				}
				return _timeZoneService;
			}
		}

		internal IANATimeZoneManager()
		{
		}

		/// <summary>
		/// Static state, so every manager instance shares one cache and one set of special zones.
		/// </summary>
		private static bool cached = false;
		private static Task _initializingTask = null;
		private static List<IANATimeZoneData> _timeZones;
		private static IANATimeZoneData _emptyTimeZone;
		private static IANATimeZoneData _unknownTimeZone;
		private static IANATimeZoneData _systemTimeZone;
		private static IANATimeZoneData _localTimeZone;

		/// <summary>
		/// Async load that runs the service query on a queued task; after it completes, later calls
		/// return immediately.
		/// </summary>
		private static async Task CacheTimeZoneInfoAsync()
		{
			if (cached)
				return;
			try
			{
				// While a load is running, later callers await the same task instead of starting a
				// second query to the service.
				if (_initializingTask == null)
				{
					// The list is created before the queued task starts, so the task's adds land
					// in the same static list that BuildTimeZoneList reads.
					var list = new List<IANATimeZoneData>();
					_timeZones = list;
					_initializingTask = QueuedTask.Run(() =>
					{
						var timeZones = TimeZoneService.GetIANATimeZones();
						if (timeZones != null)
						{
							foreach (var tz in timeZones)
							{
								var ianaTimeZone = IANATimeZoneData.Create(tz);
								if (ianaTimeZone != null)
								{
									list.Add(ianaTimeZone);
								}
							}
						}
						// Built during caching so that _localTimeZone is set before
						// BuildTimeZoneList reads it.
						GetLocalTimeZoneInternal();
					});
				}
				await _initializingTask;
			}
			catch
			{
			}
			finally
			{
				// Both flags are reset even when loading throws, so a failure is never retried and
				// the list keeps only the zones added before the failure.
				_initializingTask = null;
				cached = true;
			}

		}
		/// <summary>
		/// Synchronous load on the calling thread, used by GetTimeZones.
		/// </summary>
		private static void CacheTimeZoneInfo()
		{
			if (cached)
				return;
			var list = new List<IANATimeZoneData>();
			try
			{
				var timeZones = TimeZoneService.GetIANATimeZones();
				if (timeZones != null)
				{
					foreach (var tz in timeZones)
					{
						var ianaTimeZone = IANATimeZoneData.Create(tz);
						if (ianaTimeZone != null)
						{
							list.Add(ianaTimeZone);
						}
					}
				}
				// Same order as the async load: catalog first, then the local zone.
				GetLocalTimeZoneInternal();
			}
			catch
			{
			}
			finally
			{
				_timeZones = list;
				cached = true;
			}
		}

		internal static IANATimeZoneData GetLocalTimeZoneInternal()
		{
			// The formatted names are stored on the cached instance, so the local-zone format is
			// applied only once.
			if (_localTimeZone == null)
			{
				_localTimeZone = IANATimeZoneData.Create(TimeZoneService.GetLocalIANATimeZone());
				if (_localTimeZone != null)
				{
					_localTimeZone.DisplayName = string.Format(Internal.Core.Properties.Resources.TZCLocalTimeZoneFmt, _localTimeZone.DisplayName);
					_localTimeZone.LongDisplayName = string.Format(Internal.Core.Properties.Resources.TZCLocalTimeZoneFmt, _localTimeZone.LongDisplayName);
				}
			}
			return _localTimeZone;
		}

		internal async Task<IReadOnlyList<IANATimeZoneData>> GetTimeZonesAsync(bool includeLocalTimeZone = true, bool includeUnknownTimeZone = false, bool includeEmptyTimeZone = false)
		{
			if (!cached)
			{
				await CacheTimeZoneInfoAsync();
			}
			return BuildTimeZoneList(includeLocalTimeZone, includeUnknownTimeZone, includeEmptyTimeZone);
		}

		private IReadOnlyList<IANATimeZoneData> BuildTimeZoneList(bool includeLocalTimeZone = true, bool includeUnknownTimeZone = false, bool includeEmptyTimeZone = false)
		{
			var results = new List<IANATimeZoneData>();
            // Special zones are created by their getters on first request when the matching
            // include flag is set.
            if (includeUnknownTimeZone)
                results.Add(GetUnknownTimeZone());
            if (includeEmptyTimeZone)
                results.Add(GetEmptyTimeZone());
			// Order is fixed: unknown, empty, local, then the service catalog, so the special
			// entries always lead the list.
			if (includeLocalTimeZone && _localTimeZone != null)
				results.Add(_localTimeZone);
			if (_timeZones != null)
				results.AddRange(_timeZones);
			// Each call builds a new list, so callers get a snapshot that later loads do not
			// change.
			return results.AsReadOnly();
		}

		/// <summary>
		/// Returns the empty time zone (i.e. no time zone has been specified)
		/// </summary>
		/// <returns></returns>
		public IANATimeZoneData GetEmptyTimeZone()
		{
			if (_emptyTimeZone == null)
			{
                // Empty and system names are wrapped in angle brackets; the unknown name is not.
                _emptyTimeZone = new IANATimeZoneData()
                {
                    DisplayName = "<" + Internal.Core.Properties.Resources.TZCNoTimeZone + ">",
                    LongDisplayName = "<" + Internal.Core.Properties.Resources.TZCNoTimeZone + ">",
                    TimeZoneId = EmptyZoneId
                };
            }
            return _emptyTimeZone;
		}

		/// <summary>
		/// Returns an "unknown" time zone (i.e. an unrecognized time zone has been specified)
		/// </summary>
		/// <returns></returns>
		public IANATimeZoneData GetUnknownTimeZone()
		{
			if (_unknownTimeZone == null)
			{
                _unknownTimeZone = new IANATimeZoneData()
                {
                    DisplayName = Internal.Core.Properties.Resources.TZCUnknownTimeZone,
                    LongDisplayName = Internal.Core.Properties.Resources.TZCUnknownTimeZone,
                    TimeZoneId = UnknownZoneId
                };
            }
            return _unknownTimeZone;
		}


		/// <summary>
		/// Returns an "System" time zone (defined as the time zone at the time of usage). 
		/// <para/>
		/// For example used by default time zones to indicate a date with no time should be displayed using the same time information regardless of the clients time zone.
		/// or for example when a system component uses it's own system time rather than converting to the time zone of the client.
		/// </summary>
		/// <returns></returns>
		public IANATimeZoneData GetSystemTimeZone()
		{
			if (_systemTimeZone == null)
			{
				_systemTimeZone = new IANATimeZoneData()
				{
					DisplayName = "<" + Internal.Core.Properties.Resources.TZCSystemTimeZone + ">",
					LongDisplayName = "<" + Internal.Core.Properties.Resources.TZCSystemTimeZone + ">",
 					TimeZoneId = SystemZoneId
				};
			}
			return _systemTimeZone;
		}


		/// <summary>
		/// Provides the current time zone on the client.
		/// </summary>
		/// <returns></returns>
		public IANATimeZoneData GetLocalTimeZone()
		{
			return GetLocalTimeZoneInternal();
		}


		/// <summary>
		/// Returns all known time zones.
		/// </summary>
		/// <param name="includeLocalTimeZone">If true, the Local time zone will be included in the list (Default: true)</param>
		/// <param name="includeUnknownTimeZone">If true, the special "unknown" time zone will be included in the list (Default: false)</param>
		/// <param name="includeEmptyTimeZone">If true, the special empty time zone will be included in the list (Default: false)</param>
		/// <returns></returns>
		public IReadOnlyList<IANATimeZoneData> GetTimeZones(bool includeLocalTimeZone = true, bool includeUnknownTimeZone = false, bool includeEmptyTimeZone = false)
		{
			if (!cached)
			{
				CacheTimeZoneInfo();
			}
			return BuildTimeZoneList(includeLocalTimeZone, includeUnknownTimeZone, includeEmptyTimeZone);
		}

		/// <summary>
		/// Returns the time zone with the provided ID. May return null if the provided ID could not be matched.
		/// <para/>
		/// The timeZoneID may be an IANA ID, or Windows OS ID.
		/// <para/>
		/// If the timeZoneID is recognized it will return a IANATimeZoneData
		/// <para/>
		/// If the timeZoneID is one of the special values it will return the cached instance of the special time zone (see GetUnknownTimeZone, GetSystemTimeZone and GetEmptyTimeZone).
		/// </summary>
		/// <param name="timeZoneID"></param>
		/// <returns>null if not matched</returns>
		public IANATimeZoneData GetTimeZoneByID(string timeZoneID)
		{
			// Null or empty returns null before any special-ID or service check.
			if (string.IsNullOrEmpty(timeZoneID))
				return null;
			// Special IDs are matched exactly and case-sensitively, and before the service is
			// asked, so they return the shared cached instances.
			if (timeZoneID == EmptyZoneId)
				return GetEmptyTimeZone();
			if (timeZoneID == UnknownZoneId)
				return GetUnknownTimeZone();
			if (timeZoneID == SystemZoneId)
				return GetSystemTimeZone();

			// A blank display name means the service did not match the ID.
			TimeZoneService.GetTimeZoneDisplayFromID(timeZoneID, out string displayName, out string longOffsetDisplayName);
			if (!string.IsNullOrWhiteSpace(displayName))
			{
				// A new instance is built on every match; it is not the instance held in the
				// cached list.
				return new IANATimeZoneData
				{
					TimeZoneId = timeZoneID,
					DisplayName = displayName,
					LongDisplayName = longOffsetDisplayName
				};
			}
			return null;
		}


		/// <summary>
		/// Provides mapping to the Windows ID when an ID as IANA time zone ID (including time zone aliases) is provided.
		/// </summary>
		/// <param name="ianaID"></param>
		/// <returns>empty string if not a ID that can be matched on the system (or specified time zone is a link time zone - which should use the link zone ID not the target).</returns>
		public static string GetWindowsIDFromIanaID(string ianaID)
		{
			// Blank input returns an empty string without calling the service, the same value the
			// service gives for an unmatched ID.
			if (!string.IsNullOrWhiteSpace(ianaID))
				return TimeZoneService.GetWindowsIDFromIanaID(ianaID);
			return string.Empty;
		}

		/// <summary>
		/// Provides mapping to the IANA (including time zone aliases) ID when an ID as a Windows ID was provided.
		/// </summary>
		/// <param name="windowsID"></param>
		/// <param name="respectDST">If respect the provided DST flag to return a DST specific mapping, currently this only changes America/Phoenix to reposed MST-7MST7MST if not using respectDST.</param>
		/// <returns>empty string if not a ID that can be matched on the system.</returns>
		public static string GetIanaIDFromWindowsID(string windowsID, bool respectDST = true)
		{
			// Blank input returns an empty string without calling the service.
			if (!string.IsNullOrWhiteSpace(windowsID))
				return TimeZoneService.GetIanaIDFromWindowsID(windowsID, respectDST);
			return string.Empty;
		}

		/// <summary>
		/// Indicates if the specified ID is an IANA ID.
		/// <para/>
		/// This is based on if the internal IANA catalog recognizes the ID. So it will not be true if the specified timeZoneID is unknown to the current operating system, or internal data.
		/// <para/>
		/// Time zone aliases will return true.
		/// <para/>
		/// The Windows ID, or any of the special time zone IDs will return false (e.g. "FT", "MST7MST7MST", "EMPTY_ID","UNKNOWN","system")
		/// </summary>
		/// <param name="timeZoneID"></param>
		/// <returns></returns>
		public static bool IsIanaID(string timeZoneID)
		{
			if (string.IsNullOrWhiteSpace(timeZoneID))
				return false;
			//Windows ID and special time zone can not be IANA
			if (TimeZoneService.IsWindowsID(timeZoneID) || timeZoneID == EmptyZoneId || timeZoneID == UnknownZoneId || timeZoneID == SystemZoneId)
				return false;
			// Any ID with a non-blank display name counts as IANA, aliases included.
			TimeZoneService.GetTimeZoneDisplayFromID(timeZoneID, out string displayName, out string longDisplayName);
            return !string.IsNullOrWhiteSpace(displayName);
        }

		/// <summary>
		/// Indicates if the specified ID is a Windows OS ID.
		/// </summary>
		/// <param name="timeZoneID"></param>
		/// <returns></returns>
		public static bool IsWindowsID(string timeZoneID)
		{
			// Blank input returns false without calling the service.
			if (string.IsNullOrWhiteSpace(timeZoneID))
				return false;
			return TimeZoneService.IsWindowsID(timeZoneID);
		}

		/// <summary>
		/// Indicates if the time zone has a default DST offset configured.
		/// <para/>
		/// False is returned if the time zone is not DST, if the time zone is unrecognized, or if the DST offset for the time zone is 0 (hour)
        /// </summary>
        /// <param name="timeZoneID"></param>
        /// <returns></returns>
        public static bool HasDefaultDstOffset(string timeZoneID)
		{
			// The empty and unknown IDs return false without calling the service; every other
			// non-blank ID goes to the service.
			if (string.IsNullOrWhiteSpace(timeZoneID) || timeZoneID == EmptyZoneId || timeZoneID == UnknownZoneId)
				return false;
			return TimeZoneService.HasDefaultDstOffset(timeZoneID);
		}
    }
}
