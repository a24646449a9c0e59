/*
 * Exposes the timing and display state behind an animation keyframe editor as bindable properties.
 * It covers keyframe time and duration (in seconds and in sub-frames), layout columns, keyframe
 * filter toggles, a thumbnail slider and track-time percentage, and combined camera settings. Time
 * and duration edits first build a list of new track times for the visible keyframes from the
 * first selected keyframe onward. They then move those keyframes past the end of the track, write
 * the final times, and finish with _vm.UpdateDuration and NotifyTrackEditor. Filter toggles push
 * their value into every keyframe and then run FiltersChanged, which refreshes the timeline keys
 * and the thumbnail columns. UpdateThumbnailTimeColumns turns the current time into two star
 * widths, and OnThumbnailTimeChanged turns the widths back into a time; the _thumbnailTimeUpdate
 * flag keeps the two from feeding each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  internal partial class AnimEditProperties : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase
  {
    /// <summary>
    /// Editable when several keyframes are selected. A single keyframe qualifies only if its
    /// KeyframeNumber exceeds 1 or HasValidFilteredOutValues returns true.
    /// </summary>
    public bool SelectedKeyframeTimeEditable => SelectionEditable &&
          (SelectedKeyframes.Count > 1 ||
          (SelectedKeyframes.Count == 1 && (SelectedKeyframes[0].KeyframeNumber > 1||
          SelectedKeyframes[0].HasValidFilteredOutValues())));
    /// <summary>
    /// Sub-frame view of SelectedKeyframeTime: reads NaN when there is no time, and writing NaN is
    /// ignored.
    /// </summary>
    public double SelectedKeyframeFrame
    {
      get
      {
        if (!SelectedKeyframeTime.HasValue)
          return double.NaN;

        return _vm.SubFrameFromTime(SelectedKeyframeTime.Value);
      }
      set
      {
        if (!double.IsNaN(value))
          SelectedKeyframeTime = _vm.TimeFromSubFrame(value);
      }
    }
    public TimeSpan? SelectedKeyframeTime
    {
      get
      {
        // In ribbon-selection mode the playhead time is reported instead of a keyframe's time.
        if (UseRibbonSelection)
          return _vm.CurrentTime;
        if (SelectedKeyframes.Count == 1)
          return new TimeSpan((long)Math.Round(SelectedKeyframes[0].Keyframe.TrackTime * _ticksPerSecond));
        return null;
      }
      set
      {
        // Writes are ignored unless exactly one visible keyframe is selected and a value is given.
        // A keyframe at time 0 can be moved only when HasValidFilteredOutValues is true.
        if (SelectedKeyframes.Count != 1 || SelectedKeyframes[0].FilteredOut ||
            (SelectedKeyframes[0].Keyframe.TrackTime == 0 &&
            !SelectedKeyframes[0].HasValidFilteredOutValues()) || !value.HasValue)
          return;
        // The sign is dropped and the time is rounded to milliseconds, so -1.23456 s becomes 1.235
        // s.
        var t = Math.Round(Math.Abs(value.Value.TotalSeconds), 3);
        // An unchanged time returns early, skipping the duration update and the editor
        // notification.
        if (t == SelectedKeyframes[0].Keyframe.TrackTime)
          return;
        var keyframe = _vm.SetFilteredTrackTime(SelectedKeyframes[0], t);
        // The playhead follows the keyframe to the TrackTime of the keyframe that
        // SetFilteredTrackTime returns.
        if (UseRibbonSelection)
        {
          _vm.SetCurrentTimeInternal(keyframe.Keyframe.TrackTime);
        }
        _vm.UpdateDuration();
        NotifyTrackEditor();
      }
    }
    /// <summary>
    /// Sub-frame view of SelectedKeyframeTotalDuration, with the same NaN handling as
    /// SelectedKeyframeFrame.
    /// </summary>
    public double SelectedKeyframeTotalDurationFrames
    {
      get
      {
        if (!SelectedKeyframeTotalDuration.HasValue)
          return double.NaN;

        return _vm.SubFrameFromTime(SelectedKeyframeTotalDuration.Value);
      }
      set
      {
        if (!double.IsNaN(value))
          SelectedKeyframeTotalDuration = _vm.TimeFromSubFrame(value);
      }
    }
    public TimeSpan? SelectedKeyframeTotalDuration
    {
      get
      {
        if (SelectedKeyframes.Count == 0)
          return null;
        // A single selected keyframe reports its own transition span even when it is filtered out.
        if (SelectedKeyframes.Count == 1)
          return _vm.TransitionTimeSpan(SelectedKeyframes[0]);
        // d stays null until a visible selected keyframe yields a span, so "no spans" reads as
        // null rather than zero.
        TimeSpan? d = null;
        foreach (var keyframe in SelectedKeyframes)
        {
          if (keyframe.FilteredOut)
            continue;
          var span = _vm.TransitionTimeSpan(keyframe);
          if (!span.HasValue)
            continue;
          if (!d.HasValue)
            d = TimeSpan.Zero;
          d = d.Value.Add(span.Value);
        }
        return d;
      }
      set
      {
        // Scales every selected gap by one factor so that their sum matches the requested total.
        var prevDuration = SelectedKeyframeTotalDuration;
        // Zero or missing totals return early, which also keeps the ratio below from dividing by
        // zero.
        if (SelectedKeyframes.Count == 0 || !value.HasValue || !prevDuration.HasValue ||
            value.Value == TimeSpan.Zero || prevDuration.Value == TimeSpan.Zero)
          return;
        // For example, a previous total of 4 s and a new value of 6 s give mult = 1.5.
        var mult = Math.Abs(value.Value.TotalSeconds / prevDuration.Value.TotalSeconds);
        if (mult == 1)
          return;
        var tNew = new List<double>();
        // Only keyframes from the first entry of SelectedKeyframes onward are retimed. Here frame
        // is that entry's index in Keyframes.
        var frame = Keyframes.IndexOf(SelectedKeyframes[0]);
        var t1 = 0d;
        var tOld = 0d;
        var tMin = 0d;
        // tMin ends as the time of the last visible keyframe before frame (0 if there is none) and
        // serves as the baseline for the first gap.
        for (var n = 0; n < frame; n++)
        {
          if (Keyframes[n].FilteredOut)
            continue;
          tMin = Keyframes[n].Keyframe.TrackTime;
        }
        // tNew receives exactly one entry per visible keyframe from frame onward, in Keyframes
        // order.
        for (var n = frame; n < Keyframes.Count; n++)
        {
          if (Keyframes[n].FilteredOut)
            continue;
          // The keyframe at index 0 is pinned at time 0.
          if (n < 1)
          {
            tMin = Keyframes[n].Keyframe.TrackTime;
            tNew.Add(0);
            continue;
          }
          // dt is the gap to the previous visible keyframe, measured on the old times.
          var dt = Keyframes[n].Keyframe.TrackTime - tMin;
          tMin = Keyframes[n].Keyframe.TrackTime;
          if (SelectedKeyframes.Contains(Keyframes[n]))
          {
            // Each gap is scaled and rounded to milliseconds, with a floor of 1 ms so that
            // keyframes never coincide. With dt = 2 and mult = 1.5 the gap becomes 3, and t1 grows
            // by 1, shifting this keyframe and all later ones.
            var tdNew = Math.Round(dt * mult, 3);
            if (tdNew <= 0.001)
              tdNew = 0.001;
            t1 += tdNew - dt;
            tNew.Add(Math.Round(Keyframes[n].Keyframe.TrackTime + t1, 3));
            // tOld sums the selected gaps as they come out after rounding; for a later entry this
            // is the difference between its new time and the previous new time.
            tOld += tNew.Count == 1 ? tdNew : tNew[tNew.Count - 1] - tNew[tNew.Count - 2];
          }
          else
            tNew.Add(Math.Round(Keyframes[n].Keyframe.TrackTime + t1, 3));
        }
        var newDuration = Math.Round(Math.Abs(value.Value.TotalSeconds), 3);
        // Rounding each gap can leave the sum a few milliseconds off the target, so the loop below
        // nudges gaps 1 ms at a time.
        if (tOld != newDuration)
        {
          // A negative dt means the sum is short and gaps are lengthened; a positive dt means the
          // sum is long and gaps are shortened.
          var dt = Math.Round(tOld - newDuration, 3);
          var decrementing = dt < 0;
          var first = true;
          // Lengthening repeats until dt reaches zero. Shortening goes round again only if some
          // gap was left above 0.0019 s, so it stops once every gap is at its floor.
          while (Math.Round(dt, 3) != 0 && (decrementing || first))
          {
            first = false;
            foreach (var keyframe in SelectedKeyframes)
            {
              var index = Keyframes.IndexOf(keyframe);
              // The keyframe at index 0 and filtered-out keyframes have no adjustable gap.
              if (index <= 0 || Keyframes[index].FilteredOut)
                continue;
              // tNew holds visible keyframes only, so the raw index is mapped to its visible position.
              var pos = Keyframes.Skip(frame).Take(index - frame).Count(x => !x.FilteredOut);
              // t is the keyframe's current new gap. For the first tNew entry it is measured from
              // the time of the keyframe just before it in _vm.Keyframes.
              var t = tNew[pos] - (pos == 0 ? _vm.Keyframes[index - 1].Keyframe.TrackTime : tNew[pos - 1]);
              // Only gaps longer than 1 s, or at least the target divided by (selection count +
              // 1), are nudged. For example, a 6 s target with two keyframes selected gives a 2 s
              // threshold.
              if (t > 1 || t >= newDuration / (SelectedKeyframes.Count + 1))
              {
                var tdelta = decrementing ? 0.001 : -0.001;
                dt += tdelta;
                t += tdelta;
                // Shifting this entry and every later one changes only this gap and leaves the
                // gaps after it as they are.
                for (var k = pos; k < tNew.Count; k++)
                  tNew[k] += tdelta;
                if (Math.Round(dt, 3) == 0)
                  break;
              }
              // A gap still above 0.0019 s can shrink again, so another pass is allowed.
              if (t > 0.0019)
                first = true;
            }
          }
        }
        // Every retimed keyframe is first parked at t2 + i, a distinct time later than every old
        // and new time. The final writes then never place a keyframe on a time still held by
        // another.
        var t2 = Math.Max((double)tNew[tNew.Count - 1], Keyframes[Keyframes.Count - 1].Keyframe.TrackTime) + 1d;
        for (var i = Keyframes.Count - 1; i >= frame; --i)
        {
          if (!Keyframes[i].FilteredOut)
            _vm.SetFilteredTrackTime(Keyframes[i], t2 + i);
        }
        var k1 = 0;
        // The snapshot is walked in the same order used to build tNew, and k1 pairs each visible
        // keyframe with its tNew entry.
        var f = Keyframes.ToArray();
        for (var i = frame; i < f.Count(); ++i)
        {
          if (!f[i].FilteredOut)
          {
            _vm.SetFilteredTrackTime(f[i], Math.Round(tNew[k1], 3));
            ++k1;
          }
        }
        _vm.UpdateDuration();
        NotifyTrackEditor();
      }
    }
    /// <summary>
    /// Unlike time editing, a single keyframe qualifies only by having a KeyframeNumber greater
    /// than 1.
    /// </summary>
    public bool SelectedKeyframeDurationEditable => SelectionEditable && 
          (SelectedKeyframes.Count > 1 || (SelectedKeyframes.Count == 1 && SelectedKeyframes[0].KeyframeNumber > 1));
    /// <summary>
    /// Sub-frame view of SelectedKeyframeDuration, with the same NaN handling as the other frame
    /// properties.
    /// </summary>
    public double SelectedKeyframeDurationFrames
    {
      get
      {
        if (!SelectedKeyframeDuration.HasValue)
          return double.NaN;

        return _vm.SubFrameFromTime(SelectedKeyframeDuration.Value);
      }
      set
      {
        if (!double.IsNaN(value))
          SelectedKeyframeDuration = _vm.TimeFromSubFrame(value);
      }
    }
    /// <summary>
    /// Reports the gap that all selected keyframes share, or null when they differ.
    /// </summary>
    public TimeSpan? SelectedKeyframeDuration
    {
      get
      {
        if (SelectedKeyframes.Count == 0)
          return null;
        var count = SelectedKeyframes.Count;
        if (count == 1)
          return _vm.TransitionTimeSpan(SelectedKeyframes[0]);
        // Zero spans are skipped, and spans are compared after rounding to milliseconds, so 2.0004
        // s and 1.9996 s count as equal. The first non-zero span is returned; if there is none,
        // the result is null.
        TimeSpan? sharedSpan = null;
        var totalSeconds = 0.0;
        for (var index = 0; index < count; ++index)
        {
          var span = _vm.TransitionTimeSpan(SelectedKeyframes[index]);
          if (span.HasValue)
          {
            if (count > 0 && span.Value == TimeSpan.Zero)
              continue;
            if (!sharedSpan.HasValue)
            {
              sharedSpan = span;
              totalSeconds = Math.Round(Math.Abs(span.Value.TotalSeconds), 3);
            }
            else if (totalSeconds != Math.Round(Math.Abs(span.Value.TotalSeconds), 3))
              return null;
          }
        }
        return sharedSpan;
      }
      set
      {
        // Sets the gap between each selected keyframe and the visible keyframe before it to the
        // same value.
        if (SelectedKeyframes.Count == 0 || !value.HasValue)
          return;
        var newTimes = new List<double>();
        var index = Keyframes.IndexOf(SelectedKeyframes[0]);
        var shift = 0.0;
        var previousTime = 0.0;
        bool hasVisibleBefore = false;
        // previousTime starts as the last visible keyframe's time before the first selected one,
        // or 0 when there is none.
        for (int i = 0; i < index; i++)
        {
          if (!Keyframes[i].FilteredOut)
          {
            previousTime = Keyframes[i].Keyframe.TrackTime;
            hasVisibleBefore = true;
          }
        }
        var duration = Math.Round(Math.Abs(value.Value.TotalSeconds), 3);
        // The gap is floored at 1 ms. A zero gap is allowed only for a single selected keyframe
        // with no visible keyframe before it.
        if (duration < 0.001 && (SelectedKeyframes.Count > 1 || hasVisibleBefore))
          duration = 0.001;
        bool anyShifted = false;

        for (int i = index; i < Keyframes.Count; i++)
        {
          if (!Keyframes[i].FilteredOut)
          {
            // The keyframe at index 0 always stays at 0.
            if (i < 1)
            {
              newTimes.Add(0.0);
            }
            else if (SelectedKeyframes.Contains(Keyframes[i]))
            {
              // The shift is the desired gap minus the current gap to the previous visible
              // keyframe, and it accumulates. For example, with the previous keyframe at 2 s, this
              // one at 5 s and a value of 1 s, shift becomes -2. The keyframe moves to 3 s and
              // later ones move back 2 s.
              shift += duration - (Keyframes[i].Keyframe.TrackTime - previousTime);
              newTimes.Add(Math.Round(Keyframes[i].Keyframe.TrackTime + shift, 3));
            }
            else
              newTimes.Add(Math.Round(Keyframes[i].Keyframe.TrackTime + shift, 3));
            // previousTime tracks old times, so each gap is measured on the original layout while
            // shift carries the moves forward.
            previousTime = Keyframes[i].Keyframe.TrackTime;
            if (shift != 0)
              anyShifted = true;
          }
        }
        // When nothing moves, no keyframe is written and no notification is sent.
        if (!anyShifted)
          return;
        // Keyframes are parked past the end before the final times are written, as in
        // SelectedKeyframeTotalDuration.
        var t = Math.Max(newTimes[newTimes.Count - 1], Keyframes[Keyframes.Count - 1].Keyframe.TrackTime) + 1.0;
        for (int i = Keyframes.Count - 1; i >= index; i--)
        {
          if (!Keyframes[i].FilteredOut)
            _vm.SetFilteredTrackTime(Keyframes[i], t + i);
        }
        int newTimeIndex = 0;
        var keyframeArray = Keyframes.ToArray();
        for (int i = index; i < keyframeArray.Count(); i++)
        {
          if (!keyframeArray[i].FilteredOut)
          {
            _vm.SetFilteredTrackTime(keyframeArray[i], newTimes[newTimeIndex]);
            newTimeIndex++;
          }
        }
        if (UseRibbonSelection)
        {
          // In ribbon mode the playhead moves to the first selected keyframe's new time.
          _vm.SetCurrentTimeInternal(keyframeArray[index].Keyframe.TrackTime);
        }
        _vm.UpdateDuration();
        NotifyTrackEditor();
      }
    }
    /// <summary>
    /// Plain bindable column width; SetProperty raises the change notification only when the value
    /// changes.
    /// </summary>
    public System.Windows.GridLength PropertiesOnColumn
    {
      get => _propertiesOnColumn;
      set
      {
        SetProperty(ref _propertiesOnColumn, value, () => PropertiesOnColumn);
      }
    }
    public System.Windows.GridLength PropertiesOffColumn
    {
      get => _propertiesOffColumn;
      set
      {
        SetProperty(ref _propertiesOffColumn, value, () => PropertiesOffColumn);
      }
    }
    public bool NarrowTimeline
    {
      get => _narrowTimeline;
      set => SetProperty(ref _narrowTimeline, value, () => NarrowTimeline);
    }
    /// <summary>
    /// SetupOfflineViewer runs only when the visibility actually changes.
    /// </summary>
    public bool TimelineVisible
    {
      get => _timelineVisible;
      set
      {
        if (SetProperty(ref _timelineVisible, value, () => TimelineVisible))
          _vm.SetupOfflineViewer();
      }
    }
    public bool KeyPropsVisible
    {
      get => _keyPropsVisible;
      set => SetProperty(ref _keyPropsVisible, value, () => KeyPropsVisible);
    }
    /// <summary>
    /// DisplayTime's getter depends on this flag, so each keyframe gets the new effective value and
    /// DisplayTime is re-announced before FiltersChanged runs.
    /// </summary>
    public bool ShowTimeFilter
    {
      get => _showTimeFilter;
      internal set
      {
        if (SetProperty(ref _showTimeFilter, value, () => ShowTimeFilter))
        {
          foreach (var keyframe in Keyframes)
          {
            keyframe.DisplayTime = DisplayTime;
            keyframe.ShowTimeFilter = value;
          }
          NotifyPropertyChanged(() => DisplayTime);
          FiltersChanged();
        }
      }
    }
    /// <summary>
    /// Same pattern as ShowTimeFilter, applied to the range filter and DisplayRange.
    /// </summary>
    public bool ShowRangeFilter
    {
      get => _showRangeFilter;
      internal set
      {
        if (SetProperty(ref _showRangeFilter, value, () => ShowRangeFilter))
        {
          foreach (var keyframe in Keyframes)
          {
            keyframe.DisplayRange = DisplayRange;
            keyframe.ShowRangeFilter = value;
          }
          NotifyPropertyChanged(() => DisplayRange);
          FiltersChanged();
        }
      }
    }
    /// <summary>
    /// The result of SetProperty is ignored, so even an unchanged value is pushed to every keyframe
    /// and runs FiltersChanged.
    /// </summary>
    public bool DisplayCamera
    {
      get => _displayCamera;
      set
      {
        SetProperty(ref _displayCamera, value, () => DisplayCamera);
        foreach (var keyframe in Keyframes)
          keyframe.DisplayCamera = value;
        FiltersChanged();
      }
    }
    /// <summary>
    /// The stored flag survives while the time filter is hidden; the effective value is the stored
    /// flag and ShowTimeFilter combined.
    /// </summary>
    public bool DisplayTime
    {
      get => ShowTimeFilter && _displayTime;
      set
      {
        SetProperty(ref _displayTime, value, () => DisplayTime);
        foreach (var keyframe in Keyframes)
          keyframe.DisplayTime = ShowTimeFilter && value;
        FiltersChanged();
      }
    }
    public bool DisplayRange
    {
      get => ShowRangeFilter && _displayRange;
      set
      {
        SetProperty(ref _displayRange, value, () => DisplayRange);
        foreach (var keyframe in Keyframes)
          keyframe.DisplayRange = ShowRangeFilter && value;
        FiltersChanged();
      }
    }
    public bool DisplayLayers
    {
      get => _displayLayers;
      set
      {
        SetProperty(ref _displayLayers, value, () => DisplayLayers);
        foreach (var keyframe in Keyframes)
          keyframe.DisplayLayers = value;
        FiltersChanged();
      }
    }
    /// <summary>
    /// Raw stored flag, without the HasAnalyses condition that DisplayAnalyses applies.
    /// </summary>
    internal bool DisplayAnalysesInternal => _displayAnalyses;
    public bool DisplayAnalyses
    {
      get => HasAnalyses && _displayAnalyses;
      set
      {
        SetProperty(ref _displayAnalyses, value, () => DisplayAnalyses);
        foreach (var keyframe in Keyframes)
          keyframe.DisplayAnalyses = HasAnalyses && value;
        FiltersChanged();
      }
    }
    public bool DisplayWeather
    {
      get => _displayWeather;
      set
      {
        SetProperty(ref _displayWeather, value, () => DisplayWeather);
        foreach (var keyframe in Keyframes)
          keyframe.DisplayWeather = value;
        FiltersChanged();
      }
    }
    /// <summary>
    /// Only changes how the filters are laid out, so nothing is pushed to the keyframes.
    /// </summary>
    public bool DisplayCompressed
    {
      get => _displayCompressed;
      set
      {
        SetProperty(ref _displayCompressed, value, () => DisplayCompressed);
        FiltersChanged();
      }
    }
    public bool SnapOverlayKeys
    {
      get => _snapOverlayKeys;
      set => SetProperty(ref _snapOverlayKeys, value, () => SnapOverlayKeys);
    }
    /// <summary>
    /// In compressed mode, each keyframe learns whether the keyframe before it is filtered out (the
    /// first learns false), and filtered-out keyframes leave the selection. An emptied selection
    /// falls back to ribbon selection. The track editor, timeline keys and thumbnail columns are
    /// refreshed in every mode.
    /// </summary>
    private void FiltersChanged()
    {
      if (DisplayCompressed)
      {
        bool prevFilter = false;
        foreach (var keyframe in Keyframes)
        {
          keyframe.PreviousKeyFilteredOut = prevFilter;
          prevFilter = keyframe.FilteredOut;
        }
        // A copy is walked because entries are removed from _selectedKeyframes inside the loop.
        foreach (var keyframe in SelectedKeyframes.ToArray())
        {
          if (keyframe.FilteredOut)
            _selectedKeyframes.Remove(keyframe);
        }
        if (_selectedKeyframes.Count == 0)
          UseRibbonSelection = true;
      }
      NotifyTrackEditor();
      UpdateTimelineKeys();
      UpdateThumbnailTimeColumns(false);
    }
    /// <summary>
    /// Converts the current time into the star widths on either side of the thumbnail slider. It
    /// returns early while OnThumbnailTimeChanged is setting the time from the slider.
    /// </summary>
    internal void UpdateThumbnailTimeColumns(bool keyframeUpdate = false)
    {
      if (_thumbnailTimeUpdate)
        return;
      int timeframe = 0;
      double weight = 0;
      double weight2 = 1;
      // weight starts as the index of the keyframe found for the current time. When
      // FindKeyframeAtCurrentTime(false) returns null, the elapsed share of the next gap is added.
      // For example, keyframes at 4 s and 8 s with the playhead at 5 s give weight = index + 0.25.
      var hkf = _vm.FindKeyframeAtCurrentTime(true);
      if (hkf != null)
      {
        timeframe = Keyframes.IndexOf(hkf);
        if (timeframe < 0)
          timeframe = 0;
        weight = timeframe;
        if (timeframe < Keyframes.Count - 1)
        {
          var lkf = _vm.FindKeyframeAtCurrentTime(false);
          if (lkf == null)
          {
            double bt = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3) - Keyframes[timeframe].Keyframe.TrackTime;
            double ct = Keyframes[timeframe + 1].Keyframe.TrackTime - Keyframes[timeframe].Keyframe.TrackTime;
            weight = timeframe + (bt / ct);
          }
        }
      }
      // With 5 keyframes and weight 2.25, the widths become 3.25 on the left and 1.75 on the
      // right.
      if (weight > 0|| keyframeUpdate)
        weight += 1;
      weight2 = Keyframes.Count - weight;

      // Compressed widths use units: 92 for a visible keyframe, 15 for a filtered-out keyframe
      // after a visible one, and 0 for a filtered-out keyframe after another filtered-out one.
      if (DisplayCompressed && Keyframes.Count > 0)
      {
        double w1 = 0;
        double w2 = 0;
        var startTimeIndex = timeframe;
        var endTimeIndex = timeframe;
        if (timeframe < Keyframes.Count - 1)
        {
          startTimeIndex++;
          endTimeIndex++;
        }
        // Interpolation across a run of filtered-out keyframes applies when the next keyframe is
        // filtered out and either the one before it is filtered out too (and this is not the last
        // keyframe) or weight has a fractional part.
        var interpolateSkipping = Keyframes[startTimeIndex].FilteredOut && (Keyframes[startTimeIndex].PreviousKeyFilteredOut
            && timeframe < Keyframes.Count - 1 || (weight - (int)weight) > 0);
        if (interpolateSkipping)
        {
          // Widen the range to cover the whole run of consecutive filtered-out keyframes.
          while (startTimeIndex > 0)
          {
            if (!Keyframes[startTimeIndex - 1].FilteredOut)
              break;
            startTimeIndex--;
          };
          while (endTimeIndex < Keyframes.Count - 1)
          {
            if (!Keyframes[endTimeIndex + 1].FilteredOut)
              break;
            endTimeIndex++;
          };
          // The run's 15 units are split by elapsed time. With a start of 10 s, an end of 14 s and
          // the playhead at 11 s, w1 gains 3.75 and w2 gains 11.25.
          var startTime = startTimeIndex > 0 ? Keyframes[startTimeIndex - 1].Keyframe.TrackTime : 0;
          var endTime = Keyframes[endTimeIndex].Keyframe.TrackTime;
          var t1 = (Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3) - startTime);
          var t2 = endTime - startTime;
          w1 += 15 * (t1 / t2);
          w2 += 15 * (1 - t1 / t2);
        }
        var lastWeightIndex = Math.Ceiling(weight);
        // Keyframes below the whole part of weight go left and those from its ceiling onward go
        // right; a visible keyframe in between splits its 92 units by the fraction. Keyframes
        // inside an interpolated run add 0 so their 15 units are not counted twice.
        for (var n = 0; n < Keyframes.Count; ++n)
        {
          if ((int)weight > n)
          {
            w1 += (Keyframes[n].FilteredOut ? (Keyframes[n].PreviousKeyFilteredOut ||
              (interpolateSkipping && n >= startTimeIndex && n <= endTimeIndex) ?
              0 : 15) : 92);
            continue;
          }
          if (lastWeightIndex <= n)
          {
            w2 += (Keyframes[n].FilteredOut ? (Keyframes[n].PreviousKeyFilteredOut ||
              (interpolateSkipping && n >= startTimeIndex && n <= endTimeIndex) ?
              0 : 15) : 92);
          }
          else
          {
            if (!Keyframes[n].FilteredOut)
            {
              var m = weight - (int)weight;
              w1 += 92 * m;
              w2 += 92 * (1 - m);
            }
          }
        }
        weight = w1;
        weight2 = w2;
      }
      // Writing the backing fields rather than the properties keeps OnThumbnailTimeChanged from
      // firing; the bindings are notified explicitly instead.
      _thumbnailSliderLeftColumn = new System.Windows.GridLength(weight, System.Windows.GridUnitType.Star);
      _thumbnailSliderRightColumn = new System.Windows.GridLength(weight2, System.Windows.GridUnitType.Star);
      NotifyPropertyChanged(() => ThumbnailSliderLeftColumn);
      NotifyPropertyChanged(() => ThumbnailSliderRightColumn);
    }
    /// <summary>
    /// Inverse of UpdateThumbnailTimeColumns: converts the left slider width back into the playhead
    /// time. The flag makes UpdateThumbnailTimeColumns return early while CurrentTime is being set.
    /// </summary>
    private void OnThumbnailTimeChanged()
    {
      if (ThumbnailSliderLeftColumn.Value + ThumbnailSliderRightColumn.Value <= 0 || Keyframes.Count == 0)
        return;
      _thumbnailTimeUpdate = true;
      if (DisplayCompressed)
      {
        // The remaining weight is spent keyframe by keyframe. It stays positive, so zero-width
        // slots are always passed over and the divisions below never divide by zero.
        var weight = ThumbnailSliderLeftColumn.Value + 1;
        AnimationKeyframe previousKeyframe = null;
        foreach (var keyframe in Keyframes)
        {
          var weightByFrame = (keyframe.FilteredOut ? (keyframe.PreviousKeyFilteredOut ? 0 : 15) : 92);
          if (weight > weightByFrame)
          {
            weight -= weightByFrame;
            previousKeyframe = keyframe;
            continue;
          }
          // A left width of 0 puts the playhead at the start.
          if (ThumbnailSliderLeftColumn.Value == 0)
          {
            _vm.CurrentTime = TimeSpan.Zero;
            break;
          }
          if (keyframe.FilteredOut)
          {
            var i = Keyframes.IndexOf(keyframe);
            // Landing exactly at the end of a filtered-out slot moves the playhead to the last
            // keyframe of that filtered-out run.
            if (weight == weightByFrame)
            {
              while (i < Keyframes.Count - 1 && Keyframes[i].FilteredOut)
              {
                if (!Keyframes[i + 1].FilteredOut)
                  break;
                i++;
              };
              _vm.CurrentTime = new TimeSpan((long)Math.Round(Keyframes[i].Keyframe.TrackTime * _ticksPerSecond));
            }
            else
            {
              // Otherwise the time is interpolated across the whole run, from the visible keyframe
              // before it (or 0) to the run's last keyframe.
              var startTimeIndex = i;
              var endTimeIndex = i;
              while (startTimeIndex > 0)
              {
                if (!Keyframes[startTimeIndex - 1].FilteredOut)
                  break;
                startTimeIndex--;
              }
              while (endTimeIndex < Keyframes.Count - 1)
              {
                if (!Keyframes[endTimeIndex + 1].FilteredOut)
                  break;
                endTimeIndex++;
              }
              var startT = startTimeIndex > 0 ? Keyframes[startTimeIndex - 1].Keyframe.TrackTime : 0;
              var endT = Keyframes[endTimeIndex].Keyframe.TrackTime;
              var interp = weight / weightByFrame;
              _vm.CurrentTime = new TimeSpan((long)Math.Round((startT + (endT - startT) * interp) * _ticksPerSecond));
            }
          }
          else
          {
            // For a visible keyframe, an exact fit gives its own time. Otherwise the time is
            // interpolated from the previous keyframe, so halfway between keyframes at 2 s and 6 s
            // gives 4 s.
            if (weight == weightByFrame)
              _vm.CurrentTime = new TimeSpan((long)Math.Round(keyframe.Keyframe.TrackTime * _ticksPerSecond));
            else
            {
              if (previousKeyframe == null || keyframe.Keyframe.TrackTime == 0)
                _vm.CurrentTime = TimeSpan.Zero;
              else
              {
                var interp = weight / weightByFrame;
                _vm.CurrentTime = new TimeSpan((long)Math.Round((previousKeyframe.Keyframe.TrackTime +
                    (keyframe.Keyframe.TrackTime - previousKeyframe.Keyframe.TrackTime) * interp) * _ticksPerSecond));
              }
            }
          }
          break;
        }
      }
      else
      {
        // Uncompressed, each keyframe counts as 92 units offset by one slot. For example, a left
        // width of 230 gives 1.5, which is halfway between keyframes 1 and 2. Positions at or
        // beyond the last pair go to Duration.
        var weightStar = 92d;
        var weightPos = ThumbnailSliderLeftColumn.Value / weightStar - 1;
        if (weightPos < 0)
          weightPos = 0;
        var i = (int)weightPos;
        if (i >= Keyframes.Count - 1)
          _vm.CurrentTime = _vm.Duration;
        else
        {
          weightPos -= i;
          var t = Keyframes[i + 1].Keyframe.TrackTime - Keyframes[i].Keyframe.TrackTime;
          var tt = Keyframes[i].Keyframe.TrackTime + weightPos * t;
          _vm.CurrentTime = new TimeSpan((long)Math.Round(tt * _ticksPerSecond));
        }
      }
      _thumbnailTimeUpdate = false;
    }
    /// <summary>
    /// A changed width from the UI is converted back into a playhead time.
    /// </summary>
    public System.Windows.GridLength ThumbnailSliderLeftColumn
    {
      get => _thumbnailSliderLeftColumn;
      set
      {
        if (SetProperty(ref _thumbnailSliderLeftColumn, value, () => ThumbnailSliderLeftColumn))
          OnThumbnailTimeChanged();
      }
    }
    public System.Windows.GridLength ThumbnailSliderRightColumn
    {
      get => _thumbnailSliderRightColumn;
      set
      {
        if (SetProperty(ref _thumbnailSliderRightColumn, value, () => ThumbnailSliderRightColumn))
          OnThumbnailTimeChanged();
      }
    }
    /// <summary>
    /// Both times are rounded to milliseconds, so 3 s of a 12 s track reads 25. A zero duration
    /// reads 0 and ignores writes.
    /// </summary>
    public double TrackTimePercent
    {
      get
      {
        var t = Math.Round(Math.Abs(_vm.CurrentTime.TotalSeconds), 3);
        var d = Math.Round(Math.Abs(_vm.Duration.TotalSeconds), 3);
        if (d == 0)
          return 0;
        return t / d * 100;
      }
      set
      {
        var d = Math.Round(Math.Abs(_vm.Duration.TotalSeconds), 3);
        if (d == 0)
          return;
        _vm.CurrentTime = new TimeSpan((long)Math.Round(value / 100 * d * _ticksPerSecond));
      }
    }
    public System.Collections.ObjectModel.ObservableCollection<TimelineKeyframe> KeysOnTimeline
    {
      get => _keysOnTimeline;
      set => SetProperty(ref _keysOnTimeline, value, () => KeysOnTimeline);
    }
    public System.Collections.ObjectModel.ObservableCollection<TimelineTick> TicksOnTimeline
    {
      get => _ticksOnTimeline;
      set => SetProperty(ref _ticksOnTimeline, value, () => TicksOnTimeline);
    }
    /// <summary>
    /// Built once on first read: six camera properties for a 2D view and ten otherwise. The list is
    /// not rebuilt if the view changes later.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<EditorProperty> SelectedKeyframeCameraProperties
    {
      get
      {
        if (_selectedKeyframeCameraProperties == null)
        {
          if (_vm.CurrentMapView?.Is2D ?? false)
            _selectedKeyframeCameraProperties = [CameraXProperty, CameraYProperty, CameraZProperty,
                CameraHeadingProperty, CameraPitchProperty, CameraRollProperty];
          else
            _selectedKeyframeCameraProperties = [CameraXProperty, CameraYProperty, CameraZProperty,
                CameraHeadingProperty, CameraPitchProperty, CameraRollProperty, CameraFOVProperty,
                CameraLookAtXProperty, CameraLookAtYProperty, CameraLookAtZProperty];
        }
        return _selectedKeyframeCameraProperties;
      }
      set => SetProperty(ref _selectedKeyframeCameraProperties, value, () => SelectedKeyframeCameraProperties);
    }
    /// <summary>
    /// Tri-state: null when any part is unknown or the parts disagree. When not 3D, the FOV part
    /// copies the position part.
    /// </summary>
    public bool? SelectedKeyframeCameraOn
    {
      get
      {
        bool? posOn = SelectedKeyframeCameraPositionOn;
        bool? rotOn = SelectedKeyframeCameraRotationOn;
        bool? fovOn = _vm.Is3D ? SelectedKeyframeCameraFOVOn : posOn;
        if (!posOn.HasValue || !rotOn.HasValue || !fovOn.HasValue)
          return null;
        var mix = false;
        if (posOn.Value == true) mix = true;
        if (rotOn.Value == true) mix = true;
        if (fovOn.Value == true) mix = true;
        if (mix)
        {
          if (posOn.Value == false || rotOn.Value == false || fovOn.Value == false)
            return null;
        }
        return posOn.Value;
      }
      set
      {
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraX);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraY);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraZ);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraHeading);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraPitch);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraRoll);
        SetSelectedKeyParamOn(value, KeyframeParamType.CameraFOV);
        // Look-at parameters are switched only when the value is false or null; switching the
        // camera on leaves them untouched.
        if (!value.HasValue || !value.Value)
        {
          SetSelectedKeyParamOn(value, KeyframeParamType.CameraLookAtX);
          SetSelectedKeyParamOn(value, KeyframeParamType.CameraLookAtY);
          SetSelectedKeyParamOn(value, KeyframeParamType.CameraLookAtZ);
        }
        NotifyTrackEditorCameraProps();
      }
    }
    /// <summary>
    /// The parts count as agreeing when each is Fixed or equals the bitwise OR of all three;
    /// otherwise the value -1 cast to AnimationTransition is returned.
    /// </summary>
    public CIM.AnimationTransition SelectedKeyframeCameraTransition
    {
      get
      {
        var tx = SelectedKeyframeCameraPositionTransition;
        var tr = SelectedKeyframeCameraRotationTransition;
        var tf = SelectedKeyframeCameraFOVTransition;
        var tm = tx | tr | tf;
        if (tx == CIM.AnimationTransition.Fixed || tx == tm)
          if (tr == CIM.AnimationTransition.Fixed || tr == tm)
            if (tf == CIM.AnimationTransition.Fixed || tf == tm)
              return tm;
        return (CIM.AnimationTransition)(-1);
      }
      set
      {
        SelectedKeyframeCameraPositionTransition = value;
        SelectedKeyframeCameraRotationTransition = value;
        SelectedKeyframeCameraFOVTransition = value;
      }
    }
    public double SelectedKeyframeCameraTransitionScale
    {
      get
      {
        // A NaN parameter value, which reaches this getter from GetSelectedKeyParamValue, is shown
        // as 0.
        var v = GetSelectedKeyParamValue(KeyframeParamType.CameraTransitionScale);
        if (double.IsNaN(v))
          return 0;
        return v;
      }
      set
      {
        SetSelectedKeyParamValue(value, KeyframeParamType.CameraTransitionScale);
      }
    }
    /// <summary>
    /// Enabled when any selected keyframe has a Sinusoidal or Acceleration elevation transition, or
    /// an Acceleration transition on any listed camera channel. It is disabled in ribbon mode when
    /// there is no current keyframe.
    /// </summary>
    public bool SelectedKeyframeCameraTransitionScaleEnabled
    {
      get
      {
        if (UseRibbonSelection && _vm.CurrentKeyframe == null)
          return false;
        foreach (var keyframe in SelectedKeyframes)
        {
          var et = GetTransition(KeyframeParamType.CameraElevation, keyframe);
          if (et == CIM.AnimationTransition.Sinusoidal || et == CIM.AnimationTransition.Acceleration ||
            keyframe.Keyframe.Camera.XTransition == CIM.AnimationTransition.Acceleration ||
            keyframe.Keyframe.Camera.YTransition == CIM.AnimationTransition.Acceleration ||
            keyframe.Keyframe.Camera.HeadingTransition == CIM.AnimationTransition.Acceleration ||
            keyframe.Keyframe.Camera.PitchTransition == CIM.AnimationTransition.Acceleration ||
            keyframe.Keyframe.Camera.RollTransition == CIM.AnimationTransition.Acceleration ||
            keyframe.Keyframe.Camera.FieldOfViewTransition == CIM.AnimationTransition.Acceleration)
            return true;
        }
        return false;
      }
    }
  }
}
