/*
 * Keeps a query's temporal settings as separate components: synchronize usage, day of week,
 * calendar date, time of day and time reference. The private constructor splits a single date-time
 * into these components, and the internal constructors feed it from query settings data or from a
 * query context interop. AreEquivalent compares two instances, but only on the components that
 * QueryApplicableComponents marks as relevant for their shared synchronize usage.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  /// <summary>
  ///  [Internal Helper Structure] Holds NDNetworkQueryTemporalPropsData settings in-memory in a value-type structure.
  /// </summary>

  internal struct NetworkQueryTemporalPropsData
  {
    #region Private Constructors
    /// <summary>
    /// The components are derived from one instant. For an input of 14:30 on a Tuesday, DayOfWeek
    /// is Tuesday, CalendarDate is that day at midnight, and TimeOfDay is that same day at 14:30. A
    /// true hint selects local time inputs and a false hint selects UTC.
    /// </summary>
    private NetworkQueryTemporalPropsData(NASynchronizeUsageType synchronizeUsage, DateTime extendedDateTime, bool hintIsGeoLocalQuery)
      : this(synchronizeUsage
    , extendedDateTime.DayOfWeek
    , extendedDateTime.Date
    , extendedDateTime.Date + extendedDateTime.TimeOfDay
    , hintIsGeoLocalQuery ? NATimeReferenceUsageFlag.GeneralTimeInputsAreLocal : NATimeReferenceUsageFlag.GeneralTimeInputsAreUTC)
    {
    }
    #endregion Private Constructors

    #region Internal Constructors
    internal NetworkQueryTemporalPropsData(NASynchronizeUsageType synchronizeUsage, DayOfWeek dayOfWeek, DateTime calendarDate, DateTime timeOfDay, NATimeReferenceUsageFlag timeReferenceUsage)
    {
      SynchronizeUsage = synchronizeUsage;
      DayOfWeek = dayOfWeek;
      CalendarDate = calendarDate;
      TimeOfDay = timeOfDay;
      TimeReferenceUsage = timeReferenceUsage;
    }

    internal NetworkQueryTemporalPropsData(NetworkQueryTemporalPropsData other)
      : this(other.SynchronizeUsage, other.DayOfWeek, other.CalendarDate, other.TimeOfDay, other.TimeReferenceUsage)
    {
    }

    /// <summary>
    /// A nonzero HintIsGeoLocalQueryFlag means the query is treated as local time.
    /// </summary>
    internal NetworkQueryTemporalPropsData(NASynchronizeUsageType synchronizeUsage, NDNetworkQuerySettingsData qsd)
      : this(synchronizeUsage, qsd.ExtendedDateTime, Convert.ToBoolean(qsd.HintIsGeoLocalQueryFlag))
    {
    }

    /// <summary>
    /// With no interop the instant falls back to today at midnight, and time inputs are taken as
    /// local.
    /// </summary>
    internal NetworkQueryTemporalPropsData(NASynchronizeUsageType synchronizeUsage, INDXQueryContextInterop ndxqContextInterop)
      : this(synchronizeUsage
    , ndxqContextInterop != null ? ndxqContextInterop.GetExtendedDateTime() : DateTime.Today
    , ndxqContextInterop != null ? ndxqContextInterop.GetHintIsGeoLocalQueryFlag() : true)
    {
    }
    #endregion Internal Constructors

    #region Internal Properties
    /// <summary>
    /// Each access builds a new value, so DateTime.Today is read again every time. FromOADate(0.25)
    /// is a quarter day past the OLE Automation base date, which is 06:00. Comparisons use only its
    /// time part.
    /// </summary>
    public static NetworkQueryTemporalPropsData DefaultFactory => new NetworkQueryTemporalPropsData()
    {
      SynchronizeUsage = NASynchronizeUsageType.None
    , DayOfWeek = DateTime.Today.DayOfWeek
    , CalendarDate = DateTime.Today
    , TimeOfDay = DateTime.FromOADate(0.25)
    , TimeReferenceUsage = NATimeReferenceUsageFlag.GeneralTimeInputsAreLocal
    };

    /// <summary>
    /// The tuple items follow the constructor's parameter order.
    /// </summary>
    internal readonly (NASynchronizeUsageType, DayOfWeek, DateTime, DateTime, NATimeReferenceUsageFlag) ToTuple()
      => (SynchronizeUsage, DayOfWeek, CalendarDate, TimeOfDay, TimeReferenceUsage);
    #endregion Internal Properties

    #region Comparison Extension Methods
    /// <summary>
    /// The synchronize usage must match first. After that, only the components that apply to that
    /// usage are compared. For Now, only TimeReferenceUsage is checked, so two instances with
    /// different dates still count as equivalent. Usages that have no listed components, such as
    /// None, produce an empty array, so All returns true once the usages match.
    /// </summary>
    internal static bool AreEquivalent(NetworkQueryTemporalPropsData a, NetworkQueryTemporalPropsData b)
    {
      return
        a.SynchronizeUsage == b.SynchronizeUsage
        && QueryApplicableComponents(a.SynchronizeUsage).All(cmp => NetworkQueryTemporalPropsData.AreEquivalent(a, b, cmp));
    }

    private static bool AreEquivalent(NetworkQueryTemporalPropsData a, NetworkQueryTemporalPropsData b, NetworkQueryTemporalComponent component)
    {
      switch (component)
      {
        case NetworkQueryTemporalComponent.DayOfWeek: return a.DayOfWeek == b.DayOfWeek;
        // Only the date part is compared, so time portions carried in CalendarDate are ignored.
        case NetworkQueryTemporalComponent.CalendarDate: return a.CalendarDate.Date == b.CalendarDate.Date;
        // Only the time part is compared, within half a second. For example, 08:00:00.3 against
        // 08:00:00.0 differs by 0.3 s and counts as equal. However, 23:59:59.9 against 00:00:00.1
        // differs by 86399.8 s and does not count as equal.
        case NetworkQueryTemporalComponent.TimeOfDay: return Math.Abs(a.TimeOfDay.TimeOfDay.TotalSeconds - b.TimeOfDay.TimeOfDay.TotalSeconds) < 0.50;
        case NetworkQueryTemporalComponent.TimeReferenceUsage: return a.TimeReferenceUsage == b.TimeReferenceUsage;
        default: return false;
      }
    }
    #endregion Comparison Extension Methods

    #region New NetworkQueryTemporalPropsData Member-Collection Factories
    /// <summary>
    /// Lists the components that are significant for each synchronize usage. Any other usage gets
    /// an empty array, which means no component is compared.
    /// </summary>
    internal static NetworkQueryTemporalComponent[] QueryApplicableComponents(NASynchronizeUsageType synchronizeUsage)
    {
      switch (synchronizeUsage)
      {
        case NASynchronizeUsageType.Now: return new[] { NetworkQueryTemporalComponent.TimeReferenceUsage };
        case NASynchronizeUsageType.Today: return new[] { NetworkQueryTemporalComponent.TimeOfDay, NetworkQueryTemporalComponent.TimeReferenceUsage };
        case NASynchronizeUsageType.CustomDateAndTimeOfDay: return new[] { NetworkQueryTemporalComponent.CalendarDate, NetworkQueryTemporalComponent.TimeOfDay, NetworkQueryTemporalComponent.TimeReferenceUsage };
        case NASynchronizeUsageType.DayOfWeek: return new[] { NetworkQueryTemporalComponent.DayOfWeek, NetworkQueryTemporalComponent.TimeOfDay, NetworkQueryTemporalComponent.TimeReferenceUsage };
        default: return Array.Empty<NetworkQueryTemporalComponent>();
      }
    }
    #endregion New NetworkQueryTemporalPropsData Member-Collection Factories

    #region Internal Properties
    internal NASynchronizeUsageType SynchronizeUsage { get; private set; }
    internal DayOfWeek DayOfWeek { get; private set; }
    internal DateTime CalendarDate { get; private set; }
    internal DateTime TimeOfDay { get; private set; }
    internal NATimeReferenceUsageFlag TimeReferenceUsage { get; private set; }
    #endregion Internal Properties
  }
}
