/*
 * Receives per-layer time data from service callbacks (extent, refresh rate and step info),
 * converts it into the slider's own time reference and units, and applies it on the UI thread to
 * the shared `_layerExtents`, `_layerRefreshRates` and `StepLayers` collections and to the extent
 * and time properties. The update methods keep start time, end time, duration and step interval
 * consistent with each other. A change to one of them recomputes the others.
 * `_updatingStartTimeFromDuration` and `_updatingEndTimeFromDuration` are raised around the
 * assignments they make so the opposite method does not push the value back. The same extents also
 * decide the displayed date precision and which snap units are offered, and snapping rounds the
 * duration and aligns the end time.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ServiceContracts;
using Timer = System.Timers.Timer;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
	internal partial class TimeSliderViewModel : ViewModelBase, IDisposable, ITimeSliderServiceSync, IQueryFieldStatisticsServiceSync
	{
		#region ITimeSliderServiceSync

		/// <summary>
		/// Records one layer's time extent. Projects it into the slider's time reference when the
		/// layer's zone differs, then, on the UI thread, widens or replaces the full extent, seeds
		/// uninitialized start and end values, and stores the extent keyed by layer path. When both
		/// times are zero the layer is stored with a null extent.
		/// </summary>
		void ITimeSliderServiceSync.OnLayerExtent(double startTime, double endTime, bool visibilityExtent, bool hasLiveData, string timeReferenceXML, string layerPath)
		{
			if (Application.Current == null)
				return;

			if (string.IsNullOrWhiteSpace(layerPath))
				return;

			double startExtent = InvertNegativeTimeValue(startTime);
			double endExtent = InvertNegativeTimeValue(endTime);
			// The ordering test uses `InvertNegativeTimeValue`, not the raw values. A reversed
			// pair whose start or end is zero collapses onto the non-zero value; any other
			// reversed pair is dropped.
			if (startExtent > endExtent)
			{
				if (startTime == 0)
					startTime = endTime;
				else if (endTime == 0)
					endTime = startTime;
				else
					return;
			}

			LayerExtent timeExtent = null;
			if (!startTime.Equals(0) || !endTime.Equals(0))
			{
				TimeReference timeReference = null;
				if (!string.IsNullOrEmpty(timeReferenceXML))
				{
					timeReference = XmlUtil.DeserializeXMLEx<TimeReference>(timeReferenceXML);
				}

				// Projection happens when the IANA zone IDs differ. When the incoming reference
				// has no IANA ID, it also happens on a difference in zone name or daylight-saving
				// handling. With no incoming reference, the times are used unchanged.
				if (timeReference != null && TimeReference != null)
				{
					if (timeReference.TimeZoneIanaID != TimeReference.TimeZoneIanaID ||
						(string.IsNullOrEmpty(timeReference.TimeZoneIanaID) && (timeReference.TimeZoneNameID != TimeReference.TimeZoneNameID ||
						timeReference.RespectsDaylightSavingTime != TimeReference.RespectsDaylightSavingTime)))
					{
						// One `TimeInstant` is reused for start and end. If projection throws
						// (`.Result` wraps failures in an `AggregateException`), the catch keeps
						// the instant with its input time, so the unprojected value is used.
						// `.Result` blocks this thread until projection finishes.
						var timeInstant = new TimeInstant();
						if (!double.IsNaN(startTime))
						{
							timeInstant.Time = TimeSliderUtilities.GetDateTime(startTime);
							timeInstant.TimeReference = timeReference;

							try
							{
								timeInstant = MappingModule.ProjectTimeInstant(timeInstant, TimeReference).Result;
							}
							catch (System.Exception)
							{
							}

							startTime = TimeSliderUtilities.GetOADate(timeInstant.Time, true);
						}
						if (!double.IsNaN(endTime))
						{
							timeInstant.Time = TimeSliderUtilities.GetDateTime(endTime);
							timeInstant.TimeReference = timeReference;

							try
							{
								timeInstant = MappingModule.ProjectTimeInstant(timeInstant, TimeReference).Result;
							}
							catch (System.Exception)
							{
							}

							endTime = TimeSliderUtilities.GetOADate(timeInstant.Time, false);
						}
					}
				}

				timeExtent = new LayerExtent();
				timeExtent.start = startTime;
				timeExtent.end = endTime;
				timeExtent.visibility = visibilityExtent;
				timeExtent.live = hasLiveData;
			}

			// `TimeEnabled` is set even when `timeExtent` is null.
			TimeEnabled = true;

			InitializingLayerExtent = true;
			// The NaN substitution runs after `timeExtent` was filled, so the stored extent keeps
			// any NaN while the full-extent and start/end updates below use the substituted value.
			if (double.IsNaN(startTime))
				startTime = endTime;
			if (double.IsNaN(endTime))
				endTime = startTime;

			Utilities.StartOnUIThread(() =>
			{
				if (timeExtent == null)
				{
					// If no layer has reported yet, a background task waits on
					// `m_initializingEvent`, then returns to the UI thread. There, if every stored
					// extent is null, it falls back to a window from one day before now to one day
					// after now, for whichever values are still uninitialized.
					if (_layerExtents.Count == 0)
					{
						Task.Run(() => { m_initializingEvent.WaitOne(); }).ContinueWith(tr =>
						{
							if (Application.Current == null)
								return;

							Utilities.StartOnUIThread(() =>
							{
								if (_layerExtents.Count > 0)
								{
									var layerExtent = _layerExtents.Where(layerExtent => layerExtent.Value != null).Select(layerExtent => layerExtent.Value).FirstOrDefault();
									if (layerExtent == null)
									{				
										if (!_startExtentInitialized)
										{
											var time = DateTime.Now;
											time = time.ToLocalTime();
											time = time.AddDays(-1);

											StartExtent = time.ToOADate();
											StartTime = StartExtent;
										}
										if (!_endExtentInitialized)
										{
											EndTime = StartExtent;
											var time = DateTime.Now;
											time = time.ToLocalTime();
											time = time.AddDays(1);

											EndExtent = time.ToOADate();
										}
										if (!FullExtentInitialized)
										{
											StartFullExtent = StartExtent;
											EndFullExtent = EndExtent;
											FullExtentInitialized = true;
										}
									}
								}
							}, System.Windows.Threading.DispatcherPriority.Normal, true);
						});
					}
				}
				else
				{
					// The first reported extent seeds the full extent. Afterwards, for the
					// all-layers option it becomes the union; for the visible-layers option it is
					// widened only when this layer is visible in the map; when the option names
					// this layer, it is replaced. Example: full extent [100, 200] and layer [50,
					// 150] under union gives [50, 200].
					if (!FullExtentInitialized)
					{
						StartFullExtent = startTime;
						EndFullExtent = endTime;
						FullExtentInitialized = true;
					}
					else if (FullExtentSelectedOption.Value.ToString() == LocalResources.TimeView.AllTimeEnabled ||
						(FullExtentSelectedOption.Value.ToString() == LocalResources.TimeView.AllVisibleTimeEnabled && _mapView?.Map != null &&
						_mapView.Map.Layers.Any(l => l.URI == layerPath && l.IsVisible)))
					{
						if (InvertNegativeTimeValue(startTime) < InvertNegativeTimeValue(StartFullExtent))
							StartFullExtent = startTime;
						if (InvertNegativeTimeValue(endTime) > InvertNegativeTimeValue(EndFullExtent))
							EndFullExtent = endTime;
					}
					else if (FullExtentSelectedOption.Value.ToString() == layerPath)
					{
						StartFullExtent = startTime;
						EndFullExtent = endTime;
					}

					// `StartExtent`, `StartTime` and `EndTime` are taken from this layer when it
					// starts earlier or when no non-null extent is stored yet. This check runs
					// before this layer's own entry is written below. `Math.Max` keeps `EndTime`
					// from falling before either start value.
					if (InvertNegativeTimeValue(startTime) < InvertNegativeTimeValue(StartExtent) || _layerExtents.Count == 0 ||
						_layerExtents.Where(layerExtent => layerExtent.Value != null).Select(layerExtent => layerExtent.Value).FirstOrDefault() == null)
					{
						if (!_startExtentInitialized)
							StartExtent = startTime;
						if (!_startTimeInitialized)
							StartTime = startTime;
						if (!_endTimeInitialized)
							EndTime = Math.Max(startTime, StartTime);
					}
					if (InvertNegativeTimeValue(endTime) > InvertNegativeTimeValue(EndExtent) || _layerExtents.Count == 0 ||
						_layerExtents.Where(layerExtent => layerExtent.Value != null).Select(layerExtent => layerExtent.Value).FirstOrDefault() == null)
					{
						if (!_endExtentInitialized)
							EndExtent = endTime;
					}
				}

				// Adds or overwrites this path's entry; a null value marks a layer that reported
				// no time extent.
				_layerExtents[layerPath] = timeExtent;

				if (layerPath == _mapView?.Controls.ActiveSimulationLayer?.URI)
					UpdateSimulationValues();

				DelayedUpdateSliderContent();

			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Converts a layer's refresh rate into milliseconds and registers it on the UI thread. A
		/// negative rate or an unknown unit is ignored. Each accepted call adds one entry to
		/// `_layerRefreshRates`; nothing here removes an earlier entry for the same layer.
		/// </summary>
		void ITimeSliderServiceSync.OnLayerRefreshRate(double refreshRate, esriTimeUnits refreshRateUnit, bool hasLiveData, int layerID, string layerPath, string startFieldName, string endFieldName, string dimensionName)
		{
			if (Application.Current == null)
				return;

			if (refreshRate < 0)
				return;

			InitializingRefreshRates = true;

			int rate = -1;
			switch (refreshRateUnit)
			{
				case esriTimeUnits.esriTimeUnitsCenturies:
					// Every unit is capped at `Int32.MaxValue - 10` before the `int` cast so large
					// rates cannot overflow. With these factors, a year rate of about 0.1 or more
					// already reaches the cap.
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * 2.21184e12);
					break;
				case esriTimeUnits.esriTimeUnitsDecades:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * 2.21184e11);
					break;
				case esriTimeUnits.esriTimeUnitsYears:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * 2.21184e10);
					break;
				case esriTimeUnits.esriTimeUnitsMonths:
					// Months count as 30 days. Example: 1 month is 30 × 86,400,000 = 2,592,000,000
					// ms, which exceeds the cap and becomes 2,147,483,637.
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * TimeSpan.TicksPerDay * 30 / TimeSpan.TicksPerMillisecond);
					break;
				case esriTimeUnits.esriTimeUnitsWeeks:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * TimeSpan.TicksPerDay * 7 / TimeSpan.TicksPerMillisecond);
					break;
				case esriTimeUnits.esriTimeUnitsDays:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * TimeSpan.TicksPerDay / TimeSpan.TicksPerMillisecond);
					break;
				case esriTimeUnits.esriTimeUnitsHours:
					// Example: 2 hours is 2 × 36,000,000,000 ticks ÷ 10,000 = 7,200,000 ms.
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * TimeSpan.TicksPerHour / TimeSpan.TicksPerMillisecond);
					break;
				case esriTimeUnits.esriTimeUnitsMinutes:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * TimeSpan.TicksPerMinute / TimeSpan.TicksPerMillisecond);
					break;
				case esriTimeUnits.esriTimeUnitsSeconds:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate * TimeSpan.TicksPerSecond / TimeSpan.TicksPerMillisecond);
					break;
				case esriTimeUnits.esriTimeUnitsMilliseconds:
					rate = (int)Math.Min(Int32.MaxValue - 10, refreshRate);
					break;
				default:
					break;
			}
			if (rate < 0)
				return;

			Utilities.StartOnUIThread(() =>
			{
				// Timing state (`lastRefresh`, `lastExtentRefresh`, `refreshExtent`) is carried
				// over from the previous entry for the same layer ID so refresh timing continues.
				// A new layer starts from the current tick count.
				LayerRefreshRate oldRate = _oldLayerRefreshRates.Where(r => r.layerID == layerID).FirstOrDefault();
				var layerRate = new LayerRefreshRate();
				layerRate.lastRefresh = oldRate?.lastRefresh ?? System.Environment.TickCount;
				layerRate.lastExtentRefresh = oldRate?.lastExtentRefresh ?? System.Environment.TickCount;
				layerRate.refreshExtent = oldRate?.refreshExtent ?? false;
				layerRate.rate = rate;
				layerRate.live = hasLiveData;
				layerRate.layerID = layerID;
				layerRate.layerURI = layerPath;
				layerRate.startFieldName = startFieldName;
				layerRate.endFieldName = endFieldName;
				layerRate.dimensionName = dimensionName;
				_layerRefreshRates.Add(layerRate);

				// Clearing `InitializingRefreshRates` is handed to `m_invokerUpdatedRefreshRates`
				// rather than done inline.
				m_invokerUpdatedRefreshRates.Invoke(() => { InitializingRefreshRates = false; });
				// The layer's extent is requested only for a layer ID not found among the previous
				// refresh rates.
				if (oldRate == null)
					UpdateLayerExtent(layerPath, startFieldName, endFieldName, dimensionName);

			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Records a layer's stepping data, an interval and/or a sorted list of unique times, and
		/// adds it to `StepLayers` on the UI thread. A report with no usable interval (unknown unit
		/// or at most 1e-9) and no unique times is dropped unless it is a simulation layer.
		/// </summary>
		void ITimeSliderServiceSync.OnLayerStepInfo(string layerPath, string layerName, double interval, esriTimeUnits intervalUnits, double[] uniqueTimes, string timeReferenceXML, bool isSimulation)
		{
			if ((intervalUnits == esriTimeUnits.esriTimeUnitsUnknown || interval <= 0.000000001) && (uniqueTimes == null || uniqueTimes.Length == 0) && !isSimulation)
				return;

			double[] times = null;
			if (uniqueTimes != null && uniqueTimes.Length > 0)
			{
				// NaN values are removed and the rest are ordered by `InvertNegativeTimeValue`.
				// The projection below converts each value in place, keeping the same order.
				times = uniqueTimes.Where(t => !double.IsNaN(t)).OrderBy(t => InvertNegativeTimeValue(t)).ToArray();

				TimeReference timeReference = null;
				if (!string.IsNullOrEmpty(timeReferenceXML))
				{
					timeReference = XmlUtil.DeserializeXMLEx<TimeReference>(timeReferenceXML);
				}

				if (timeReference != null && TimeReference != null)
				{
					if (timeReference.TimeZoneIanaID != TimeReference.TimeZoneIanaID ||
						(string.IsNullOrEmpty(timeReference.TimeZoneIanaID) && (timeReference.TimeZoneNameID != TimeReference.TimeZoneNameID ||
						timeReference.RespectsDaylightSavingTime != TimeReference.RespectsDaylightSavingTime)))
					{
						for (var i = 0; i < times.Length; ++i)
						{
							var timeInstant = new TimeInstant();
							timeInstant.Time = TimeSliderUtilities.GetDateTime(times[i]);
							timeInstant.TimeReference = timeReference;
							
							try
							{
								timeInstant = MappingModule.ProjectTimeInstant(timeInstant, TimeReference).Result;
							}
							catch (System.Exception)
							{
							}

							times[i] = TimeSliderUtilities.GetOADate(timeInstant.Time, true);
						}
					}
				}
			}

			Utilities.StartOnUIThread(() =>
			{
				LayerStepInfo stepInfo = new LayerStepInfo();
				stepInfo.layerURI = layerPath;
				// The map-stops label is used only when both the layer path and the name are
				// empty.
				stepInfo.layerName = string.IsNullOrEmpty(layerPath) && string.IsNullOrEmpty(layerName) ? LocalResources.TimeView.MapStops : layerName;
				stepInfo.stepInterval = Math.Abs(interval);
				stepInfo.uniqueValues = times;
				stepInfo.isSimulationLayer = isSimulation;
				switch (intervalUnits)
				{
					// Milliseconds are converted to seconds. Example: 1500 ms becomes a 1.5-second
					// step.
					case esriTimeUnits.esriTimeUnitsMilliseconds:
						stepInfo.stepIntervalUnit = TimeUnit.Seconds;
						stepInfo.stepInterval = interval / 1000.0;
						break;
					case esriTimeUnits.esriTimeUnitsSeconds:
						stepInfo.stepIntervalUnit = TimeUnit.Seconds;
						break;
					case esriTimeUnits.esriTimeUnitsMinutes:
						stepInfo.stepIntervalUnit = TimeUnit.Minutes;
						break;
					case esriTimeUnits.esriTimeUnitsHours:
						stepInfo.stepIntervalUnit = TimeUnit.Hours;
						break;
					case esriTimeUnits.esriTimeUnitsDays:
						stepInfo.stepIntervalUnit = TimeUnit.Days;
						break;
					case esriTimeUnits.esriTimeUnitsWeeks:
						stepInfo.stepIntervalUnit = TimeUnit.Weeks;
						break;
					case esriTimeUnits.esriTimeUnitsMonths:
						stepInfo.stepIntervalUnit = TimeUnit.Months;
						break;
					case esriTimeUnits.esriTimeUnitsYears:
						stepInfo.stepIntervalUnit = TimeUnit.Years;
						break;
					case esriTimeUnits.esriTimeUnitsDecades:
						stepInfo.stepIntervalUnit = TimeUnit.Decades;
						break;
					case esriTimeUnits.esriTimeUnitsCenturies:
						stepInfo.stepIntervalUnit = TimeUnit.Centuries;
						break;
					default:
						// An unrecognized unit leaves the lambda without adding anything, unless
						// unique times exist or the layer is a simulation. In those cases days are
						// assumed.
						if (times == null && !isSimulation)
							return;
						stepInfo.stepIntervalUnit = TimeUnit.Days;
						break;
				}
				StepLayers.Add(stepInfo);
			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		#endregion

		#region Methods

		#region Updating

		/// <summary>
		/// Moves `StartTime` to `EndTime` minus the duration's magnitude; a duration of 3 or -3
		/// days both give a start 3 days before the end. It is skipped while the end is being set
		/// from the duration, when the end time is not in use, when a used start is locked or
		/// initializing, or while the start is being dragged.
		/// </summary>
		private void UpdateStartTimeFromDuration()
		{
			if (_updatingEndTimeFromDuration || !UseEndTime || (UseStartTime && (StartTimeLocked || Initializing)) || IsDraggingStart)
				return;

			if (Application.Current == null)
				return;

			Utilities.StartOnUIThread(() =>
			{
				double newStartTime = EndTime;
				if (DurationValue != 0)
				{
					double sign = DurationValue > 0 ? -DurationValue : DurationValue;
					newStartTime = TimeSliderUtilities.GetOADate(TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(EndTime), new TimeDelta(sign, DurationUnit), false), true);
				}

				// The flag stops `UpdateEndTimeFromDuration` and `UpdateDuration` from reacting to
				// this assignment, which would otherwise loop.
				_updatingStartTimeFromDuration = true;
				StartTime = newStartTime;
				_updatingStartTimeFromDuration = false;

			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Mirror of the start update: moves `EndTime` to `StartTime` plus the duration's
		/// magnitude. The guard has no dragging check.
		/// </summary>
		private void UpdateEndTimeFromDuration()
		{
			if (_updatingStartTimeFromDuration || !UseStartTime || (UseEndTime && (EndTimeLocked || Initializing)))
				return;

			if (Application.Current == null)
				return;

			Utilities.StartOnUIThread(() =>
			{
				double newEndTime = StartTime;
				if (DurationValue != 0)
				{
					double sign = DurationValue < 0 ? -DurationValue : DurationValue;
					newEndTime = TimeSliderUtilities.GetOADate(TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(StartTime), new TimeDelta(sign, DurationUnit), false), false);
				}

				_updatingEndTimeFromDuration = true;
				EndTime = newEndTime;
				_updatingEndTimeFromDuration = false;

			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Recomputes `DurationValue` from `StartTime` and `EndTime`, then refreshes the step
		/// interval. With validation, it skips while either duration-driven update runs. Outside
		/// initialization, it also skips when a specified duration is used, when either end is
		/// unused, or while the end is dragged with nothing locked.
		/// </summary>
		private void UpdateDuration(bool useValidation = true)
		{
			if (useValidation)
			{
				if (_updatingStartTimeFromDuration || _updatingEndTimeFromDuration ||
					(!Initializing && (UseSpecifiedDuration || !UseStartTime || !UseEndTime || (IsDragging && !IsDraggingStart && !StartTimeLocked && !EndTimeLocked))))
					return;
			}

			if (Application.Current == null)
				return;

			Utilities.StartOnUIThread(() =>
			{
				if (IsTimeSnapping == true)
				{
					// With snapping, month and larger units count calendar fields only: from the
					// last day of one month to the first day of the month after next gives 2
					// months, though only about 30 days apart.
					GetSpanValueFromUnit(StartTime, EndTime, DurationUnit, out var duration);

					// we only want whole numbers when snapping
					this.DurationValue = Math.Round(duration);
				}
				else
				{
					var startDateTime = TimeSliderUtilities.GetDateTime(StartTime);
					var endDateTime = TimeSliderUtilities.GetDateTime(EndTime);

					var timeSpan = endDateTime.Subtract(startDateTime);
					double timeInUnits = 1;
					if (this.DurationUnit == TimeUnit.Days)
						timeInUnits = timeSpan.TotalDays;
					else
						timeInUnits = TimeSliderUtilities.GetDateInUnits(this.DurationUnit, timeSpan, startDateTime, endDateTime);

					this.DurationValue = timeInUnits;
				}

				UpdateStepIntervalValue();

			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		private void UpdateStepIntervalValue()
		{
			// The step interval follows the duration only when span stepping is on and neither end
			// is locked.
			if (UseSpanStepInterval && !StartTimeLocked && !EndTimeLocked)
			{
				if (DurationValue > 0)
				{
					StepIntervalValue = DurationValue;
					StepIntervalUnit = DurationUnit;
				}
				else if (IsTimeSnapping == true)
				{
					StepIntervalValue = 1;
					StepIntervalUnit = TimeSnapIntervalUnit;
				}
				else
				{
					// Without a positive duration or snapping, the step is derived from the slider
					// extent in days. A total between 5 and 100 days gives 1 day; 5 or fewer gives
					// total ÷ `StepNumber`; 100 or more gives that quotient rounded. Example: 500
					// days with a `StepNumber` of 50 gives 10.
					double totalDays = SliderEndExtent - SliderStartExtent;
					double maxDays;

					if (totalDays < 100 && totalDays > 5)
						maxDays = 1;
					else if (totalDays < 100)
						maxDays = totalDays / StepNumber;
					else
						maxDays = Math.Round(totalDays / StepNumber);

					if (StepIntervalUnit == TimeUnit.Days)
					{
						StepIntervalValue = maxDays;
					}
					else
					{
						// Non-day units convert the day count through `GetDateInUnits`. Results
						// above 1 are rounded, and fractions of one unit are kept.
						double newStepTicks = TimeSliderUtilities.GetDateInUnits(StepIntervalUnit, new TimeSpan((long)(maxDays * TimeSpan.TicksPerDay)));

						if (newStepTicks > 1)
						{
							newStepTicks = Math.Round(newStepTicks);
						}
						
						StepIntervalValue = newStepTicks;
					}
				}
			}
		}

		/// <summary>
		/// Measures a span in the given unit. Seconds through weeks use the exact elapsed time.
		/// Months, years, decades and centuries use only year and month differences, so one day
		/// across a year boundary counts as 1 year, and 25 years is 2.5 decades. An unlisted unit
		/// leaves 1.
		/// </summary>
		private void GetSpanValueFromUnit(double startTime, double endTime, TimeUnit unit, out double duration)
		{
			duration = 1;

			var endDate = TimeSliderUtilities.GetDateTime(endTime);
			var startDate = TimeSliderUtilities.GetDateTime(startTime);
			var timeSpan = endDate.Subtract(startDate);

			switch (unit)
			{
				case TimeUnit.Seconds:
					duration = timeSpan.TotalSeconds;
					break;

				case TimeUnit.Minutes:
					duration = timeSpan.TotalMinutes;
					break;

				case TimeUnit.Hours:
					duration = timeSpan.TotalHours;
					break;

				case TimeUnit.Days:
					duration = timeSpan.TotalDays;
					break;

				case TimeUnit.Weeks:
					duration = timeSpan.TotalDays / 7.0;
					break;

				case TimeUnit.Months:
					duration = (((double)endDate.Year - (double)startDate.Year) * 12.0) + ((double)endDate.Month - (double)startDate.Month);
					break;

				case TimeUnit.Years:
					duration = ((double)endDate.Year - (double)startDate.Year) * 1.0;
					break;

				case TimeUnit.Decades:
					duration = (((double)endDate.Year - (double)startDate.Year) * 1.0) / 10.0;
					break;

				case TimeUnit.Centuries:
					duration = (((double)endDate.Year - (double)startDate.Year) * 1.0) / 100.0;
					break;
			}
		}

		/// <summary>
		/// Chooses the date precision from the slider extent's length in days: over 365,000 gives
		/// Year, over 36,500 Month, over 1000 Day, over 400 Hour, over 10 Minute, and anything else
		/// Second. Example: a 500-day extent gives Hour.
		/// </summary>
		private void UpdateDatePrecision()
		{
			var endTicks = SliderEndExtent * TimeSpan.TicksPerDay;
			var startTicks = SliderStartExtent * TimeSpan.TicksPerDay;

			var diff = endTicks - startTicks;
			if (diff > TimeSpan.TicksPerDay * 1000 * 365)
			{
				DatePrecision = TimeSliderDatePrecision.Year;
			}
			else if (diff > TimeSpan.TicksPerDay * 100 * 365)
			{
				DatePrecision = TimeSliderDatePrecision.Month;
			}
			else if (diff > TimeSpan.TicksPerDay * 1000)
			{
				DatePrecision = TimeSliderDatePrecision.Day;
			}
			else if (diff > TimeSpan.TicksPerDay * 400)
			{
				DatePrecision = TimeSliderDatePrecision.Hour;
			}
			else if (diff > TimeSpan.TicksPerDay * 10)
			{
				DatePrecision = TimeSliderDatePrecision.Minute;
			}
			else 
			{
				DatePrecision = TimeSliderDatePrecision.Second;
			}
		}

		/// <summary>
		/// Rebuilds the offered snap units from the full extent, largest first, with seconds always
		/// present. Example: a 10-day extent offers Weeks, Days, Hours, Minutes, Seconds.
		/// </summary>
		private void UpdateTimeSnapUnits()
		{
			Utilities.StartOnUIThread(() =>
			{
				var endTicks = TimeSliderUtilities.GetDateTime(EndFullExtent);
				var startTicks = TimeSliderUtilities.GetDateTime(StartFullExtent);

				var diff = endTicks - startTicks;
				_timeSnapUnits.Clear();

				_timeSnapUnits.Add(new NameValuePair(LocalResources.TimeView.Seconds, TimeUnit.Seconds));

				if (diff.TotalSeconds >= 60)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Minutes, TimeUnit.Minutes));

				if (diff.TotalMinutes >= 60)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Hours, TimeUnit.Hours));

				if (diff.TotalHours >= 24)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Days, TimeUnit.Days));

				if (diff.TotalDays >= 7)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Weeks, TimeUnit.Weeks));

				if (diff.TotalDays >= 29)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Months, TimeUnit.Months));

				if (diff.TotalDays >= 365)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Years, TimeUnit.Years));

				if (diff.TotalDays >= 3652)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Decades, TimeUnit.Decades));

				if (diff.TotalDays >= 36524)
					_timeSnapUnits.Insert(0, new NameValuePair(LocalResources.TimeView.Centuries, TimeUnit.Centuries));


				// Make sure the currenty selected value is not greater than the first in the list (which means it is invalid).
				if (_timeSnapUnits.Count > 0 && TimeSnapIntervalUnit > (TimeUnit)_timeSnapUnits[0].Value)
					TimeSnapIntervalUnit = (TimeUnit)_timeSnapUnits[0].Value;

				NotifyPropertyChanged(() => TimeSnapIntervalUnit);
				NotifyPropertyChanged(() => TimeSnapUnits);
			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		/// <summary>
		/// Aligns the slider to the snap unit on the UI thread. The duration is re-measured in the
		/// snap unit when the units differ, the duration is rounded, and `EndTime` is snapped by
		/// `SnapDateTime`.
		/// </summary>
		private void SnapValues()
		{
			Utilities.StartOnUIThread(() =>
			{
				double newDurationValue = DurationValue;
				if (TimeSnapIntervalUnit != DurationUnit)
				{
					GetSpanValueFromUnit(StartTime, EndTime, TimeSnapIntervalUnit, out var duration);
					newDurationValue = duration;

					_snappingStartEndTimes = true;
					DurationUnit = TimeSnapIntervalUnit;
					_snappingStartEndTimes = false;

					if (!UseSpanStepInterval || StartTimeLocked || EndTimeLocked)
					{
						// We need to recalculate our Step Interval to ensure it's aligned with our snapped times.
						// Since StartTime/EndTime won't have been committed to layers, we need to calculate the 
						// Step Interval based on the last step.
						var prevStep = TimeSliderUtilities.GetOADate(ArcGIS.Desktop.Mapping.TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(EndTime), new TimeDelta(-StepIntervalValue, StepIntervalUnit), false), true);
						// The step is measured from one step before `EndTime` up to `EndTime` in
						// the snap unit. Example: a 36-hour step in days is 1.5, which
						// `Math.Round`'s default to-even mode turns into 2; 2.5 would also become
						// 2.
						GetSpanValueFromUnit(prevStep, EndTime, TimeSnapIntervalUnit, out var stepSpan);

						StepIntervalUnit = TimeSnapIntervalUnit;
						StepIntervalValue = Math.Round(stepSpan);
					}
				}

				// Since we are snapping, we are expecting whole numbers.
				DurationValue = Math.Round(newDurationValue);

				// Update End Time to be snapped to interval.
				var endDay = TimeSliderUtilities.GetDateTime(EndTime);
				endDay = TimeSliderUtilities.SnapDateTime(endDay, TimeSnapIntervalUnit, TimeSnapIntervalValue);

				// `_snappingStartEndTimes` is raised only around the snapped assignment, as it is
				// around the `DurationUnit` change above.
				_snappingStartEndTimes = true;
				EndTime = TimeSliderUtilities.GetOADate(endDay, false);
				_snappingStartEndTimes = false;

			}, System.Windows.Threading.DispatcherPriority.Normal, true);
		}

		#endregion

		#endregion
	}
}
