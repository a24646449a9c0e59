/*
 * Backs a dialog where the user picks a control video, the local videos to play in sync with it,
 * and a start time. The start time is entered either as a media offset or as a metadata timestamp.
 * The constructor wraps each local video in a VideoSyncInfo whose check changes re-raise IsValid,
 * and choosing the control index fills both time strings from that video's current position. Each
 * time string is parsed into a nullable backing value, which IsValid, the IDataErrorInfo indexer
 * and CalculateOffset all read; text that fails to parse leaves the value null and therefore
 * invalid. The sync command only sets DialogResult to true, and the caller then reads the control
 * video, the checked videos and the offset.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class SyncPlaybackViewModel : ViewModelBase, IDataErrorInfo
    {
        #region class VideoSyncInfo
        /// <summary>
        /// Holds one video's row state (enabled and checked) and derives its wall-clock range by
        /// adding media-relative spans to StartTimestamp.
        /// </summary>
        internal class VideoSyncInfo : PropertyChangedBase
        {
            private bool _isSyncEnabled;
            private bool _isSyncChecked;
            /// <summary>
            /// Called only when IsSyncChecked actually changes; the view model passes a callback
            /// that raises IsValid so the command re-evaluates.
            /// </summary>
            private readonly Action _onSyncedChanged;


            public VideoSyncInfo(Video video, SynchronizationBasis basis, Action onSyncedChanged)
            {
                Video = video;
                _onSyncedChanged = onSyncedChanged;

                // Runs the basis check at construction, so a video without a start timestamp
                // starts disabled under the Metadata basis.
                SetSyncEnabled(basis);
            }


            internal Video Video { get; private set; }

            public bool IsSyncEnabled
            {
                get { return _isSyncEnabled; }
                set
                {
                    // Disabling a row also unchecks it, so a row that cannot be synced never
                    // counts toward IsValid.
                    if (SetProperty(ref _isSyncEnabled, value, () => IsSyncEnabled) && !_isSyncEnabled)
                        IsSyncChecked = false;
                }
            }

            public bool IsSyncChecked
            {
                get { return _isSyncChecked; }
                set
                {
                    if (SetProperty(ref _isSyncChecked, value, () => IsSyncChecked))
                        _onSyncedChanged();
                }
            }


            public string Name { get { return Video.Name; } }

            public TimeSpan ElapsedTime { get { return Video.ElapsedTime; } }

            public DateTime? UNIXMinTime { get { return Video.StartTimestamp; } }

            public DateTime? UNIXMaxTime
            {
                // The timestamp is shifted by the media duration; with StartTimestamp 12:00:00,
                // StartTime 2s and EndTime 62s, this gives 12:01:00.
                get { return Video.StartTimestamp is DateTime t ? (DateTime?)new DateTime(t.Ticks + Video.EndTime.Ticks - Video.StartTime.Ticks) : null; }
            }

            public DateTime? UNIXElapsedTime
            {
                // Same shift using the current position; with StartTimestamp 12:00:00, StartTime
                // 2s and ElapsedTime 12s, this gives 12:00:10.
                get { return Video.StartTimestamp is DateTime t ? (DateTime?)new DateTime(t.Ticks + Video.ElapsedTime.Ticks - Video.StartTime.Ticks) : null; }
            }

            /// <summary>
            /// Position measured from the media start, for example an elapsed time of 12s with a
            /// StartTime of 2s gives 10s.
            /// </summary>
            public TimeSpan MediaOffset { get { return ElapsedTime - Video.StartTime; } }


            internal void SetSyncEnabled(SynchronizationBasis basis)
            {
                // Enabled for every basis except Metadata, where the video also needs a start
                // timestamp; both UNIX bounds are null exactly when StartTimestamp is null.
                IsSyncEnabled = basis != SynchronizationBasis.Metadata || UNIXMinTime is DateTime && UNIXMaxTime is DateTime;
            }

            internal bool IsValidTime(TimeSpan time)
            {
                // Accepts offsets from zero up to and including the media duration; negative
                // offsets are rejected.
                return 0 <= time.Ticks && time.Ticks <= Video.EndTime.Ticks - Video.StartTime.Ticks;
            }

            internal bool IsValidTime(DateTime time)
            {
                // Converts the timestamp into an offset from StartTimestamp and reuses the span
                // check; a video without a timestamp always returns false.
                return Video.StartTimestamp is DateTime t && IsValidTime(TimeSpan.FromTicks(time.Ticks - t.Ticks));
            }


            internal string GetErrorMessage()
            {
                // The message reports the allowed duration, formatted with the TimeFormat setting.
                return string.Format(FMVToolResources.SyncPlayback_Error_MediaTime, (Video.EndTime - Video.StartTime).ToString(Settings.Default.TimeFormat));
            }

            internal string GetUNIXErrorMessage()
            {
                // Shows the valid timestamp range when one exists, otherwise a generic metadata
                // message.
                return UNIXMinTime is DateTime min && UNIXMaxTime is DateTime max ?
                    string.Format(FMVToolResources.SyncPlayback_Error_MetadataTime, min.ToString(Settings.Default.DateTimeFormat), max.ToString(Settings.Default.DateTimeFormat)) :
                    FMVToolResources.SyncPlayback_Error_Metadata;
            }
        }
        #endregion class VideoSyncInfo


        /// <summary>
        /// Parsed forms of the two time strings; null means the text did not parse or the control
        /// has no timestamp.
        /// </summary>
        private TimeSpan? _mediaST;
        private DateTime? _metadataST;
        private bool? _dialogResult;
        /// <summary>
        /// Stays -1 when there is no local video.
        /// </summary>
        private int _controlIndex = -1;
        private SynchronizationBasis _basis;
        private string _mediaSyncTime = "";
        private string _metadataSyncTime = "";


        public List<VideoSyncInfo> VideoSyncInfos { get; } = new List<VideoSyncInfo>();


        public SyncPlaybackViewModel(SynchronizationBasis basis)
        {
            SyncBasis = basis;
            // The command can run only while IsValid holds.
            SyncPlaybackCmd = new RelayCommand(() => InvokeSyncPlayback(), () => IsValid);

            foreach (Video video in FullMotionVideoModule.Current.GetVideos())
            {
                if (video.VideoType == VideoType.Local)
                    VideoSyncInfos.Add(new VideoSyncInfo(video, basis, () => NotifyPropertyChanged("IsValid")));
            }

            // Going through the setter fills the time strings from the first video.
            if (0 < VideoSyncInfos.Count) ControlIndex = 0;
        }


        public bool IsValid
        {
            get
            {
                // Requires the control to be checked and at least two checked videos in all; the
                // time check for the inactive basis always passes, so only the active basis is
                // validated.
                return VideoSyncInfos[ControlIndex].IsSyncChecked && 1 < VideoSyncInfos.Count(i => i.IsSyncChecked) &&
                    IsSyncTimeValid(SynchronizationBasis.Media) && IsSyncTimeValid(SynchronizationBasis.Metadata);
            }
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }


        public int ControlIndex
        {
            get { return _controlIndex; }
            set
            {
                if (SetProperty(ref _controlIndex, value, () => ControlIndex))
                {
                    // The backing values are set directly before the strings. If the formatted
                    // text differs from the old text, the string setter reparses it; if the text
                    // is unchanged, the value set here is kept.
                    _mediaST = VideoSyncInfos[ControlIndex].MediaOffset;
                    _metadataST = VideoSyncInfos[ControlIndex].UNIXElapsedTime;
                    MediaSyncTime = _mediaST?.ToString(Settings.Default.TimeFormat);
                    MetadataSyncTime = _metadataST?.ToString(Settings.Default.DateTimeFormat);

                    // Both error texts depend on the control video, so they are raised explicitly.
                    NotifyPropertyChanged("MediaSyncTimeError");
                    NotifyPropertyChanged("MetadataSyncTimeError");
                    NotifyPropertyChanged("IsValid");
                }
            }
        }

        public SynchronizationBasis SyncBasis
        {
            get { return _basis; }
            set
            {
                if (SetProperty(ref _basis, value, () => SyncBasis))
                {
                    // The text is unchanged, but raising these makes bound views query the error
                    // indexer again, because its result depends on the basis.
                    NotifyPropertyChanged("MediaSyncTime");
                    NotifyPropertyChanged("MetadataSyncTime");
                    // Switching to Metadata disables, and therefore unchecks, rows without
                    // timestamps.
                    VideoSyncInfos.ForEach(i => i.SetSyncEnabled(SyncBasis));
                }
            }
        }


        public string MediaSyncTime
        {
            get { return _mediaSyncTime; }
            set
            {
                if (SetProperty(ref _mediaSyncTime, value, () => MediaSyncTime))
                {
                    // The text is parsed with the TimeFormat setting in the current culture; any
                    // failure stores null, which IsSyncTimeValid treats as invalid.
                    try { _mediaST = TimeSpan.ParseExact(value, Settings.Default.TimeFormat, System.Globalization.CultureInfo.CurrentCulture); }
                    catch { _mediaST = null; }
                }
            }
        }

        public string MetadataSyncTime
        {
            get { return _metadataSyncTime; }
            set
            {
                if (SetProperty(ref _metadataSyncTime, value, () => MetadataSyncTime))
                {
                    // Any exception from parsing stores null, which marks the metadata time as
                    // invalid.
                    try { _metadataST = GeneralUtil.ParseUniversal(value); }
                    catch { _metadataST = null; }
                }
            }
        }


        public string MediaSyncTimeError
        {
            // The text describes the control video's allowed range, not the value that was
            // entered.
            get { return VideoSyncInfos[ControlIndex].GetErrorMessage(); }
        }

        public string MetadataSyncTimeError
        {
            get { return VideoSyncInfos[ControlIndex].GetUNIXErrorMessage(); }
        }


        private bool IsSyncTimeValid(SynchronizationBasis basis)
        {
            // Only the active basis is checked, so under the Current basis both checks return
            // true.
            if (SyncBasis != basis) return true;

            if ((basis == SynchronizationBasis.Media) && _mediaST is TimeSpan ms)
                return VideoSyncInfos[ControlIndex].IsValidTime(ms);

            if ((basis == SynchronizationBasis.Metadata) && _metadataST is DateTime md)
                return VideoSyncInfos[ControlIndex].IsValidTime(md);

            // Reached when the active basis has no parsed value.
            return false;
        }


        internal Video GetControl()
        {
            return VideoSyncInfos[ControlIndex].Video;
        }

        internal List<Video> GetSynchronized()
        {
            // Includes the control video, since IsValid requires it to be checked.
            return VideoSyncInfos.Where(vsi => vsi.IsSyncChecked).Select(vsi => vsi.Video).ToList();
        }

        internal TimeSpan CalculateOffset()
        {
            // For the Media basis, the entered media offset is used as is.
            if ((SyncBasis == SynchronizationBasis.Media) && _mediaST is TimeSpan ms)
                return ms;
            // For the Metadata basis, the offset is the entered timestamp minus the control's
            // StartTimestamp, so 12:00:30 against 12:00:00 gives 30s.
            if ((SyncBasis == SynchronizationBasis.Metadata) && _metadataST is DateTime md && VideoSyncInfos[ControlIndex].UNIXMinTime is DateTime min)
                return TimeSpan.FromTicks(md.Ticks - min.Ticks);

            // The Current basis, or a value that did not parse, gives no offset.
            return TimeSpan.Zero;
        }


        #region SyncPlaybackCmd
        public RelayCommand SyncPlaybackCmd { get; private set; }

        private void InvokeSyncPlayback()
        {
            // The caller treats true as confirmation and false or null as cancellation.
            DialogResult = true;
        }
        #endregion SyncPlaybackCmd


        #region Implementation of IDataErrorInfo

        public string Error
        {
            // There is no object-level error; only the indexer reports per-property errors.
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                // Any exception, such as indexing with a ControlIndex of -1, is reported as no
                // error.
                try
                {
                    if ((columnName == "MediaSyncTime") && !IsSyncTimeValid(SynchronizationBasis.Media))
                        return MediaSyncTimeError;

                    if ((columnName == "MetadataSyncTime") && !IsSyncTimeValid(SynchronizationBasis.Metadata))
                        return MetadataSyncTimeError;
                }
                catch { }

                return string.Empty;
            }
        }

        #endregion Implementation of IDataErrorInfo
    }
}
