using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
	/// <summary>
	/// The time slider's state: the time window (start, end, duration) on the slider's extent, the
	/// step and play settings, and the map view whose current time extent the window sets.
	/// Times are OLE automation dates; the Slider* values are the same times on the slider's
	/// scale, where dates before 1899-12-30 run forward too (see InvertNegativeTimeValue).
	/// </summary>
	internal partial class TimeSliderViewModel
	{
		private MapViewInternal _mapView;
		private TimeReference _localTimeReference = new TimeReference { TimeZoneNameID = TimeZoneInfo.Local.Id, RespectsDaylightSavingTime = true };
		private Task _taskDelayedSetViewerTime;
		private readonly ManualResetEvent m_drawingEvent = new ManualResetEvent(true);
		private readonly ManualResetEvent m_initializingEvent = new ManualResetEvent(false);
		private readonly DelayedInvoker m_invokerUpdatedRefreshRates = new DelayedInvoker(500);
		private readonly Dictionary<string, LayerExtent> _layerExtents = new Dictionary<string, LayerExtent>();
		private List<LayerRefreshRate> _layerRefreshRates = new List<LayerRefreshRate>();
		private List<LayerRefreshRate> _oldLayerRefreshRates = new List<LayerRefreshRate>();
		private readonly ObservableCollection<NameValuePair> _timeSnapUnits = new ObservableCollection<NameValuePair>();
		private double _playbackPauseTime = 1;
		private int _stepQueueCount;
		private bool _invalidatingLayers;
		private bool _layerInvalidated;
		private bool _snappingStartEndTimes;
		private bool _updatingStartTimeFromDuration;
		private bool _updatingEndTimeFromDuration;
		private bool _startExtentInitialized;
		private bool _endExtentInitialized;
		private bool _startTimeInitialized;
		private bool _endTimeInitialized;

		#region Slider scale

		/// <summary>
		/// An OLE automation date on the slider's scale (toSliderValue) or back. Before 1899-12-30
		/// the date counts its days down while its fraction (the time of day) counts up, so -1.25
		/// (1899-12-29 06:00) lies on the scale at -0.75; values from 0 up are the same on both.
		/// </summary>
		private static double InvertNegativeTimeValue(double value, bool toSliderValue = true)
		{
			if (double.IsNaN(value) || value >= 0)
				return value;
			return toSliderValue ? Math.Ceiling(value) * 2 - value : Math.Floor(value) * 2 - value;
		}

		public double SliderStartTime
		{
			get => InvertNegativeTimeValue(StartTime);
			set => StartTime = InvertNegativeTimeValue(value, false);
		}

		public double SliderEndTime
		{
			get => InvertNegativeTimeValue(EndTime);
			set => EndTime = InvertNegativeTimeValue(value, false);
		}

		public double SliderStartExtent
		{
			get => InvertNegativeTimeValue(StartExtent);
			set => StartExtent = InvertNegativeTimeValue(value, false);
		}

		public double SliderEndExtent
		{
			get => InvertNegativeTimeValue(EndExtent);
			set => EndExtent = InvertNegativeTimeValue(value, false);
		}

		#endregion

		#region Time window

		private TimeReference _timeReference;
		/// <summary>The time reference of the map the slider shows.</summary>
		public TimeReference TimeReference
		{
			get => _timeReference;
			set => SetProperty(ref _timeReference, value, () => TimeReference);
		}

		private bool _timeEnabled;
		public bool TimeEnabled
		{
			get => _timeEnabled;
			set => SetProperty(ref _timeEnabled, value, () => TimeEnabled);
		}

		private bool _sliderEnabled = true;
		public bool SliderEnabled
		{
			get => _sliderEnabled;
			set => SetProperty(ref _sliderEnabled, value, () => SliderEnabled);
		}

		private double _startTime;
		/// <summary>The start of the window. Moving it moves the end by the specified duration, or else recomputes the duration.</summary>
		public double StartTime
		{
			get => _startTime;
			set
			{
				if (!SetProperty(ref _startTime, value, () => StartTime))
					return;
				_startTimeInitialized = !Initializing || _startTimeInitialized;
				NotifyPropertyChanged(() => SliderStartTime);
				if (UseSpecifiedDuration)
					UpdateEndTimeFromDuration();
				else
					UpdateDuration();
				SetViewerTime();
			}
		}

		private double _endTime;
		/// <summary>The end of the window. Moving it moves the start by the specified duration, or else recomputes the duration.</summary>
		public double EndTime
		{
			get => _endTime;
			set
			{
				if (!SetProperty(ref _endTime, value, () => EndTime))
					return;
				_endTimeInitialized = !Initializing || _endTimeInitialized;
				NotifyPropertyChanged(() => SliderEndTime);
				if (UseSpecifiedDuration)
					UpdateStartTimeFromDuration();
				else
					UpdateDuration();
				SetViewerTime();
			}
		}

		private bool _useStartTime = true;
		public bool UseStartTime
		{
			get => _useStartTime;
			set
			{
				if (SetProperty(ref _useStartTime, value, () => UseStartTime))
					SetViewerTime();
			}
		}

		private bool _useEndTime = true;
		public bool UseEndTime
		{
			get => _useEndTime;
			set
			{
				if (SetProperty(ref _useEndTime, value, () => UseEndTime))
					SetViewerTime();
			}
		}

		private bool _startTimeLocked;
		public bool StartTimeLocked
		{
			get => _startTimeLocked;
			set => SetProperty(ref _startTimeLocked, value, () => StartTimeLocked);
		}

		private bool _endTimeLocked;
		public bool EndTimeLocked
		{
			get => _endTimeLocked;
			set => SetProperty(ref _endTimeLocked, value, () => EndTimeLocked);
		}

		private bool _excludeStartTime;
		/// <summary>Whether the window leaves out features that start at its start.</summary>
		public bool ExcludeStartTime
		{
			get => _excludeStartTime;
			set => SetProperty(ref _excludeStartTime, value, () => ExcludeStartTime);
		}

		private bool _excludeEndTime;
		/// <summary>Whether the window leaves out features that end at its end.</summary>
		public bool ExcludeEndTime
		{
			get => _excludeEndTime;
			set => SetProperty(ref _excludeEndTime, value, () => ExcludeEndTime);
		}

		private double _durationValue;
		public double DurationValue
		{
			get => _durationValue;
			set
			{
				if (SetProperty(ref _durationValue, value, () => DurationValue) && UseSpecifiedDuration)
					UpdateEndTimeFromDuration();
			}
		}

		private TimeUnit _durationUnit = TimeUnit.Days;
		public TimeUnit DurationUnit
		{
			get => _durationUnit;
			set
			{
				if (SetProperty(ref _durationUnit, value, () => DurationUnit) && !_snappingStartEndTimes)
					UpdateDuration(false);
			}
		}

		private bool _useSpecifiedDuration;
		public bool UseSpecifiedDuration
		{
			get => _useSpecifiedDuration;
			set => SetProperty(ref _useSpecifiedDuration, value, () => UseSpecifiedDuration);
		}

		private SliderValuePart _previousValueSet;
		/// <summary>The part of the window set before the last one.</summary>
		public SliderValuePart PreviousValueSet
		{
			get => _previousValueSet;
			set => _previousValueSet = value;
		}

		private SliderValuePart _latestValueSet;
		/// <summary>The part of the window set last.</summary>
		public SliderValuePart LatestValueSet
		{
			get => _latestValueSet;
			set => _latestValueSet = value;
		}

		/// <summary>Whether a thumb of the slider is being dragged, and whether it is the start's.</summary>
		public bool IsDragging { get; set; }

		public bool IsDraggingStart { get; set; }

		/// <summary>The window as a time extent of the map's time reference; the ends not in use are not given.</summary>
		public TimeExtent CurrentTimeExtent
		{
			get
			{
				var extent = new TimeExtent { TimeReference = TimeReference };
				if (UseStartTime && !double.IsNaN(StartTime))
				{
					extent.StartTime = TimeSliderUtilities.GetDateTime(StartTime);
					extent.StartTimeSpecified = true;
				}
				if (UseEndTime && !double.IsNaN(EndTime))
				{
					extent.EndTime = TimeSliderUtilities.GetDateTime(EndTime);
					extent.EndTimeSpecified = true;
				}
				return extent;
			}
		}

		/// <summary>Turns time off when a time is in use, else on (both times in use).</summary>
		private void EnableDisableTime()
		{
			bool enable = !UseStartTime && !UseEndTime;
			UseStartTime = enable;
			UseEndTime = enable;
		}

		/// <summary>Sets the view's current time extent to the window (not while the slider initializes).</summary>
		private void SetViewerTime()
		{
			if (Initializing || _mapView == null)
				return;
			var extent = CurrentTimeExtent;
			var mapView = _mapView;
			_taskDelayedSetViewerTime = Utilities.StartOnUIThread(() => mapView.Controls.CurrentTimeExtent = extent);
		}

		#endregion

		#region Extent

		private double _startExtent;
		public double StartExtent
		{
			get => _startExtent;
			set
			{
				if (!SetProperty(ref _startExtent, value, () => StartExtent))
					return;
				_startExtentInitialized = !Initializing || _startExtentInitialized;
				NotifyPropertyChanged(() => SliderStartExtent);
				UpdateDatePrecision();
			}
		}

		private double _endExtent;
		public double EndExtent
		{
			get => _endExtent;
			set
			{
				if (!SetProperty(ref _endExtent, value, () => EndExtent))
					return;
				_endExtentInitialized = !Initializing || _endExtentInitialized;
				NotifyPropertyChanged(() => SliderEndExtent);
				UpdateDatePrecision();
			}
		}

		/// <summary>The extent's start as a date (set: the extent starts there).</summary>
		public DateTime ExtentStartDateTime
		{
			get => TimeSliderUtilities.GetDateTime(StartExtent);
			set => StartExtent = TimeSliderUtilities.GetOADate(value, true);
		}

		/// <summary>The extent's end as a date (set: the extent ends there).</summary>
		public DateTime ExtentEndDateTime
		{
			get => TimeSliderUtilities.GetDateTime(EndExtent);
			set => EndExtent = TimeSliderUtilities.GetOADate(value, false);
		}

		private bool _extentLocked;
		public bool ExtentLocked
		{
			get => _extentLocked;
			set => SetProperty(ref _extentLocked, value, () => ExtentLocked);
		}

		private double _startFullExtent;
		public double StartFullExtent
		{
			get => _startFullExtent;
			set
			{
				if (SetProperty(ref _startFullExtent, value, () => StartFullExtent))
					UpdateTimeSnapUnits();
			}
		}

		private double _endFullExtent;
		public double EndFullExtent
		{
			get => _endFullExtent;
			set
			{
				if (SetProperty(ref _endFullExtent, value, () => EndFullExtent))
					UpdateTimeSnapUnits();
			}
		}

		/// <summary>Whether a layer's report has set the full extent.</summary>
		public bool FullExtentInitialized { get; set; }

		private NameValuePair _fullExtentSelectedOption = new NameValuePair(LocalResources.TimeView.AllTimeEnabled, LocalResources.TimeView.AllTimeEnabled);
		/// <summary>What the full extent spans: all time-enabled layers, the visible ones, or one layer (its path).</summary>
		public NameValuePair FullExtentSelectedOption
		{
			get => _fullExtentSelectedOption;
			set => SetProperty(ref _fullExtentSelectedOption, value, () => FullExtentSelectedOption);
		}

		private ICommand _sliderFullExtentCmd;
		/// <summary>Sets the slider's extent to the full extent.</summary>
		public ICommand SliderFullExtentCmd => _sliderFullExtentCmd ??= new RelayCommand(() =>
		{
			StartExtent = StartFullExtent;
			EndExtent = EndFullExtent;
		}, () => FullExtentInitialized);

		private TimeSliderDatePrecision _datePrecision = TimeSliderDatePrecision.Day;
		public TimeSliderDatePrecision DatePrecision
		{
			get => _datePrecision;
			set => SetProperty(ref _datePrecision, value, () => DatePrecision);
		}

		#endregion

		#region Steps and play

		private double _stepIntervalValue = 1;
		public double StepIntervalValue
		{
			get => _stepIntervalValue;
			set => SetProperty(ref _stepIntervalValue, value, () => StepIntervalValue);
		}

		private TimeUnit _stepIntervalUnit = TimeUnit.Days;
		public TimeUnit StepIntervalUnit
		{
			get => _stepIntervalUnit;
			set => SetProperty(ref _stepIntervalUnit, value, () => StepIntervalUnit);
		}

		private double _stepNumber = 10;
		/// <summary>The number of steps the extent is cut into when stepping by number.</summary>
		public double StepNumber
		{
			get => _stepNumber;
			set => SetProperty(ref _stepNumber, value, () => StepNumber);
		}

		private bool _useStepNumber;
		public bool UseStepNumber
		{
			get => _useStepNumber;
			set => SetProperty(ref _useStepNumber, value, () => UseStepNumber);
		}

		private bool _useSpanStepInterval;
		/// <summary>Whether the step is the window's duration.</summary>
		public bool UseSpanStepInterval
		{
			get => _useSpanStepInterval;
			set
			{
				if (SetProperty(ref _useSpanStepInterval, value, () => UseSpanStepInterval))
					UpdateStepIntervalValue();
			}
		}

		private bool _useStepLayer;
		public bool UseStepLayer
		{
			get => _useStepLayer;
			set => SetProperty(ref _useStepLayer, value, () => UseStepLayer);
		}

		private LayerStepInfo _stepLayer;
		/// <summary>The layer whose steps the slider takes.</summary>
		public LayerStepInfo StepLayer
		{
			get => _stepLayer;
			set => SetProperty(ref _stepLayer, value, () => StepLayer);
		}

		/// <summary>The step information the layers reported.</summary>
		public ObservableCollection<LayerStepInfo> StepLayers { get; } = new ObservableCollection<LayerStepInfo>();

		private bool _playing;
		public bool Playing
		{
			get => _playing;
			set => SetProperty(ref _playing, value, () => Playing);
		}

		private bool _playForward = true;
		public bool PlayForward
		{
			get => _playForward;
			set => SetProperty(ref _playForward, value, () => PlayForward);
		}

		private bool _playRepeat;
		public bool PlayRepeat
		{
			get => _playRepeat;
			set => SetProperty(ref _playRepeat, value, () => PlayRepeat);
		}

		private bool _playReverse;
		public bool PlayReverse
		{
			get => _playReverse;
			set => SetProperty(ref _playReverse, value, () => PlayReverse);
		}

		private bool _liveMode;
		/// <summary>Whether the window follows the current time.</summary>
		public bool LiveMode
		{
			get => _liveMode;
			set
			{
				if (SetProperty(ref _liveMode, value, () => LiveMode) && value)
					PeriodicInvalidateLayers();
			}
		}

		private TimeOffsetDirection _liveModeOption;
		/// <summary>Which side of the current time the live window covers.</summary>
		public TimeOffsetDirection LiveModeOption
		{
			get => _liveModeOption;
			set => SetProperty(ref _liveModeOption, value, () => LiveModeOption);
		}

		#endregion

		#region Snapping

		private bool? _isTimeSnapping = false;
		public bool? IsTimeSnapping
		{
			get => _isTimeSnapping;
			set
			{
				if (SetProperty(ref _isTimeSnapping, value, () => IsTimeSnapping) && value == true)
					SnapValues();
			}
		}

		private TimeUnit _timeSnapIntervalUnit = TimeUnit.Days;
		public TimeUnit TimeSnapIntervalUnit
		{
			get => _timeSnapIntervalUnit;
			set => SetProperty(ref _timeSnapIntervalUnit, value, () => TimeSnapIntervalUnit);
		}

		private double _timeSnapIntervalValue = 1;
		public double TimeSnapIntervalValue
		{
			get => _timeSnapIntervalValue;
			set => SetProperty(ref _timeSnapIntervalValue, value, () => TimeSnapIntervalValue);
		}

		/// <summary>The units the slider can snap to, coarsest first.</summary>
		public ObservableCollection<NameValuePair> TimeSnapUnits => _timeSnapUnits;

		#endregion

		#region Initializing

		private bool _initializing;
		/// <summary>Whether the slider is taking over a view's settings (the window then doesn't set the view's time).</summary>
		public bool Initializing
		{
			get => _initializing;
			set
			{
				if (!SetProperty(ref _initializing, value, () => Initializing))
					return;
				if (value)
					m_initializingEvent.Reset();
				else
					m_initializingEvent.Set();
			}
		}

		/// <summary>Whether a layer extent report is being taken in.</summary>
		public bool InitializingLayerExtent { get; set; }

		/// <summary>Whether refresh rates are being reported.</summary>
		public bool InitializingRefreshRates { get; set; }

		/// <summary>
		/// Binds the slider to the pane's active map view and takes over the view's slider settings
		/// and its current time extent.
		/// </summary>
		public Task Initialize(ViewerPaneViewModel viewerPane)
		{
			_mapView = viewerPane?.GetActiveView() as MapViewInternal;
			if (_mapView == null)
				return Task.CompletedTask;

			Initializing = true;
			try
			{
				TimeReference = _mapView.Controls.CurrentTimeExtent?.TimeReference ?? _mapView.Map?.TimeReference;
				var settings = _mapView.Controls.TimeSliderSettings;
				if (settings != null)
				{
					if (settings.SliderExtent != null)
					{
						StartExtent = settings.SliderExtent.Min;
						EndExtent = settings.SliderExtent.Max;
					}
					ExtentLocked = settings.SliderExtentLocked;
					StartTimeLocked = settings.StartValueLocked;
					EndTimeLocked = settings.EndValueLocked;
					UseSpecifiedDuration = settings.UseWindowValue;
					DurationValue = settings.WindowValue;
					UseSpanStepInterval = settings.StepUsesWindow;
					StepIntervalValue = settings.StepIntervalValue;
					if (settings.StepCount > 0)
						StepNumber = settings.StepCount;
					_playbackPauseTime = settings.PlayWaitSeconds;
					PlayForward = settings.PlayForward;
					PlayRepeat = settings.PlayRepeats;
					PlayReverse = settings.PlayReverses;
					IsTimeSnapping = settings.UseTimeSnapping;
					LiveModeOption = settings.LiveModeOffsetDirection;
				}
				var current = _mapView.Controls.CurrentTimeExtent;
				UseStartTime = current?.StartTimeSpecified == true;
				UseEndTime = current?.EndTimeSpecified == true;
				if (UseStartTime)
					StartTime = TimeSliderUtilities.GetOADate(current.StartTime, true);
				if (UseEndTime)
					EndTime = TimeSliderUtilities.GetOADate(current.EndTime, false);
				TimeEnabled = UseStartTime || UseEndTime;
			}
			finally
			{
				Initializing = false;
			}
			return Task.CompletedTask;
		}

		#endregion

		#region Layers

		/// <summary>Updates the slider's values after the layers' reports (the duration and the date precision).</summary>
		private void DelayedUpdateSliderContent()
		{
			InitializingLayerExtent = false;
			UpdateDatePrecision();
			UpdateDuration();
		}

		/// <summary>Takes the extent of the view's active simulation layer as the slider's full extent.</summary>
		private void UpdateSimulationValues()
		{
			var simulationLayer = _mapView?.Controls.ActiveSimulationLayer;
			if (simulationLayer == null || !_layerExtents.TryGetValue(simulationLayer.URI, out var extent) || extent == null)
				return;
			StartFullExtent = extent.start;
			EndFullExtent = extent.end;
		}

		/// <summary>
		/// Marks the layer's refresh rate to refresh its extent too, and starts the periodic
		/// refresh of the layers.
		/// </summary>
		private void UpdateLayerExtent(string layerPath, string startFieldName, string endFieldName, string dimensionName)
		{
			foreach (var refreshRate in _layerRefreshRates.Where(rate => rate.layerURI == layerPath))
				refreshRate.refreshExtent = !string.IsNullOrEmpty(startFieldName) || !string.IsNullOrEmpty(endFieldName) || !string.IsNullOrEmpty(dimensionName);
			PeriodicInvalidateLayers();
		}

		#endregion

		#region IQueryFieldStatisticsServiceSync

		void ServiceContracts.IQueryFieldStatisticsServiceSync.OnFieldMinMax(string layerPath, string fieldName, bool fullQueryFinished, object minValue, object maxValue)
		{
		}

		void ServiceContracts.IQueryFieldStatisticsServiceSync.OnFieldUniqueValues(string layerPath, string fieldName, string[] uniqueValues)
		{
		}

		void ServiceContracts.IQueryFieldStatisticsServiceSync.OnFieldUniqueDateValues(string layerPath, string fieldName, double[] uniqueValues)
		{
		}

		#endregion

		/// <summary>Stops playing and lets go of the view.</summary>
		public void Dispose()
		{
			Playing = false;
			LiveMode = false;
			_layerRefreshRates.Clear();
			_mapView = null;
		}
	}
}
