/*
 * Holds an editable copy of a link chart's chronological layout options, loads it from the chart's
 * active layout and writes it back. The constructor first decides which controls are enabled for
 * single- or multi-timeline mode, then loads the stored values while IsInitializing is raised.
 * Each option setter raises a change notification, and most also call TryAutoApply so an edit can
 * reach the chart at once. ApplySettings copies the options into the active layout's chronological
 * settings and reapplies the layout. ResetSettings reloads either the library defaults or the
 * chart's stored values.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    using System;
    using ArcGIS.Core.CIM;

    /// <summary>
    /// Derives from LayoutSettings, which supplies CurrentLinkChart, AutoApplySettings,
    /// KeepCurrentExtent, TryAutoApply and the layout reapply call used below.
    /// </summary>
    public class ChronologicalLayoutSettings : LayoutSettings
    {
        /// <summary>
        /// Fixed at construction; it decides which Is...Enabled flags are on, both in the
        /// constructor and in the SeparateTimeOverlaps setter.
        /// </summary>
        private bool _isMultiTimelineLayout;

        /// <summary>
        /// Visibility flags for the groups of controls; none of their setters calls TryAutoApply,
        /// so toggling them never touches the chart.
        /// </summary>
        private bool _showGeneralSection = true;
        private bool _showTimeBannerSection = true;
        private bool _showDurativeEntityEventsSection = true;
        private bool _showDurativeEventsSection = true;
        private bool _showEventsSection = true;
        private bool _showLineSeparationSection = true;

        /// <summary>
        /// Enabled states for single controls, derived from the timeline mode and from the options
        /// they depend on; ApplySettings never writes them to the chart.
        /// </summary>
        private bool _isEntityLocationEnabled;
        private bool _isDurationWidthEnabled;
        private bool _isShowIntervalBoundsEnabled;
        private bool _isMoveFirstBendsEnabled;
        private bool _isSecondBendRatioEnabled;

        /// <summary>
        /// One flag per direction; setting one to true sets TimeDirection and applies, and
        /// ApplySettingValues recomputes all four from TimeDirection.
        /// </summary>
        private bool _isTimeDirectionTop;
        private bool _isTimeDirectionBottom;
        private bool _isTimeDirectionLeft;
        private bool _isTimeDirectionRight;

        /// <summary>
        /// The offset is kept in two forms, whole minutes and a TimeSpan, and each setter updates
        /// the other so both stay in step.
        /// </summary>
        private int _timeBannerUtcOffsetInMinutes;
        private TimeSpan _timeBannerUtcOffset;

        private bool _showNonZeroDurationIntervalBounds;

        private bool _spaceSeparatedLinesEvenly;

        private bool _useBezierCurves;

        private double _separatedLineShapeRatio;

        /// <summary>
        /// These initial values hold only until the constructor loads the chart's stored values,
        /// and they stay if there is no current chart.
        /// </summary>
        private TimeDirection _timeDirection = TimeDirection.Right;
        private EventTicksVisualization _eventTicksVisualization = EventTicksVisualization.StartAndEnd;
        private bool _showDurationLineForNonZeroDurationEntityEvents = true;
        private int _durationLineWidth = 5;
        private double _entityPositionAtDurationRatio = 1;
        private bool _separateTimeOverlaps = true;
        private bool _separateTimelineOverlaps = true;
        private bool _moveFirstBends = true;
        /// <summary>
        /// The ratio setters take any double and pass it on unchanged to the chart.
        /// </summary>
        private double _secondBendRatio = 0.3;

        private double _lineSeparationMultiplier = 1;

        /// <summary>
        /// isMultiTimelineLayout picks the enabling rules: in multi-timeline mode entity location
        /// and interval bounds are enabled and both bend controls are disabled; for a single
        /// timeline the reverse holds, and MoveFirstBends also needs SeparateTimeOverlaps.
        /// </summary>
        public ChronologicalLayoutSettings(LinkChart linkChart, bool isMultiTimelineLayout)
            : base(linkChart)
        {
            // IsInitializing stays raised until ResetToFormerValues has finished loading the
            // stored values.
            IsInitializing = true;

            _isMultiTimelineLayout = isMultiTimelineLayout;

            ShowKeepCurrentExtent = true;
            IsKeepCurrentExtentEnabled = true;
            IsEntityLocationEnabled = _isMultiTimelineLayout;
            // Computed here from the field default (true); loading then recomputes it through the
            // ShowDurationLineForNonZeroDurationEntityEvents setter from the stored value.
            IsDurationWidthEnabled = _showDurationLineForNonZeroDurationEntityEvents;
            IsShowIntervalBoundsEnabled = _isMultiTimelineLayout;
            // Uses the same rule as the SeparateTimeOverlaps setter, so the bend control's state
            // matches whether it is set here or later.
            IsMoveFirstBendsEnabled = !_isMultiTimelineLayout && _separateTimeOverlaps;
            IsSecondBendRatioEnabled = !_isMultiTimelineLayout;

            // Loads the chart's stored options; with no current chart the field defaults above
            // stay in place.
            ResetToFormerValues();

            IsInitializing = false;
        }

        public bool IsEntityLocationEnabled
        {
            get
            {
                return _isEntityLocationEnabled;
            }

            set
            {
                _isEntityLocationEnabled = value;

                NotifyPropertyChanged(() => IsEntityLocationEnabled);
            }
        }

        public bool IsDurationWidthEnabled
        {
            get
            {
                return _isDurationWidthEnabled;
            }

            set
            {
                _isDurationWidthEnabled = value;

                NotifyPropertyChanged(() => IsDurationWidthEnabled);
            }
        }

        public bool IsShowIntervalBoundsEnabled
        {
            get
            {
                return _isShowIntervalBoundsEnabled;
            }

            set
            {
                _isShowIntervalBoundsEnabled = value;

                NotifyPropertyChanged(() => IsShowIntervalBoundsEnabled);
            }
        }

        public bool IsMoveFirstBendsEnabled
        {
            get
            {
                return _isMoveFirstBendsEnabled;
            }

            set
            {
                _isMoveFirstBendsEnabled = value;

                NotifyPropertyChanged(() => IsMoveFirstBendsEnabled);
            }
        }

        public bool IsSecondBendRatioEnabled
        {
            get
            {
                return _isSecondBendRatioEnabled;
            }

            set
            {
                _isSecondBendRatioEnabled = value;

                NotifyPropertyChanged(() => IsSecondBendRatioEnabled);
            }
        }

        /// <summary>
        /// This setter does not call TryAutoApply itself; the four IsTimeDirection setters call it
        /// after setting this, and ApplySettingValues sets it while auto-apply is off.
        /// </summary>
        public TimeDirection TimeDirection
        {
            get
            {
                return _timeDirection;
            }

            set
            {
                _timeDirection = value;

                NotifyPropertyChanged(() => TimeDirection);
            }
        }

        public bool IsTimeDirectionTop
        {
            get
            {
                return _isTimeDirectionTop;
            }

            set
            {
                _isTimeDirectionTop = value;

                NotifyPropertyChanged(() => IsTimeDirectionTop);

                // Only a true value changes the direction and applies; setting the flag to false
                // just records it, so TimeDirection keeps the last chosen value.
                if (_isTimeDirectionTop)
                {
                    TimeDirection = TimeDirection.Top;
                    TryAutoApply();
                }
            }
        }

        public bool IsTimeDirectionBottom
        {
            get
            {
                return _isTimeDirectionBottom;
            }

            set
            {
                _isTimeDirectionBottom = value;

                NotifyPropertyChanged(() => IsTimeDirectionBottom);

                if (_isTimeDirectionBottom)
                {
                    TimeDirection = TimeDirection.Bottom;
                    TryAutoApply();
                }
            }
        }

        public bool IsTimeDirectionLeft
        {
            get
            {
                return _isTimeDirectionLeft;
            }

            set
            {
                _isTimeDirectionLeft = value;

                NotifyPropertyChanged(() => IsTimeDirectionLeft);

                if (_isTimeDirectionLeft)
                {
                    TimeDirection = TimeDirection.Left;
                    TryAutoApply();
                }
            }
        }

        public bool IsTimeDirectionRight
        {
            get
            {
                return _isTimeDirectionRight;
            }

            set
            {
                _isTimeDirectionRight = value;

                NotifyPropertyChanged(() => IsTimeDirectionRight);

                if (_isTimeDirectionRight)
                {
                    TimeDirection = TimeDirection.Right;
                    TryAutoApply();
                }
            }
        }

        public int TimeBannerUtcOffsetInMinutes
        {
            get
            {
                return _timeBannerUtcOffsetInMinutes;
            }

            set
            {
                _timeBannerUtcOffsetInMinutes = value;

                NotifyPropertyChanged(() => TimeBannerUtcOffsetInMinutes);

                // TimeSpan.FromMinutes turns, for example, 330 into 5 h 30 min. Unlike the
                // TimeBannerUtcOffset setter, this setter does not call TryAutoApply.
                _timeBannerUtcOffset = TimeSpan.FromMinutes(_timeBannerUtcOffsetInMinutes);

                NotifyPropertyChanged(() => TimeBannerUtcOffset);
            }
        }

        public TimeSpan TimeBannerUtcOffset
        {
            get
            {
                return _timeBannerUtcOffset;
            }

            set
            {
                _timeBannerUtcOffset = value;

                NotifyPropertyChanged(() => TimeBannerUtcOffset);

                // The cast truncates toward zero, so 5 h 30 min 45 s (330.75 minutes) becomes 330
                // and -90.5 minutes becomes -90.
                _timeBannerUtcOffsetInMinutes = (int)_timeBannerUtcOffset.TotalMinutes;

                NotifyPropertyChanged(() => TimeBannerUtcOffsetInMinutes);

                TryAutoApply();
            }
        }

        public EventTicksVisualization EventTicksVisualization
        {
            get
            {
                return _eventTicksVisualization;
            }

            set
            {
                _eventTicksVisualization = value;

                NotifyPropertyChanged(() => EventTicksVisualization);

                TryAutoApply();
            }
        }

        public bool ShowDurationLineForNonZeroDurationEntityEvents
        {
            get
            {
                return _showDurationLineForNonZeroDurationEntityEvents;
            }

            set
            {
                _showDurationLineForNonZeroDurationEntityEvents = value;

                NotifyPropertyChanged(() => ShowDurationLineForNonZeroDurationEntityEvents);

                // The width control follows this option, so turning the duration line off disables
                // editing of DurationLineWidth.
                IsDurationWidthEnabled = _showDurationLineForNonZeroDurationEntityEvents;

                TryAutoApply();
            }
        }

        public int DurationLineWidth
        {
            get
            {
                return _durationLineWidth;
            }

            set
            {
                _durationLineWidth = value;

                NotifyPropertyChanged(() => DurationLineWidth);

                TryAutoApply();
            }
        }

        public double EntityPositionAtDurationRatio
        {
            get
            {
                return _entityPositionAtDurationRatio;
            }

            set
            {
                _entityPositionAtDurationRatio = value;

                NotifyPropertyChanged(() => EntityPositionAtDurationRatio);

                TryAutoApply();
            }
        }

        public bool ShowNonZeroDurationIntervalBounds
        {
            get
            {
                return _showNonZeroDurationIntervalBounds;
            }

            set
            {
                _showNonZeroDurationIntervalBounds = value;

                NotifyPropertyChanged(() => ShowNonZeroDurationIntervalBounds);

                TryAutoApply();
            }
        }

        public bool SeparateTimeOverlaps
        {
            get
            {
                return _separateTimeOverlaps;
            }

            set
            {
                _separateTimeOverlaps = value;

                NotifyPropertyChanged(() => SeparateTimeOverlaps);

                // Recomputed together with the multi-timeline flag, so MoveFirstBends stays
                // disabled in multi-timeline mode whatever this option is.
                IsMoveFirstBendsEnabled = !_isMultiTimelineLayout && _separateTimeOverlaps;

                TryAutoApply();
            }
        }

        public bool SeparateTimelineOverlaps
        {
            get
            {
                return _separateTimelineOverlaps;
            }

            set
            {
                _separateTimelineOverlaps = value;

                NotifyPropertyChanged(() => SeparateTimelineOverlaps);

                TryAutoApply();
            }
        }

        public bool MoveFirstBends
        {
            get
            {
                return _moveFirstBends;
            }

            set
            {
                _moveFirstBends = value;

                NotifyPropertyChanged(() => MoveFirstBends);

                TryAutoApply();
            }
        }

        public double SecondBendRatio
        {
            get
            {
                return _secondBendRatio;
            }

            set
            {
                _secondBendRatio = value;

                NotifyPropertyChanged(() => SecondBendRatio);

                TryAutoApply();
            }
        }

        public double LineSeparationMultiplier
        {
            get
            {
                return _lineSeparationMultiplier;
            }

            set
            {
                _lineSeparationMultiplier = value;

                NotifyPropertyChanged(() => LineSeparationMultiplier);

                TryAutoApply();
            }
        }

        public bool SpaceSeparatedLinesEvenly
        {
            get
            {
                return _spaceSeparatedLinesEvenly;
            }

            set
            {
                _spaceSeparatedLinesEvenly = value;

                NotifyPropertyChanged(() => SpaceSeparatedLinesEvenly);

                TryAutoApply();
            }
        }

        public bool UseBezierCurves
        {
            get
            {
                return _useBezierCurves;
            }

            set
            {
                _useBezierCurves = value;

                NotifyPropertyChanged(() => UseBezierCurves);

                TryAutoApply();
            }
        }

        public double SeparatedLineShapeRatio
        {
            get
            {
                return _separatedLineShapeRatio;
            }

            set
            {
                _separatedLineShapeRatio = value;

                NotifyPropertyChanged(() => SeparatedLineShapeRatio);

                TryAutoApply();
            }
        }

        public bool ShowGeneralSection
        {
            get
            {
                return _showGeneralSection;
            }

            set
            {
                _showGeneralSection = value;

                NotifyPropertyChanged(() => ShowGeneralSection);
            }
        }

        public bool ShowTimeBannerSection
        {
            get
            {
                return _showTimeBannerSection;
            }

            set
            {
                _showTimeBannerSection = value;

                NotifyPropertyChanged(() => ShowTimeBannerSection);
            }
        }

        public bool ShowDurativeEntityEventsSection
        {
            get
            {
                return _showDurativeEntityEventsSection;
            }

            set
            {
                _showDurativeEntityEventsSection = value;

                NotifyPropertyChanged(() => ShowDurativeEntityEventsSection);
            }
        }

        public bool ShowDurativeEventsSection
        {
            get
            {
                return _showDurativeEventsSection;
            }

            set
            {
                _showDurativeEventsSection = value;

                NotifyPropertyChanged(() => ShowDurativeEventsSection);
            }
        }

        public bool ShowEventsSection
        {
            get
            {
                return _showEventsSection;
            }

            set
            {
                _showEventsSection = value;

                NotifyPropertyChanged(() => ShowEventsSection);
            }
        }

        public bool ShowLineSeparationSection
        {
            get
            {
                return _showLineSeparationSection;
            }

            set
            {
                _showLineSeparationSection = value;

                NotifyPropertyChanged(() => ShowLineSeparationSection);
            }
        }

        /// <summary>
        /// True builds fresh default objects; false reloads what the chart currently stores, which
        /// does nothing when there is no current chart.
        /// </summary>
        public override void ResetSettings(bool useDefaults)
        {
            if (useDefaults)
            {
                ResetToDefaultValues();
            }
            else
            {
                ResetToFormerValues();
            }
        }

        public override void ApplySettings()
        {
            // Does nothing with no chart or while a layout run is in progress, so edits made
            // meanwhile are not written until ApplySettings runs again.
            if (CurrentLinkChart != null && !IsLayoutProcessInProgress)
            {
                // Writes straight into the active layout's chronological settings object; the map
                // shows the values only after the reapply call at the end.
                var chronologicalLayout = CurrentLinkChart.ActiveLayout.ChronologicalLayoutSettings;

                // The local enums are cast to the CIM enums by numeric value, so both enum types
                // must keep matching member values.
                chronologicalLayout.TimeDirection = (LinkChartLayoutDirection)_timeDirection;
                // Only the minutes form is written; a TimeSpan edit reaches the chart through the
                // minutes field its setter keeps in step.
                chronologicalLayout.TimeBannerUTCOffsetInMinutes = _timeBannerUtcOffsetInMinutes;
                chronologicalLayout.EventsTicksVisualization = (EventsTicksVisualization)_eventTicksVisualization;
                chronologicalLayout.ShowDurationLineForNonZeroDurationEntityEvents = _showDurationLineForNonZeroDurationEntityEvents;
                chronologicalLayout.DurationLineWidth = _durationLineWidth;
                chronologicalLayout.EntityPositionAtDurationRatio = _entityPositionAtDurationRatio;
                chronologicalLayout.ShowNonZeroDurationIntervalBounds = _showNonZeroDurationIntervalBounds;
                chronologicalLayout.SeparateTimeOverlaps = _separateTimeOverlaps;
                chronologicalLayout.SeparateTimelineOverlaps = _separateTimelineOverlaps;
                chronologicalLayout.MoveFirstBends = _moveFirstBends;
                chronologicalLayout.SecondBendRatio = _secondBendRatio;
                chronologicalLayout.LineSeparationMultiplier = _lineSeparationMultiplier;
                chronologicalLayout.SpaceSeparatedLinesEvenly = _spaceSeparatedLinesEvenly;
                chronologicalLayout.UseBezierCurves = _useBezierCurves;
                chronologicalLayout.SeparatedLineShapeRatio = _separatedLineShapeRatio;

                // PreserveExtent is overwritten only when the keep-extent option is enabled;
                // otherwise the layout keeps its stored value.
                if (IsKeepCurrentExtentEnabled)
                {
                    CurrentLinkChart.ActiveLayout.PreserveExtent = KeepCurrentExtent;
                }

                // The current extent is kept during the reapply only when the option is both
                // enabled and checked.
                ReapplyLayoutToLinkChartMap(IsKeepCurrentExtentEnabled && KeepCurrentExtent);
            }
        }

        /// <summary>
        /// Defaults come from newly built CIM objects, so they are whatever those types start with,
        /// not the field initializers of this class.
        /// </summary>
        private void ResetToDefaultValues()
        {
            var defaultSettings = new CIMKnowledgeLinkChartChronologicalLayoutSettings();

            // Defaults always turn auto-apply off, whatever the chart stores, before they are
            // loaded so the setters do not apply them.
            AutoApplySettings = false;
            ApplySettingValues(defaultSettings);

            var defaultLinkChartLayout = new CIMKnowledgeLinkChartLayout();
            // Only KeepCurrentExtent is taken from the default layout object, and
            // AutoApplySettings is left false after this reset.
            KeepCurrentExtent = defaultLinkChartLayout.PreserveExtent;
        }

        private void ResetToFormerValues()
        {
            if (CurrentLinkChart != null)
            {
                var chronologicalLayout = CurrentLinkChart.ActiveLayout.ChronologicalLayoutSettings;
                // Read before AutoApplySettings is cleared, so the chart's own choice can be
                // restored once loading ends.
                var storedAutoApply = CurrentLinkChart.ActiveLayout.AutoApply;

                // Auto-apply is held off while the stored values are read, so the setters do not
                // write partly loaded values back into the same settings object.
                AutoApplySettings = false;
                ApplySettingValues(chronologicalLayout);

                // Auto-apply is restored last, so loading never triggers an apply, while later
                // edits do if the chart had auto-apply on.
                KeepCurrentExtent = CurrentLinkChart.ActiveLayout.PreserveExtent;
                AutoApplySettings = storedAutoApply;
            }
        }

        private void ApplySettingValues(CIMKnowledgeLinkChartChronologicalLayoutSettings settings)
        {
            // Goes through the setter for its notification, then writes the four direction fields
            // directly, which skips the flag setters' own TimeDirection assignment and
            // TryAutoApply.
            TimeDirection = (TimeDirection)settings.TimeDirection;

            _isTimeDirectionTop = _timeDirection == TimeDirection.Top;
            _isTimeDirectionBottom = _timeDirection == TimeDirection.Bottom;
            _isTimeDirectionLeft = _timeDirection == TimeDirection.Left;
            _isTimeDirectionRight = _timeDirection == TimeDirection.Right;

            // The names are passed as strings here, so renaming a direction flag property means
            // updating these strings too.
            NotifyPropertyChanged("IsTimeDirectionTop");
            NotifyPropertyChanged("IsTimeDirectionBottom");
            NotifyPropertyChanged("IsTimeDirectionLeft");
            NotifyPropertyChanged("IsTimeDirectionRight");

            // These setters each call TryAutoApply. Both resets turn auto-apply off first, so
            // loading values does not apply them while they are still being copied.
            TimeBannerUtcOffsetInMinutes = settings.TimeBannerUTCOffsetInMinutes;
            EventTicksVisualization = (EventTicksVisualization)settings.EventsTicksVisualization;
            // Its setter also updates IsDurationWidthEnabled from the loaded value.
            ShowDurationLineForNonZeroDurationEntityEvents = settings.ShowDurationLineForNonZeroDurationEntityEvents;
            DurationLineWidth = settings.DurationLineWidth;
            EntityPositionAtDurationRatio = settings.EntityPositionAtDurationRatio;
            ShowNonZeroDurationIntervalBounds = settings.ShowNonZeroDurationIntervalBounds;
            // Its setter recomputes IsMoveFirstBendsEnabled from the loaded value and the fixed
            // timeline mode.
            SeparateTimeOverlaps = settings.SeparateTimeOverlaps;
            SeparateTimelineOverlaps = settings.SeparateTimelineOverlaps;
            MoveFirstBends = settings.MoveFirstBends;
            SecondBendRatio = settings.SecondBendRatio;
            LineSeparationMultiplier = settings.LineSeparationMultiplier;
            SpaceSeparatedLinesEvenly = settings.SpaceSeparatedLinesEvenly;
            UseBezierCurves = settings.UseBezierCurves;
            SeparatedLineShapeRatio = settings.SeparatedLineShapeRatio;
        }
    }
}
