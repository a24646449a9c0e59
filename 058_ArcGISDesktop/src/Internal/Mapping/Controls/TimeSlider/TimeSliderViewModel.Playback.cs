/*
 * Drives time-slider playback and single stepping, and separately keeps time-aware layers
 * refreshed. OnSliderPlay first adjusts the start and end times directly: it sets the live-mode
 * window or wraps a time that already sits at a bound. It then runs a worker loop that pauses with
 * PausePlayback, applies each step through Utilities.StartOnUIThread, and handles repeat or
 * back-and-forth play until Playing is cleared or a bound ends it. Step-layer unique values are
 * located by FindNearValue, which uses the binary search in FindNearValueIndex and can generate
 * intermediate steps between values. Positions are compared in slider units through
 * InvertNegativeTimeValue, while StartTime and EndTime receive OLE Automation dates.
 * PeriodicInvalidateLayers runs its own loop, invalidating layers whose refresh interval has
 * elapsed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ServiceContracts;
using ArcGIS.Desktop.Framework;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider
{
  internal partial class TimeSliderViewModel :
        ViewModelBase, IDisposable, ITimeSliderServiceSync, IQueryFieldStatisticsServiceSync
  {
    #region ITimeSliderService Members

    #region ITimeSliderService.*Play*
    /// <summary>
    /// Starts continuous playback, or one step when singleStep is set, in the given direction.
    /// Being async void, it returns to its caller at the first await, and Playing and LiveMode are
    /// reset only after the worker loop has finished.
    /// </summary>
    private async void OnSliderPlay(bool forward, bool singleStep)
    {
      PreviousValueSet = SliderValuePart.End;
      LatestValueSet = SliderValuePart.End;
      // A single step leaves Playing false. Continuous play sets it true and stops at the next
      // pause once something clears it.
      Playing = !singleStep;
      // _stepQueueCount counts single steps whose worker task has not finished. The first call
      // sees 0 and the second sees 1, so both run; a third sees 2 and returns, which keeps at most
      // two single steps pending at once.
      if (singleStep && _stepQueueCount > 1)
      {
        return;
      }

      // With neither time in use, EnableDisableTime is called. A single step ends there, while
      // continuous play carries on.
      if (!UseStartTime && !UseEndTime)
      {
        EnableDisableTime();
        if (singleStep)
          return;
      }

      DateTime currentDateTime = DateTime.Now;
      if (LiveMode)
      {
        // The live window is built around the current local clock, projected into the slider's
        // TimeReference. Both locks are cleared so that both ends can follow the clock.
        currentDateTime = await TimeSliderUtilities.ProjectTime(DateTime.Now.ToLocalTime(), _localTimeReference, TimeReference);
        var currentDateTimeOADate = currentDateTime.ToOADate();
        StartTimeLocked = false;
        EndTimeLocked = false;

        // Forward gives [now, now + duration]. ForwardBackward centres the window, so a duration
        // of 2 hours gives [now − 1h, now + 1h]. Any other option puts now at the end.
        if (this.LiveModeOption == TimeOffsetDirection.Forward)
        {
          var t = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue, DurationUnit));
          StartTime = currentDateTimeOADate;
          EndTime = TimeSliderUtilities.GetOADate(t, false);
        }
        else if (this.LiveModeOption == TimeOffsetDirection.ForwardBackward)
        {
          var min = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue * -0.5, DurationUnit));
          var max = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue * 0.5, DurationUnit));
          StartTime = TimeSliderUtilities.GetOADate(min);
          EndTime = TimeSliderUtilities.GetOADate(max, false);
        }
        else
        {
          var t = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue * -1, DurationUnit));
          StartTime = TimeSliderUtilities.GetOADate(t);
          EndTime = currentDateTimeOADate;
        }

        // Once the clock has passed the extent end, the extent grows to now. Its start is pulled
        // back to the earlier of StartTime and midnight of the current date, so StartExtent is
        // never after StartTime.
        if (currentDateTimeOADate > EndExtent)
        {
          EndExtent = currentDateTimeOADate;
          StartExtent = Math.Min(StartTime, currentDateTime.Date.ToOADate());
        }
      }
      else if (PlayRepeat || !singleStep)
      {
        // perload StepInterval value first
        #region preload
        double stepsBetween = 0;
        // stepsBetween is the slider-unit distance of one step and is used only by the bound
        // checks below to look one step ahead. In interval mode it stays 0 when neither time is in
        // use and unlocked. For example, a span of 100 with StepNumber 10 gives 10, or −10 when
        // going backward.
        if (UseStepNumber)
        {
          stepsBetween = (SliderEndExtent - SliderStartExtent) / StepNumber;
          // if we step down, steps will be negative.
          if (!forward) stepsBetween *= -1;
        }
        else
        {
          var interval = StepIntervalValue;
          var unit = StepIntervalUnit;
          // A step layer with a non-zero stepInterval replaces the user's interval and unit.
          if (UseStepLayer && StepLayer != null && StepLayer.stepInterval != 0)
          {
            interval = StepLayer.stepInterval;
            unit = StepLayer.stepIntervalUnit;
          }
          var iv = forward ? interval : interval * -1;
          // The calendar offset is applied to the moving end, EndTime before StartTime, and
          // measured in slider units, so months or years of uneven length give their true
          // distance.
          if (UseEndTime && !EndTimeLocked)
          {
            var nextEndTimeValue = TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(EndTime), new TimeDelta(iv, unit));
            stepsBetween = InvertNegativeTimeValue(TimeSliderUtilities.GetOADate(nextEndTimeValue)) - InvertNegativeTimeValue(EndTime);
          }
          else if (UseStartTime && !StartTimeLocked)
          {
            var nextStartTimeValue = TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(StartTime), new TimeDelta(iv, unit));
            stepsBetween = InvertNegativeTimeValue(TimeSliderUtilities.GetOADate(nextStartTimeValue)) - InvertNegativeTimeValue(StartTime);
          }
        }

        // These are local copies of the extents. With a step layer they may be narrowed to the
        // unique values inside the extent, or widened to cover all unique values, without changing
        // the extent properties.
        double sliderStartExtent = SliderStartExtent;
        double sliderEndExtent = SliderEndExtent;
        double startExtent = StartExtent;
        double endExtent = EndExtent;
        if (UseStepLayer)
        {
          if (StepLayer?.uniqueValues?.Length > 0)
          {
            // The start snaps to the first unique value at or after StartExtent, and the end to
            // the last one at or before EndExtent.
            var nearStartExtent = FindNearValue(StartExtent, StepLayer, false, true);
            var nearEndExtent = FindNearValue(EndExtent, StepLayer, true, true);
            if (!double.IsNaN(nearStartExtent) && !double.IsNaN(nearEndExtent))
            {
              startExtent = nearStartExtent;
              sliderStartExtent = InvertNegativeTimeValue(nearStartExtent);
              endExtent = nearEndExtent;
              sliderEndExtent = InvertNegativeTimeValue(nearEndExtent);
              // Only one unique value falls inside the extent, so the moving time is placed on it
              // and playback stops instead of looping on a single frame.
              if (startExtent == endExtent)
              {
                if (UseEndTime && !EndTimeLocked)
                {
                  if (!UseStartTime || !StartTimeLocked || SliderStartTime < sliderEndExtent)
                  {
                    EndTime = endExtent;
                  }
                }
                else if (!StartTimeLocked && (!UseEndTime || !EndTimeLocked || SliderEndTime > sliderStartExtent))
                {
                  StartTime = startExtent;
                }
                Playing = false;
                return;
              }
            }
            else
            {
              // No unique value lies inside the extent. A locked extent stops playback; otherwise
              // the local bounds widen to include the first and last unique values, and
              // startExtent and endExtent are derived from them through the two-argument
              // InvertNegativeTimeValue.
              if (ExtentLocked)
              {
                Playing = false;
                return;
              }
              sliderStartExtent = Math.Min(sliderStartExtent, InvertNegativeTimeValue(StepLayer.uniqueValues[0]));
              sliderEndExtent = Math.Max(sliderEndExtent, InvertNegativeTimeValue(StepLayer.uniqueValues[StepLayer.uniqueValues.Length - 1]));
              startExtent = InvertNegativeTimeValue(sliderStartExtent, false);
              endExtent = InvertNegativeTimeValue(sliderEndExtent, false);
            }
          }
        }

        // This is the wrap-around before the first step. It applies when the moving end already
        // sits on the bound it is heading to, or lies outside the extent and one step would not
        // bring it back inside. In that case the end jumps to the opposite bound and playback
        // starts over.
        if (UseEndTime && !EndTimeLocked)
        {
          if ((SliderEndTime > sliderEndExtent && SliderEndTime + stepsBetween > sliderEndExtent) || // reached or beyond the right bound in one step
            (SliderEndTime < sliderStartExtent && SliderEndTime + stepsBetween < sliderStartExtent) || // reached or beyond the left bound in one step
            (forward && EndTime == endExtent) || // forward to right bound for endtime
            (!forward && EndTime == startExtent) || // or backward to left bound for endtime
            (!forward && UseStartTime && StartTimeLocked && StartTime == EndTime)) // or StartTimeLocked and start time reach to left bound
          {
            // update timeextent and restart the end
            var endTimeValue = forward ? startExtent : endExtent;
            // Forward play restarts the end at the extent start, and backward play at the extent
            // end. An unlocked start follows at DurationValue before it: with a duration of 1 day,
            // the start lands one day before the extent start.
            if (UseStartTime && !StartTimeLocked)
            {
              var startTimeValue = TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(endTimeValue), new TimeDelta(DurationValue * -1, DurationUnit));
              StartTime = TimeSliderUtilities.GetOADate(startTimeValue);
            }
            // A locked start past the extent end would leave no room. Unless the extent is locked,
            // SliderEndExtent moves so the extent keeps its width but begins at the locked start.
            if (UseStartTime && StartTimeLocked && SliderStartTime > sliderEndExtent)
            {
              if (ExtentLocked)
              {
                Playing = false;
                return;
              }
              SliderEndExtent = SliderStartTime + (sliderEndExtent - sliderStartExtent);
              StartExtent = StartTime;
            }
            // With a locked start inside the extent, the end takes the target value unless that
            // would put it before the start, in which case it meets the start.
            if (!UseStartTime || !StartTimeLocked)
            {
              EndTime = endTimeValue;
            }
            else if (SliderStartTime < sliderEndExtent)
            {
              EndTime = SliderStartTime > InvertNegativeTimeValue(endTimeValue) ? StartTime : endTimeValue;
            }
            // For a single step the wrap itself counts as the step, so no further move is made.
            if (singleStep) return;
          }
        }
        else if (UseStartTime)
        {
          // This is the same wrap-around for when only the start moves, because the end is unused
          // or locked. A locked end before the extent start shifts SliderStartExtent to keep the
          // extent width.
          if ((SliderStartTime > sliderEndExtent && SliderStartTime + stepsBetween > sliderEndExtent) || // reached or beyond the right bound in one step
            (SliderStartTime < sliderStartExtent && SliderStartTime + stepsBetween < sliderStartExtent) || // reached or beyond the left bound in one step
            (forward && StartTime == endExtent) || // forward to right bound for startTime
            (!forward && StartTime == startExtent) || // or backward to left bound for startTime
            (forward && UseEndTime && EndTimeLocked && StartTime == EndTime)) // or EndTimeLocked and end time reach to right bound
          {
            // update timeextent and restart the start
            if (UseEndTime && EndTimeLocked && SliderEndTime < sliderStartExtent)
            {
              if (ExtentLocked)
              {
                Playing = false;
                return;
              }
              SliderStartExtent = SliderEndTime - (sliderEndExtent - sliderStartExtent);
              EndExtent = EndTime;
            }
            // Forward play restarts at the extent start. Backward play restarts at the locked end
            // when that end lies inside the extent, otherwise at the extent end.
            StartTime = forward ? startExtent : (UseEndTime && EndTimeLocked && SliderEndTime < sliderEndExtent) ? EndTime : endExtent;
            if (singleStep) return;
          }
        }
        #endregion

      }
      // stepQueued keeps the original flag because singleStep can be set true inside the loop when
      // the step layer runs out of values. Only a call that incremented the counter decrements it.
      bool stepQueued = singleStep;
      if (singleStep)
      {
        Interlocked.Increment(ref _stepQueueCount);
      }
      // The loop runs on a pool thread so pauses can block with Thread.Sleep and Wait. Each change
      // to the time properties is posted through Utilities.StartOnUIThread and waited for before
      // continuing.
      await Task.Run(() =>
        {
          // reverse flips each time back-and-forth play reaches a bound, so forward != reverse is
          // the direction actually travelled.
          bool reverse = false;
          // The loop continues while live mode has a time in use. Otherwise, in the travelled
          // direction, it continues while unique values remain ahead (or there are none, or repeat
          // or a pending reversal applies) and the moving time has not passed the extent bound.
          // Sitting exactly on that bound keeps the loop going only when repeat or a pending
          // reversal can handle it.
          while ((LiveMode && (UseStartTime || UseEndTime)) ||
                 ((forward != reverse) &&
                   ((!UseStepLayer || StepLayer?.uniqueValues == null || StepLayer.uniqueValues.Length == 0 || // if we have no unique values, move to next step regardless
                     PlayRepeat || (PlayReverse && !reverse) || // if we repeat, pass through the values, if we are reversing, wait on the reversal
                     (UseEndTime && !EndTimeLocked && SliderEndTime < InvertNegativeTimeValue(StepLayer.uniqueValues[StepLayer.uniqueValues.Length - 1])) || // if we are going forward and the end time has a value lower than the last unique value, keep going
                     ((!UseEndTime || EndTimeLocked) && UseStartTime && !StartTimeLocked && SliderStartTime < InvertNegativeTimeValue(StepLayer.uniqueValues[StepLayer.uniqueValues.Length - 1]))) && // Same if the start time has a lower value than the last unique value
                    ((UseEndTime && !EndTimeLocked && (SliderEndTime < SliderEndExtent || (EndTime == EndExtent && (PlayRepeat || (PlayReverse && !reverse))))) || // if the end time is lower than the slider end extent continue
                     (UseStartTime && !StartTimeLocked && (SliderStartTime < SliderEndExtent || (StartTime == EndExtent && (PlayRepeat || (PlayReverse && !reverse)))) && (!UseEndTime || (EndTimeLocked && SliderStartTime < SliderEndTime)))))) || // AND the value has not reached the end of extent
                 ((forward == reverse) &&
                   ((!UseStepLayer || StepLayer?.uniqueValues == null || StepLayer.uniqueValues.Length == 0 || // if we have no unique values, move to next step regardless
                     PlayRepeat || (PlayReverse && !reverse) || // if we repeat, pass through the values, if we are reversing, wait on the reversal
                    (UseEndTime && !EndTimeLocked && SliderEndTime > InvertNegativeTimeValue(StepLayer.uniqueValues[0])) || (UseStartTime && !StartTimeLocked && SliderStartTime > InvertNegativeTimeValue(StepLayer.uniqueValues[0]))) && // If backwards and has unique values, if the values travelled past the first unique value, keep stepping
                    ((UseEndTime && !EndTimeLocked && (SliderEndTime > SliderStartExtent || (EndTime == StartExtent && (PlayRepeat || (PlayReverse && !reverse)))) && (!UseStartTime || !StartTimeLocked || SliderStartTime < SliderEndTime)) || // if the end time is greater than the slider start extent continue
                     (UseStartTime && !StartTimeLocked && (SliderStartTime > SliderStartExtent || (StartTime == StartExtent && (PlayRepeat || (PlayReverse && !reverse)))) && (!UseEndTime || EndTimeLocked)))))) // AND the value has not reached the end of extent
          {
            // Continuous play waits before each step. Clearing Playing, or turning off both times
            // during the pause, ends the loop.
            if (!singleStep)
            {
              PausePlayback();
              if (!Playing || (!UseStartTime && !UseEndTime))
                break;
            }
            // With no current WPF Application the worker task simply ends.
            if (Application.Current == null)
              return;

            // Live mode refreshes now on every pass, blocking on Result while on the worker
            // thread.
            if (LiveMode)
            {
              // Update current DateTime for overlapping extent if needed.
              currentDateTime = TimeSliderUtilities.ProjectTime(DateTime.Now.ToLocalTime(), _localTimeReference, TimeReference).Result;
            }

            Utilities.StartOnUIThread(() =>
            {
              if (singleStep)
              {
                // set the current draw progrss to be false, in theory, this would speed up the layer next time being refreshed
                m_drawingEvent.Set();
              }

              // The times before this step are kept so the start can be moved by exactly the
              // distance the end moved.
              var sliderStartTimeValue = StartTime;
              var sliderEndTimeValue = EndTime;

              // In live mode a pass only rebuilds the window around the refreshed now and extends
              // EndExtent; the stepping code below is skipped.
              if (LiveMode)
              {
                var currentDateTimeOADate = currentDateTime.ToOADate();

                if (currentDateTimeOADate > EndExtent)
                {
                  EndExtent = currentDateTimeOADate;
                }
                if (this.LiveModeOption == TimeOffsetDirection.Forward)
                {
                  var endDateTimeValue = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue, DurationUnit));
                  StartTime = currentDateTimeOADate;
                  this.EndTime = TimeSliderUtilities.GetOADate(endDateTimeValue, false);
                }
                else if (this.LiveModeOption == TimeOffsetDirection.ForwardBackward)
                {
                  var dtMinValue = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue * -0.5, DurationUnit));
                  var dtMaxValue = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue * 0.5, DurationUnit));
                  StartTime = TimeSliderUtilities.GetOADate(dtMinValue);
                  this.EndTime = TimeSliderUtilities.GetOADate(dtMaxValue, false);
                }
                else
                {
                  var startDateTimeValue = TimeRange.OffsetDateTime(currentDateTime, new TimeDelta(DurationValue * -1, DurationUnit));
                  StartTime = TimeSliderUtilities.GetOADate(startDateTimeValue);
                  this.EndTime = currentDateTimeOADate;
                }
                return;
              }

              // Step-number mode moves the times by an equal share of the extent. For example, a
              // span of 100 with StepNumber 4 moves each time by 25, or by −25 when travelling
              // backward.
              if (UseStepNumber)
              {
                var stepsBetween = (SliderEndExtent - SliderStartExtent) / StepNumber;
                // if we step down, steps will be negative.
                if (forward == reverse)
                  stepsBetween *= -1;

                if (UseEndTime && !EndTimeLocked)
                  SliderEndTime = InvertNegativeTimeValue(sliderEndTimeValue) + stepsBetween;

                // With both ends free and a specified duration of 0, the window is a single
                // instant, so the start is simply set to the new end.
                if (UseStartTime && UseEndTime && !StartTimeLocked && !EndTimeLocked && UseSpecifiedDuration && DurationValue == 0)
                {
                  StartTime = EndTime;
                  return;
                }

                if (UseStartTime && !StartTimeLocked)
                  SliderStartTime = InvertNegativeTimeValue(sliderStartTimeValue) + stepsBetween;
              }
              else
              {
                double curEndExtent;
                double valueToUse;
                var interval = StepIntervalValue;
                var unit = StepIntervalUnit;

                #region
                // Step-layer mode jumps to the strictly next unique value after the moving time,
                // or the previous one when travelling backward. The start follows by the same
                // slider distance the end moved.
                if (UseStepLayer)
                {
                  if (StepLayer?.uniqueValues?.Length > 0)
                  {
                    valueToUse = UseEndTime && !EndTimeLocked ? EndTime : StartTime;
                    var nextVal = FindNearValue(valueToUse, StepLayer, (forward == reverse), false);
                    // Setting singleStep here also ends the outer loop after this pass, because
                    // this lambda shares the variable. With a single unique value there is nowhere
                    // else to step.
                    if (double.IsNaN(nextVal) || StepLayer.uniqueValues.Length == 1)
                    {
                      // we've reached a border of unique values or there is only one value, so we don't need to continue playing
                      singleStep = true;
                    }
                    // NaN means there is no value beyond this one in that direction, so nothing
                    // moves.
                    if (double.IsNaN(nextVal))
                    {
                      return;
                    }
                    if (UseEndTime && !EndTimeLocked)
                    {
                      curEndExtent = InvertNegativeTimeValue(nextVal) - InvertNegativeTimeValue(EndTime);
                      EndTime = nextVal;
                      if (UseStartTime && UseEndTime && !StartTimeLocked && !EndTimeLocked && UseSpecifiedDuration && DurationValue == 0)
                      {
                        StartTime = EndTime;
                        return;
                      }
                      if (UseStartTime && !StartTimeLocked)
                      {
                        SliderStartTime = InvertNegativeTimeValue(sliderStartTimeValue) + curEndExtent;
                      }
                    }
                    else if (UseStartTime && !StartTimeLocked)
                    {
                      StartTime = nextVal;
                    }
                    return;
                  }
                }
                #endregion

                // Interval mode offsets each free time by the calendar interval, with the sign
                // taken from the travelled direction.
                if (UseStepLayer && StepLayer != null && StepLayer.stepInterval != 0)
                {
                  interval = StepLayer.stepInterval;
                  unit = StepLayer.stepIntervalUnit;
                }
                var iv = (forward != reverse) ? interval : interval * -1;
                if (UseEndTime && !EndTimeLocked)
                {
                  var endDateTimeValue = TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(sliderEndTimeValue), new TimeDelta(iv, unit));
                  EndTime = TimeSliderUtilities.GetOADate(endDateTimeValue);
                }
                if (UseStartTime && UseEndTime && !StartTimeLocked && !EndTimeLocked && UseSpecifiedDuration && DurationValue == 0)
                {
                  StartTime = EndTime;
                  return;
                }
                if (UseStartTime && !StartTimeLocked)
                {
                  var startDateTimeValue = TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(sliderStartTimeValue), new TimeDelta(iv, unit));
                  StartTime = TimeSliderUtilities.GetOADate(startDateTimeValue);
                }
              }
            }, DispatcherPriority.Normal).Wait();

            // Wait has already let the update finish. A single step, or a step layer that ran out
            // of values, ends the loop here.
            if (singleStep)
              break;

            // The direction is re-read from PlayForward on each pass, so a change during playback
            // applies from the next step; live mode always goes forward.
            forward = LiveMode || PlayForward;
            // Repeat and back-and-forth play re-check the bounds after every step, with the same
            // narrowing or widening of the extent as before the loop.
            if (!LiveMode && (PlayRepeat || PlayReverse))
            {
              double sliderStartExtent = SliderStartExtent;
              double sliderEndExtent = SliderEndExtent;
              double startExtent = StartExtent;
              double endExtent = EndExtent;
              if (UseStepLayer)
              {
                if (StepLayer?.uniqueValues?.Length > 0)
                {
                  var nearStartExtent = FindNearValue(StartExtent, StepLayer, false, true);
                  var nearEndExtent = FindNearValue(EndExtent, StepLayer, true, true);
                  if (!double.IsNaN(nearStartExtent) && !double.IsNaN(nearEndExtent))
                  {
                    startExtent = nearStartExtent;
                    sliderStartExtent = InvertNegativeTimeValue(nearStartExtent);
                    endExtent = nearEndExtent;
                    sliderEndExtent = InvertNegativeTimeValue(nearEndExtent);
                    // A single unique value inside the extent: the time is placed on it and the
                    // loop ends.
                    if (startExtent == endExtent)
                    {
                      if (Application.Current == null)
                        return;
                      Utilities.StartOnUIThread(() =>
                      {
                        if (UseEndTime && !EndTimeLocked)
                        {
                          if (!UseStartTime || !StartTimeLocked || SliderStartTime < sliderEndExtent)
                          {
                            EndTime = endExtent;
                          }
                        }
                        else if (!StartTimeLocked && (!UseEndTime || !EndTimeLocked || SliderEndTime > sliderStartExtent))
                        {
                          StartTime = startExtent;
                        }
                      }).Wait();
                      break;
                    }
                  }
                  else
                  {
                    if (ExtentLocked)
                    {
                      break;
                    }
                    sliderStartExtent = Math.Min(sliderStartExtent, InvertNegativeTimeValue(StepLayer.uniqueValues[0]));
                    sliderEndExtent = Math.Max(sliderEndExtent, InvertNegativeTimeValue(StepLayer.uniqueValues[StepLayer.uniqueValues.Length - 1]));
                    startExtent = InvertNegativeTimeValue(sliderStartExtent, false);
                    endExtent = InvertNegativeTimeValue(sliderEndExtent, false);
                  }
                }
              }
              if (UseEndTime && !EndTimeLocked)
              {
                // Unlike the check before the loop, this test has no one-step look-ahead: any
                // position outside the extent, or exactly on the bound being approached, counts as
                // reached.
                if ((SliderEndTime > sliderEndExtent || SliderEndTime < sliderStartExtent || // reached or beyond the left or right bound
                    (forward != reverse && EndTime == endExtent) || // forward to right bound for endtime
                     ((forward == reverse) && EndTime == startExtent) || // or backward to left bound for endtime
                     ((forward == reverse) && UseStartTime && StartTimeLocked && StartTime == EndTime)))
                {
                  // Back-and-forth play turns around at a bound. On the way out, reverse becomes
                  // true and the loop runs the other way; on return it becomes false again, and
                  // the loop repeats only if PlayRepeat is set. For example, forward play reaches
                  // the end, returns to the start, and stops there without repeat.
                  if (PlayReverse)
                  {
                    reverse = !reverse;
                    if (PlayRepeat || reverse)
                      continue;
                    else
                      break;
                  }
                  // Repeat without reversal pauses first, then jumps to the opposite bound.
                  reverse = false;
                  // update timeextent and restart the end
                  PausePlayback();

                  if (!Playing)
                    break;

                  var extentValue = forward != reverse ? startExtent : endExtent;

                  if (Application.Current == null)
                    return;

                  Utilities.StartOnUIThread(() =>
                  {
                    if (UseStartTime && !StartTimeLocked)
                    {
                      // Unlike the wrap before the loop, the start keeps the current window width
                      // rather than DurationValue. For example, an extent start of 100 in slider
                      // units with a window width of 10 puts the start at 90.
                      SliderStartTime = InvertNegativeTimeValue(extentValue) - (SliderEndTime - SliderStartTime);
                    }
                    if (UseStartTime && StartTimeLocked && SliderStartTime > sliderEndExtent)
                    {
                      // A locked extent returns from the UI action here, leaving the end where it
                      // is.
                      if (ExtentLocked)
                        return;

                      SliderEndExtent = SliderStartTime + (sliderEndExtent - sliderStartExtent);
                      StartExtent = StartTime;
                    }
                    if (!UseStartTime || !StartTimeLocked)
                    {
                      EndTime = extentValue;
                    }
                    else if (SliderStartTime < sliderEndExtent)
                    {
                      EndTime = SliderStartTime > InvertNegativeTimeValue(extentValue) ? StartTime : extentValue;
                    }
                  }).Wait();
                }
              }
              else if (UseStartTime)
              {
                // This is the same bound handling for when only the start moves.
                if ((SliderStartTime > sliderEndExtent || SliderStartTime < sliderStartExtent || // reached or beyond the left or right bound
                    ((forward != reverse) && StartTime == endExtent) || // forward to right bound for starttime
                    ((forward == reverse) && StartTime == startExtent) ||  // or backward to left bound for starttime
                    ((forward != reverse) && UseEndTime && EndTimeLocked && StartTime == EndTime)))  // or forward and at the locked end time
                {
                  if (PlayReverse)
                  {
                    reverse = !reverse;
                    if (PlayRepeat || reverse)
                      continue;
                    else
                      break;
                  }
                  reverse = false;
                  // update timeextent and restart the end
                  PausePlayback();

                  if (!Playing)
                    break;

                  if (Application.Current == null)
                    return;

                  Utilities.StartOnUIThread(() =>
                  {
                    if (UseEndTime && EndTimeLocked && SliderEndTime < sliderStartExtent)
                    {
                      if (ExtentLocked)
                        return;
                      SliderStartExtent = SliderEndTime - (sliderEndExtent - sliderStartExtent);
                      EndExtent = EndTime;
                    }
                    StartTime = (forward != reverse) ? startExtent : (UseEndTime && EndTimeLocked && SliderEndTime < sliderEndExtent) ? EndTime : endExtent;
                  }).Wait();
                }
              }
            }
          }
          // Only a call that incremented _stepQueueCount decrements it, which frees a slot for
          // another single step.
          if (stepQueued)
          {
            Interlocked.Decrement(ref _stepQueueCount);
          }
          return;
        });
      // However the loop ended, playing stops and live mode is turned off.
      Playing = false;

      LiveMode = false;
    }

    /// <summary>
    /// Blocks the worker thread between frames. Live mode waits a fixed second. Other playback
    /// first waits for any unfinished _taskDelayedSetViewerTime, then sleeps _playbackPauseTime
    /// seconds.
    /// </summary>
    private void PausePlayback()
    {
      if (this.LiveMode)
      {
        Thread.Sleep(1000);
        return;
      }
      if (_taskDelayedSetViewerTime != null && _taskDelayedSetViewerTime.Status != TaskStatus.RanToCompletion)
      {
        _taskDelayedSetViewerTime.Wait();
      }
      // Sleeps in one-second slices and re-reads _playbackPauseTime each time, so shortening the
      // pause takes effect mid-wait. A pause of 2.5 sleeps 1 s, 1 s, then 500 ms; if it drops to 1
      // after the first slice, i falls to 1 and one more second is slept. A zero or negative pause
      // does not sleep at all.
      for (double i = _playbackPauseTime; i > 0; i--)
      {
        if (_playbackPauseTime < i)
        {
          i = _playbackPauseTime;
        }
        if (i < 1)
        {
          Thread.Sleep((int)(i * 1000));
          break;
        }
        else
        {
          Thread.Sleep(1000);
        }
      }
    }

    /// <summary>
    /// Returns the unique value just before timeValue (when before is true) or just after it, or
    /// NaN when nothing exists on that side. allowEqual decides whether a value equal to timeValue
    /// counts as a neighbour.
    /// </summary>
    private double FindNearValue(double timeValue, LayerStepInfo stepInfo, bool before, bool allowEqual)
    {
      (int prior, int next) = FindNearValueIndex(timeValue, stepInfo.uniqueValues, allowEqual);
      if ((before && prior < 0) || (!before && next < 0))
      {
        return double.NaN;
      }
      // A multiplier of 1 means each unique value is itself a step, so the neighbour is returned
      // directly. The same happens at either end of the list or on an allowed exact match.
      if (stepInfo.uniqueValuesStepMultiplier == 1 || prior < 0 || next < 0 || prior == next) // single step
      {
        return stepInfo.uniqueValues[before ? prior : next];
      }
      else
      {
        // Otherwise the steps are generated: starting at the prior unique value, stepInterval is
        // added until the walk passes timeValue. The walk is bounded by the last unique value or,
        // when known, the end of the layer's extent in _layerExtents.
        var maxInLayer = InvertNegativeTimeValue(stepInfo.uniqueValues[stepInfo.uniqueValues.Length - 1]);
        if (_layerExtents.ContainsKey(StepLayer.layerURI))
        {
          var layerExtent = _layerExtents[StepLayer.layerURI];
          if (layerExtent != null)
          {
            maxInLayer = InvertNegativeTimeValue(layerExtent.end);
          }
        }
        var priorValue = stepInfo.uniqueValues[prior];
        var priorBeforeValue = priorValue;
        var nextValue = priorValue;
        var nextOffsetValue = InvertNegativeTimeValue(priorValue); // following step values
        var compareValue = InvertNegativeTimeValue(timeValue);
        // Example with values at day 0 and day 10, an interval of 2 days and timeValue at day 5:
        // the walk visits 2, 4 and 6, stops at 6, and returns 4 as before or 6 as after. For
        // timeValue at day 4 without allowEqual, 4 is not recorded, giving 2 and 6.
        while (nextOffsetValue <= maxInLayer)
        {
          priorValue = TimeRange.OffsetDateTime(TimeSliderUtilities.GetDateTime(priorValue), new TimeDelta(stepInfo.stepInterval, stepInfo.stepIntervalUnit)).ToOADate();
          nextOffsetValue = InvertNegativeTimeValue(priorValue);
          priorBeforeValue = nextValue;
          if (nextOffsetValue == compareValue)
          {
            if (allowEqual)
              return priorValue;
          }
          else
          {
            nextValue = priorValue;
          }
          if (nextOffsetValue > compareValue)
          {
            // passed the time value, so check before or after
            break;
          }
        }
        // Running past maxInLayer means no generated step follows timeValue, so the after value is
        // NaN.
        if (nextOffsetValue > maxInLayer)
        {
          nextValue = double.NaN;
        }
        return before ? priorBeforeValue : nextValue;
      }
    }

    /// <summary>
    /// Binary search over values sorted in slider order. It returns the indices of timeValue's
    /// neighbours, with -1 for a missing side. An allowed exact match returns the same index twice;
    /// a disallowed match returns the indices on either side.
    /// </summary>
    private (int prior, int next) FindNearValueIndex(double timeValue, double[] sortedValues, bool allowEqual)
    {
      const int NOT_FOUND = -1;

      if (sortedValues.Length == 0)
        return (NOT_FOUND, NOT_FOUND);
      var compareValue = InvertNegativeTimeValue(timeValue);
      // Below the first value only a next index exists; above the last value only a prior index
      // exists.
      if (compareValue < InvertNegativeTimeValue(sortedValues[0]))
        return (NOT_FOUND, 0);
      if (compareValue > InvertNegativeTimeValue(sortedValues[sortedValues.Length - 1]))
        return (sortedValues.Length - 1, NOT_FOUND);
      if (allowEqual)
      {
        if (compareValue == InvertNegativeTimeValue(sortedValues[0]))
        {
          return (0, 0);
        }
        if (compareValue == InvertNegativeTimeValue(sortedValues[sortedValues.Length - 1]))
        {
          return (sortedValues.Length - 1, sortedValues.Length - 1);
        }
      }
      // With one value, every other case was answered above, so what remains is a disallowed
      // match, which has no neighbours.
      if (sortedValues.Length == 1) // exact match returned above
        return (NOT_FOUND, NOT_FOUND);
      // With two values, an allowed match is already handled, so (0, 1) here means timeValue lies
      // strictly between them. A disallowed match on the first value gives (-1, 1), and on the
      // last gives (0, -1).
      if (sortedValues.Length == 2) // exact match returned above
      {
        if (allowEqual || (compareValue > InvertNegativeTimeValue(sortedValues[0]) && compareValue < InvertNegativeTimeValue(sortedValues[sortedValues.Length - 1])))
          return (0, 1);
        // values were equal, not allowed
        return compareValue == InvertNegativeTimeValue(sortedValues[0]) ? (NOT_FOUND, 1) : (0, NOT_FOUND);
      }

      // binary search
      var min = 0;
      var max = sortedValues.Length - 1;
      // Example with [1,3,5,7,9] and 6: start 2 (value 5) moves min to 2, start 3 (value 7) moves
      // max to 3, then start 2 equals min and the loop exits with (2, 3). A disallowed match on 5
      // returns (1, 3).
      var start = sortedValues.Length / 2;
      // min and max bracket the value. The loop ends once the midpoint falls on min, which happens
      // when the bracket closes to adjacent indices.
      while (start > min && start < max)
      {
        var startValue = InvertNegativeTimeValue(sortedValues[start]);
        if (compareValue == startValue)  // check now before we reset the loop start value.
        {
          if (allowEqual)
          {
            min = max = start;
          }
          else
          {
            min = start - 1; // set to 1 prior
            max = start + 1 < sortedValues.Length ? start + 1 : NOT_FOUND; // as long as we stay in bounds
          }
          return (min, max);
        }
        else if (compareValue < startValue)
          max = start;
        else
          min = start;
        start = min + (max - min) / 2; // next split
      }
      // After the loop start equals min, so max becomes the index just after it.
      if (start == min)
      {
        max = start + 1 < sortedValues.Length ? start + 1 : NOT_FOUND;
      }
      if (start == max)
      {
        min = start - 1;
      }
      return (min, max);
    }
    #endregion

    /// <summary>
    /// Keeps refreshing time-aware layers while a map is shown. Each pass invalidates layers whose
    /// refresh rate has elapsed, then waits for drawing and queued tasks. It returns at once while
    /// _invalidatingLayers is set, so a second call does not start another loop.
    /// </summary>
    private async void PeriodicInvalidateLayers()
    {
      if (_invalidatingLayers || _layerRefreshRates.Count == 0)
      {
        return;
      }
      _invalidatingLayers = true;
      while (!Initializing && _layerRefreshRates.Count > 0 && _mapView?.Map != null)
      {
        // While drawing is paused nothing is invalidated, and the loop retries after a second.
        if (!_mapView.PauseDrawing)
        {
          bool allStandard = true;
          var ticks = Environment.TickCount;
          // Iterating the array from ToArray means entries added or removed during the awaits are
          // seen on the next pass.
          var layerRates = _layerRefreshRates.ToArray();
          for (int i = 0; i < layerRates.Length; i++)
          {
            var refreshRate = layerRates[i];
            // allStandard ends true only when every entry is live. Live entries are skipped
            // outside live mode.
            if (!refreshRate.live)
              allStandard = false;
            if (refreshRate.live && !LiveMode)
              continue;
            // Rates are compared with Environment.TickCount in milliseconds: lastRefresh 10000
            // with rate 5000 refreshes at tick 15000 or later. A lastRefresh that is not earlier
            // than now, as after TickCount wraps to a negative value, also refreshes.
            if (refreshRate.lastRefresh >= ticks || refreshRate.lastRefresh + refreshRate.rate <= ticks)
            {
              refreshRate.lastRefresh = ticks;
              ArcGIS.Desktop.Mapping.MappingModule.Current.ClearFeatureCache(refreshRate.layerID);
              _mapView.InvalidateLayer(refreshRate.layerID);
              _layerInvalidated = true;
              // Non-live layers also announce the refresh through LayerRefreshedEvent, and may
              // update their time extent.
              if (!refreshRate.live)
              {
                var forcedLayer = _mapView.Map.GetLayersAsFlattenedListEx(true, true).Where((layer) => layer != null && ((IInternalMapMember)layer).ID == refreshRate.layerID).FirstOrDefault();
                if (forcedLayer != null)
                {
                  LayerRefreshedEvent.Publish(new LayerEventArgs(forcedLayer));
                }
                // The extent is re-read on every refresh when the rate exceeds 60000 ms. Otherwise
                // it is re-read once more than ten rates have passed since the last update, so a
                // rate of 5000 updates it at most every 50 s.
                if (refreshRate.refreshExtent)
                {
                  // check for extent refresh
                  if (refreshRate.rate > 60000 || ticks - refreshRate.lastExtentRefresh > refreshRate.rate * 10)
                  {
                    refreshRate.lastExtentRefresh = ticks;
                    UpdateLayerExtent(refreshRate.layerURI, refreshRate.startFieldName, refreshRate.endFieldName, refreshRate.dimensionName);
                  }
                }
              }
            }
          }
          // With only live entries and live mode off, nothing is left to refresh, so the loop
          // ends.
          if (allStandard && !LiveMode)
          {
            // not refreshing automatically, so we are done here
            break;
          }
          // Outside test mode, the wait on m_drawingEvent runs on a pool thread so the awaiting
          // caller is not blocked.
          if (!FrameworkApplication.TestMode)
          {
            await Task.Run(() =>
            {
              // wait until current drawing operation is completed
              m_drawingEvent.WaitOne();
            });
          }
          // this uses a heuristic: wait for the busy task to complete at least 5 times per 100 times we wait. Otherwise 900/1000 ms
          // don't use CoreModule, as it hangs if the project isn't loaded
          int spinCount = 0;
          // Polls every 100 ms, at least 10 times, and continues while QueuedTask is busy. It also
          // continues up to 100 polls while more than a fifth of the polls found it busy. For
          // example, 3 busy polls out of the first 10 keep it going until poll 15.
          int busyCount = 0;
          while (QueuedTask.Busy || spinCount < 10 || (spinCount < 100 && (busyCount * 5) > spinCount)) // wait for all busy queued tasks to complete before continuing
          {
            spinCount++;
            await Task.Delay(100);
            if (QueuedTask.Busy)
              busyCount++;
          }
          Debug.WriteLineIf(busyCount > 0, "Waited " + busyCount + "/" + spinCount);
        }
        else
        {
          await Task.Delay(1000);
        }
      }
      // Clearing the flag lets a later call start the loop again.
      _invalidatingLayers = false;
    }
    #endregion
  }
}
