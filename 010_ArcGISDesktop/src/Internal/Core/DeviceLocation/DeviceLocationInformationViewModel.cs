/*
 * Turns the latest device GNSS fix into display strings for a location details panel. Each
 * incoming NMEA snapshot reaches OnDeviceLocationFieldChange, which queues UpdateProperties on the
 * WPF dispatcher. UpdateProperties formats each reading with its unit or the not-applicable text,
 * colours the accuracy status against the user's threshold and stamps the refresh time. A
 * ten-second timer, started by Initialize and stopped by Uninitialize, rewrites the "updated …
 * ago" text from that stamp. The stored dispatcher operation links the two paths: it throttles
 * updates, and it tells the timer whether any snapshot has arrived yet.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Timers;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
  public class DeviceLocationInformationViewModel : LocationDetailsItem
  {
    #region Fields
    private double? _latitude;
    private double? _longitude;
    private string _altitude = DeviceLocationRes.NotApplicable;
    private string _speed = DeviceLocationRes.NotApplicable;
    private string _heading = DeviceLocationRes.NotApplicable;
    private string _horizontalAccuracy = DeviceLocationRes.NotApplicable;
    private string _verticalAccuracy = DeviceLocationRes.NotApplicable;
    private string _utcDateTime = DeviceLocationRes.NotApplicable;
    private string _magVariance = DeviceLocationRes.NotApplicable;
    private string _qualityIndicator = DeviceLocationRes.NotApplicable;
    private string _averageSNR = DeviceLocationRes.NotApplicable;
    private string _hdop = DeviceLocationRes.NotApplicable;
    private string _vdop = DeviceLocationRes.NotApplicable;
    private string _pdop = DeviceLocationRes.NotApplicable;
    private string _stationId = DeviceLocationRes.NotApplicable;
    private string _age = DeviceLocationRes.NotApplicable;
    /// <summary>
    /// Stays at the never-updated text until a snapshot is dispatched, because the timer handler
    /// returns early while _dispatcherOperation is null.
    /// </summary>
    private string _timeSinceRefreshed = DeviceLocationRes.NeverUpdated;
    /// <summary>
    /// Holds the last UI update queued by OnDeviceLocationFieldChange, so new snapshots can be
    /// dropped while it is pending or running. Being non-null also marks that at least one snapshot
    /// has come in.
    /// </summary>
    private DispatcherOperation _dispatcherOperation;
    /// <summary>
    /// Reset by UpdateProperties on each applied snapshot. The timer only reads it after the first
    /// dispatch, so this starting value is never shown.
    /// </summary>
    private DateTime _lastRefreshedTime = DateTime.Now;
    private System.Timers.Timer _lastRefreshedTimer;
    private SolidColorBrush _gnssAccuracyBoundsBrush;
    private string _gnssAccuracyStatus;

    /// <summary>
    /// FindResource throws if the key is missing, so both brushes must exist in the application
    /// resources when the view model is built.
    /// </summary>
    private readonly SolidColorBrush GNSSAccuracyWithinBoundsBrush = Application.Current.FindResource("Esri_TextStyleDefaultBrush") as SolidColorBrush;
    private readonly SolidColorBrush GNSSAccuracyOutofBoundsBrush = Application.Current.FindResource("Esri_Red6") as SolidColorBrush;

    /// <summary>
    /// BeginInvoke takes a Delegate plus an argument array, so UpdateProperties needs a concrete
    /// delegate type carrying the snapshot.
    /// </summary>
    private delegate void UpdatePropertiesDelegate(ArcGIS.Desktop.Core.DeviceLocation.NMEASnapshot ss);

    #endregion

    public DeviceLocationInformationViewModel(DeviceLocationContentProvider contentProvider)
      : base(contentProvider)
    {
      AutomationID = "LocationDetails_DeviceLocationInformation_SharkFin";
      DisplayNameOrTooltip = DeviceLocationRes.Details;
      DisplayImage = System.Windows.Application.Current.Resources["GNSSInformation32"] as ImageSource;
      // Starts with the normal text brush, so the status is not coloured red before any data has
      // arrived.
      _gnssAccuracyBoundsBrush = GNSSAccuracyWithinBoundsBrush;
    }

    #region Private Methods

    ~DeviceLocationInformationViewModel()
    {
      Dispose(true);
    }
    public void Dispose(bool garbageCollector)
    {
    }

    /// <summary>
    /// Returns each reading to its empty value. TimeSinceRefreshed, the accuracy brush and the
    /// accuracy status keep whatever they were last set to.
    /// </summary>
    internal override void ResetData()
    {
      Longitude = null;
      Latitude = null;
      Altitude = DeviceLocationRes.NotApplicable;
      Speed = DeviceLocationRes.NotApplicable;
      Heading = DeviceLocationRes.NotApplicable;
      HorizontalAccuracy = DeviceLocationRes.NotApplicable;
      VerticalAccuracy = DeviceLocationRes.NotApplicable;
      UTCDateTime = DeviceLocationRes.NotApplicable;
      MAGVariance = DeviceLocationRes.NotApplicable;
      QualityIndicator = DeviceLocationRes.NotApplicable;
      AverageSNR = DeviceLocationRes.NotApplicable;
      HDOP = DeviceLocationRes.NotApplicable;
      VDOP = DeviceLocationRes.NotApplicable;
      PDOP = DeviceLocationRes.NotApplicable;
      StationId = DeviceLocationRes.NotApplicable;
      Age = DeviceLocationRes.NotApplicable;
    }

    internal override void Initialize()
    {
      // Each Initialize call builds a new timer that fires every 10 000 ms and repeats because of
      // AutoReset. With no SynchronizingObject, Elapsed is raised on a thread-pool thread rather
      // than the UI thread.
      _lastRefreshedTimer = new System.Timers.Timer(10 * 1000);
      _lastRefreshedTimer.Elapsed += OnUpdateLastRefreshTime;
      _lastRefreshedTimer.AutoReset = true;
      _lastRefreshedTimer.Start();
    }

    internal override void Uninitialize()
    {
      // Guards against Uninitialize running before Initialize ever created the timer.
      if (_lastRefreshedTimer != null)
      {
        _lastRefreshedTimer.Stop();
        _lastRefreshedTimer.Elapsed -= OnUpdateLastRefreshTime;
      }
    }

    /// <summary>
    /// Maps the GGA quality enum to resource text. Null, and any value not listed, both give the
    /// not-applicable text.
    /// </summary>
    private string GetQualityIndicatorStringValue(ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator? qualityindicator)
    {
      if (!qualityindicator.HasValue)
        return DeviceLocationRes.NotApplicable;

      switch (qualityindicator.Value)
      {
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.Invalid:
          return DeviceLocationRes.QualityIndicatiorGPSInvalid;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.GPS:
          return DeviceLocationRes.QualityIndicatiorGPS;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.DGPS:
          return DeviceLocationRes.QualityIndicatiorDGPS;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.PPS:
          return DeviceLocationRes.QualityIndicatiorPPS;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.RealTimeKinematic:
          return DeviceLocationRes.QualityIndicatiorRealTimeKinematic;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.FloatRTK:
          return DeviceLocationRes.QualityIndicatiorFloatRTK;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.Estimated:
          return DeviceLocationRes.QualityIndicatiorEstimated;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.ManualInput:
          return DeviceLocationRes.QualityIndicatiorManualInput;
        case ArcGIS.Desktop.Core.DeviceLocation.QualityIndicator.Simulation:
          return DeviceLocationRes.QualityIndicatiorSimulation;
        default:
          return DeviceLocationRes.NotApplicable;
      }
    }
    /// <summary>
    /// Chooses the coarsest unit whose limit the elapsed time is still under, truncating to a whole
    /// number. It runs on the timer thread every ten seconds, and on the UI thread right after each
    /// applied snapshot.
    /// </summary>
    private void OnUpdateLastRefreshTime(object sender, ElapsedEventArgs e)
    {
      // No snapshot has been dispatched yet, so there is no refresh time worth showing.
      if (_dispatcherOperation == null)
        return;

      TimeSpan t = DateTime.Now - _lastRefreshedTime;
      double timeSinceRefreshedInMilliseconds = t.TotalMilliseconds;
      string timeagoInString = string.Empty;

      // Example: 75 s elapsed is 75 000 ms, which is not under 60 000 but is under 3 600 000, so
      // the minutes format gets (int)1.25 = 1. Anything under 2 s reads as just now.
      if (timeSinceRefreshedInMilliseconds < 2 * 1000)
        timeagoInString = DeviceLocationRes.UpdatedJustNow;
      else if (timeSinceRefreshedInMilliseconds < 60 * 1000)
        timeagoInString = string.Format(DeviceLocationRes.UpdatedSecondsAgo, (int)t.TotalSeconds);
      else if (timeSinceRefreshedInMilliseconds < 60 * 60 * 1000)
        timeagoInString = string.Format(DeviceLocationRes.UpdatedMinutesAgo, (int)t.TotalMinutes);
      else if (timeSinceRefreshedInMilliseconds < 24 * 60 * 60 * 1000)
        timeagoInString = string.Format(DeviceLocationRes.UpdatedHoursAgo, (int)t.TotalHours);
      else
        timeagoInString = string.Format(DeviceLocationRes.UpdatedDaysAgo, (int)t.TotalDays);

      TimeSinceRefreshed = timeagoInString;
    }

    #endregion

    #region Private Properties
    /// <summary>
    /// F4 always prints four decimals, so 12.3 becomes "12.3000", followed by a space and the unit
    /// text.
    /// </summary>
    private string NumberWithUnits
    {
      get { return "{0:F4} {1}"; }
    }

    /// <summary>
    /// Runs on the UI thread through the dispatcher. It applies one whole snapshot, replacing every
    /// reading it covers with a formatted value or the not-applicable text.
    /// </summary>
    private void UpdateProperties(ArcGIS.Desktop.Core.DeviceLocation.NMEASnapshot ss)
    {
      //Check current HorizontalAccuracy and set the GNSSAccuracyStatus text and brush
      double thresholds = ArcGIS.Desktop.Core.DeviceLocation.DeviceLocationService.InternalInstance.UserSettings.DeviceLocationProperties.AccuracyThreshold;
      double? horizontalAccuracy = ss.HorizontalAccuracy;

      if (horizontalAccuracy != null)
      {
        string horizontalAccuracyString = horizontalAccuracy.Value.ToString("F4");
        // A threshold of zero or less turns the check off, so any accuracy then counts as within
        // bounds. Example: an accuracy of 3.5 against a threshold of 2 gives the red brush and an
        // out-of-bounds message built from "3.5000" and 2.
        if (thresholds > 0 && horizontalAccuracy.Value > thresholds)
        {
          this.GNSSAccuracyBoundsBrush = this.GNSSAccuracyOutofBoundsBrush;
          this.GNSSAccuracyBoundsStatus = string.Format(DeviceLocationRes.GNSSAccuracyOutOfBoundsStringFormat,
                                                        horizontalAccuracyString, this.LinearUnitLowerCase, thresholds, this.LinearUnitLowerCase);
        }
        else
        {
          this.GNSSAccuracyBoundsBrush = this.GNSSAccuracyWithinBoundsBrush;
          this.GNSSAccuracyBoundsStatus = string.Format(DeviceLocationRes.GNSSAccuracyWithinBoundsStringFormat,
                                                        horizontalAccuracyString, this.LinearUnitLowerCase);
        }
      }
      else
      {
        // With no accuracy reading the normal brush is kept, and the message quotes only the
        // threshold.
        this.GNSSAccuracyBoundsBrush = this.GNSSAccuracyWithinBoundsBrush;
        this.GNSSAccuracyBoundsStatus = string.Format(DeviceLocationRes.GNSSAccuracyUnavailableStringFormat,
                                                        thresholds, this.LinearUnitLowerCase);
      }

      if (ss.DateTime is not null)
      {
        var dt = ss.DateTime.Value;
        // The date part follows the current culture's short date pattern, and the time part uses
        // the resource time format.
        this.UTCDateTime = dt.ToShortDateString() + " " + dt.ToString(DeviceLocationRes.UTCTimeStringFormat);
      }
      else
        this.UTCDateTime = DeviceLocationRes.NotApplicable;

      // Latitude and longitude go through as raw nullable numbers, while every other reading
      // becomes display text here.
      Longitude = ss.Longitude;
      Latitude = ss.Latitude;
      Altitude = ss.Altitude.HasValue ? string.Format(NumberWithUnits, ss.Altitude.Value, this.LinearUnit) : DeviceLocationRes.NotApplicable;
      HDOP = ss.HDOP.HasValue ? ss.HDOP.Value.ToString("F4") : DeviceLocationRes.NotApplicable;
      VDOP = ss.VDOP.HasValue ? ss.VDOP.Value.ToString("F4") : DeviceLocationRes.NotApplicable;
      PDOP = ss.PDOP.HasValue ? ss.PDOP.Value.ToString("F4") : DeviceLocationRes.NotApplicable;
      HorizontalAccuracy = horizontalAccuracy.HasValue ? string.Format(NumberWithUnits, horizontalAccuracy, this.LinearUnit) : DeviceLocationRes.NotApplicable;
      VerticalAccuracy = ss.VerticalAccuracy.HasValue ? string.Format(NumberWithUnits, ss.VerticalAccuracy.Value, this.LinearUnit) : DeviceLocationRes.NotApplicable;
      Speed = ss.SpeedOverGround.HasValue ? string.Format(NumberWithUnits, ss.SpeedOverGround.Value, this.SpeedUnit) : DeviceLocationRes.NotApplicable;
      QualityIndicator = GetQualityIndicatorStringValue(ss.GGAQualityIndicator);
      Heading = ss.CourseOverGround.HasValue ? string.Format(NumberWithUnits, ss.CourseOverGround.Value, this.AngularUnit) : DeviceLocationRes.NotApplicable;
      StationId = ss.StationId.HasValue ? ss.StationId.Value.ToString() : DeviceLocationRes.NotApplicable;
      Age = ss.DifferentialRecordAge.HasValue ? ss.DifferentialRecordAge.Value.ToString() : DeviceLocationRes.NotApplicable;
      // Stamps the time and refreshes the text at once, so it reads just now instead of waiting up
      // to ten seconds for the timer.
      _lastRefreshedTime = DateTime.Now;
      OnUpdateLastRefreshTime(null, null);
    }

    /// <summary>
    /// Drops a snapshot while the previous UI update is still pending or executing, and a dropped
    /// snapshot is never replayed. The first snapshot after that update completes is queued again,
    /// so bursts collapse into fewer UI updates.
    /// </summary>
    internal override void OnDeviceLocationFieldChange(ArcGIS.Desktop.Core.DeviceLocation.NMEASnapshot snapshot)
    {
      if (_dispatcherOperation != null)
      {
        if (_dispatcherOperation.Status == DispatcherOperationStatus.Pending || _dispatcherOperation.Status == DispatcherOperationStatus.Executing)
          return;
      }
      // Queues onto the application dispatcher, so all bound reading properties are written on the
      // UI thread.
      _dispatcherOperation = Application.Current.Dispatcher.BeginInvoke(new UpdatePropertiesDelegate(UpdateProperties), snapshot);
    }

    public double? Latitude
    {
      get { return _latitude; }
      set=> SetProperty(ref _latitude, value, ()=>Latitude);
    }

    public double? Longitude
    {
      get { return _longitude; }
      set=>  SetProperty(ref _longitude, value, ()=>Longitude);
    }

    public string Altitude
    {
      get { return _altitude; }
      set => SetProperty(ref _altitude, value, ()=>Altitude);
    }

    public string Speed
    {
      get { return _speed; }
      set =>SetProperty(ref _speed, value, ()=>Speed);
    }

    public string Heading
    {
      get { return _heading; }
      set => SetProperty(ref _heading, value, ()=>Heading);
    }

    public string HorizontalAccuracy
    {
      get { return _horizontalAccuracy; }
      set => SetProperty(ref _horizontalAccuracy, value, ()=>HorizontalAccuracy);
    }

    public string VerticalAccuracy
    {
      get { return _verticalAccuracy; }
      set =>SetProperty(ref _verticalAccuracy, value,()=>VerticalAccuracy);
    }

    public string UTCDateTime
    {
      get { return _utcDateTime; }
      set => SetProperty(ref _utcDateTime, value,()=> UTCDateTime);
    }

    public string MAGVariance
    {
      get { return _magVariance; }
      set =>SetProperty(ref _magVariance, value, ()=>MAGVariance);
    }

    public string QualityIndicator
    {
      get { return _qualityIndicator; }
      set =>SetProperty(ref _qualityIndicator, value,()=>QualityIndicator);
    }

    public string AverageSNR
    {
      get { return _averageSNR; }
      set =>SetProperty(ref _averageSNR, value, ()=>AverageSNR);
    }

    public string HDOP
    {
      get { return _hdop; }
      set =>SetProperty(ref _hdop, value,()=>HDOP);
    }

    public string VDOP
    {
      get { return _vdop; }
      set =>SetProperty(ref _vdop, value, ()=>VDOP);
    }

    public string PDOP
    {
      get { return _pdop; }
      set => SetProperty(ref _pdop, value, ()=>PDOP);
    }

    public string StationId
    {
      get { return _stationId; }
      set =>SetProperty(ref _stationId, value, ()=>StationId);
    }

    public string Age
    {
      get { return _age; }
      set =>SetProperty(ref _age, value,()=>Age);
    }

    /// <summary>
    /// Written from the timer thread as well as from the UI thread, unlike the other reading
    /// properties.
    /// </summary>
    public string TimeSinceRefreshed
    {
      get { return _timeSinceRefreshed; }
      set =>SetProperty(ref _timeSinceRefreshed, value, ()=>TimeSinceRefreshed);
    }

    /// <summary>
    /// Switched by UpdateProperties between the two resource brushes, depending on whether
    /// horizontal accuracy exceeds a positive threshold.
    /// </summary>
    public SolidColorBrush GNSSAccuracyBoundsBrush
    {
      get { return _gnssAccuracyBoundsBrush; }
      set =>SetProperty(ref _gnssAccuracyBoundsBrush, value, ()=>GNSSAccuracyBoundsBrush);
    }

    public string GNSSAccuracyBoundsStatus
    {
      get { return _gnssAccuracyStatus; }
      set => SetProperty(ref _gnssAccuracyStatus, value, ()=>GNSSAccuracyBoundsStatus);
    }

    /// <summary>
    /// The unit texts are fixed resource strings, and values are shown as received from the
    /// snapshot with no unit conversion.
    /// </summary>
    public string LinearUnit
    {
      get { return DeviceLocationRes.UnitMeters; }
    }


    public string LinearUnitLowerCase
    {
      get { return DeviceLocationRes.UnitMetersLowerCase; }
    }

    public string AngularUnit
    {
      get { return DeviceLocationRes.UnitDegrees; }
    }

    public string SpeedUnit
    {
      get { return DeviceLocationRes.UnitSpeed; }
    }

    #endregion
  }
}
