/*
 * Base for a playable video tied to a map's standalone video member. Name, visibility and map come
 * from that member, while most playback, capture, export and zoom members are virtual no-ops, or
 * return null, false or a completed task, until a subclass overrides them. Subclasses report
 * frames, state, metadata and KLV data through the protected On* methods, which raise the matching
 * events. SetPlaybackSyncInfo stores synchronized playback info under a lock, and the position
 * helpers read it. They map the control video's times onto this video's timeline, clamp to
 * StartTime through one second before EndTime, and convert to nanoseconds. Disposal destroys the
 * player and detaches from the map member.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using MetadataInfo = ArcGIS.Desktop.FullMotionVideo.Metadata.MetadataInfo;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Klv;
using ArcGIS.Desktop.FullMotionVideo.Utilities;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Graphics;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal class Video : PropertyChangedBase, IDisposable
    {
        protected const int DefaultTrickplayBufferSize = 350000000;
        public const double DefaultZoomFactor = 2.3;
        public const double DefaultFootprintZoomFactor = 1.7;

        /// <summary>
        /// Four seconds: the constructor arguments are days, hours, minutes, seconds.
        /// </summary>
        protected static readonly TimeSpan DefaultStepIncrement = new TimeSpan(0, 0, 0, 4);

        /// <summary>
        /// Built once, on the first read of License, from an embedded resource copied into a byte
        /// array, and shared by all instances.
        /// </summary>
        private static readonly Lazy<AvDLL.Player.License> _license = new Lazy<AvDLL.Player.License>(() =>
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ArcGIS.Desktop.FullMotionVideo.LocalResources.Licenses.ESRI1_GV2F.lic");
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, (int)stream.Length);
            return new AvDLL.Player.License(data);
        });

        protected DateTime? _startTS;
        protected long[] _frames;
        protected WriteableBitmap _frame;
        protected bool _disposed;
        protected TimeSpan _start = TimeSpan.Zero;
        protected TimeSpan _end = TimeSpan.Zero;

        private bool _isSyncedPlaybackEnabled;
        private bool _isSyncedPlaybackControl;
        private SyncedPlaybackInfo? _syncedPlaybackInfo;
        private readonly Lazy<PPTExportUtility> _pptEU;
        private readonly Lazy<ImageExportUtility> _imageEU;
        private readonly Lazy<MetadataExportUtility> _metadataEU;
        private readonly object _syncedPlaybackLock = new object();

        public Video(StandaloneVideo standaloneVideo = null)
        {
            StandaloneVideo = standaloneVideo;
            // Each export helper is created on first use and receives this video.
            _pptEU = new Lazy<PPTExportUtility>(() => new PPTExportUtility(this));
            _imageEU = new Lazy<ImageExportUtility>(() => new ImageExportUtility(this));
            _metadataEU = new Lazy<MetadataExportUtility>(() => new MetadataExportUtility(this));
        }

        ~Video()
        {
            Dispose(false);
        }

        internal static AvDLL.Player.License License
        {
            get { return _license.Value; }
        }

        public CameraTransform CameraTransform { get; protected set; } = new CameraTransform();

        /// <summary>
        /// Returns true at once when a map member was supplied. Otherwise it resolves one from the
        /// view's XML and viewable path, which also needs a project id above -1. Any missing input
        /// gives false without a lookup.
        /// </summary>
        internal async Task<bool> InitializeAsync(CIMView cimView)
        {
            if (StandaloneVideo != null)
                return true;

            int projectId = FullMotionVideoModule.ProjectID;
            string viewXml = cimView?.ViewXML;
            // The path is read only when XML exists, so a null view leaves both values null.
            string viewablePath = viewXml != null ? cimView.ViewableObjectPath : null;

            if (viewXml != null && viewablePath != null && projectId > -1)
            {
                // Success means the lookup returned a non-null member.
                StandaloneVideo = await FullMotionVideoModule.InternalMappingModule.GetStandaloneVideoAsync(projectId, viewXml, viewablePath);
                return StandaloneVideo != null;
            }

            return false;
        }

        protected internal StandaloneVideo StandaloneVideo { get; protected set; }

        protected internal Uri SourceURI { get; protected set; }

        protected AvDLL.Player Player { get; set; }

        public int MapMemberID
        {
            // -1 when there is no map member.
            get { return ((IInternalMapMember)StandaloneVideo)?.ID ?? -1; }
        }

        public bool IsDisplayOnMapEnabled
        {
            // Follows the map member's visibility, and is false when there is no member.
            get { return StandaloneVideo?.IsVisible ?? false; }
        }

        public string Name
        {
            get { return ((MapMember)StandaloneVideo)?.Name; }
        }

        public string CIMPath
        {
            get { return ((MapMember)StandaloneVideo)?.URI; }
        }

        public Map AssociatedMap
        {
            get { return ((MapMember)StandaloneVideo)?.Map; }
        }

        public MapViewInternal AssociatedMapView { get; protected set; }

        /// <summary>
        /// Base defaults are a zero rate and a 1 × 1 size until a subclass overrides them.
        /// </summary>
        public virtual double Rate
        {
            get { return 0d; }
            protected set { }
        }

        public virtual int Height
        {
            get { return 1; }
        }

        public virtual int Width
        {
            get { return 1; }
        }

        public virtual TimeSpan StartTime
        {
            get { return _start; }
            set { SetProperty(ref _start, value, () => StartTime); }
        }

        public virtual TimeSpan EndTime
        {
            get
            {
                // For a Stream the stored end is ignored and EndTime equals ElapsedTime as the
                // subclass reports it.
                if (VideoType != VideoType.Stream)
                    return _end;
                return ElapsedTime;
            }
            set { SetProperty(ref _end, value, () => EndTime); }
        }

        public virtual TimeSpan ElapsedTime
        {
            get { return TimeSpan.Zero; }
        }

        public virtual bool IsSliceSupported
        {
            get { return false; }
        }

        public virtual VideoType VideoType
        {
            get { return VideoType.Invalid; }
        }

        public bool HasVideo { get; protected set; }

        public bool HasMetadata { get; protected set; }

        public bool IsPreprocessingComplete { get; protected set; }

        public SpatialReference WGS84 { get; protected set; }

        public bool IsSynced
        {
            // True for a follower: sync is on and this video is not the one driving it.
            get { return IsSyncedPlaybackEnabled && !IsSyncedPlaybackControl; }
        }

        public bool IsSyncedPlaybackEnabled
        {
            get { return _isSyncedPlaybackEnabled; }
            set { SetProperty(ref _isSyncedPlaybackEnabled, value, () => IsSyncedPlaybackEnabled); }
        }

        public bool IsSyncedPlaybackControl
        {
            get { return _isSyncedPlaybackControl; }
            set { SetProperty(ref _isSyncedPlaybackControl, value, () => IsSyncedPlaybackControl); }
        }

        public long[] Frames
        {
            get { return _frames; }
            set
            {
                // Start and end are derived only when the array actually changes, from its first
                // and last tick values. For example, [0 … 600000000] gives 0 to 60 s. A changed
                // value must therefore be non-null and non-empty, since First and Last need an
                // element.
                if (SetProperty(ref _frames, value, () => Frames))
                {
                    StartTime = new TimeSpan(_frames.First());
                    EndTime = new TimeSpan(_frames.Last());
                }
            }
        }

        public DateTime? StartTimestamp
        {
            get { return _startTS; }
            set { SetProperty(ref _startTS, value, () => StartTimestamp); }
        }

        public virtual ImageEnhancementShaderEffect ImageEnhancement { get; }

        internal PPTExportUtility PowerPointEU
        {
            get { return _pptEU.Value; }
        }

        internal ImageExportUtility ImageEU
        {
            get { return _imageEU.Value; }
        }

        internal MetadataExportUtility MetadataEU
        {
            get { return _metadataEU.Value; }
        }

        internal WriteableBitmap Frame
        {
            get { return _frame; }
        }

        public PlaybackState PlaybackState { get; protected set; }

        /// <summary>
        /// Latest decoded metadata; the metadata dock pane reads it on attach to fill its list
        /// before the next MetadataReceived.
        /// </summary>
        public MetadataInfo MISBMetadata { get; protected set; }

        public KlvDataSet VMTIMetadata { get; protected set; }

        internal bool IsKLVParsingEnabled { get; set; }

        internal async Task SaveElapsedTimeAsync()
        {
            try
            {
                // Stores the current position in ticks on the map member; any failure, including a
                // missing member, is ignored.
                await StandaloneVideo.SetElapsedTimeAsync(ElapsedTime.Ticks);
            }
            catch
            {
            }
        }

        internal virtual void ConfigureTrickplay(bool enable)
        {
        }

        internal virtual void SeekTo(TimeSpan elapsedTime, bool precise = false)
        {
        }

        internal virtual void KeyFrameOnly(bool keyFramesOnly)
        {
        }

        internal virtual void PanZoom(Rectangle regionOfInterest, Size videoSize)
        {
        }

        internal virtual void Play(double rate = 1d)
        {
        }

        internal virtual void Pause()
        {
        }

        internal virtual void Stop()
        {
        }

        internal virtual void StepForward(bool isPrecise = false)
        {
        }

        internal virtual void StepBackward(bool isPrecise = false)
        {
        }

        internal virtual void FastForward()
        {
        }

        internal virtual void FastReverse()
        {
        }

        internal virtual void JumpToStart()
        {
        }

        internal virtual void JumpToEnd()
        {
        }

        internal virtual Task GetFrameChip(int x, int y, int width, int height)
        {
            return Task.CompletedTask;
        }

        internal virtual Task<BitmapSource> GetExportableFrame(bool useFullFrame = false, bool useEnhancement = true)
        {
            return Task.FromResult<BitmapSource>(null);
        }

        internal virtual void Snap(string path, WKSPointZ[] cornerLatLon = null)
        {
        }

        internal virtual bool ExportSegment(string path, TimeSpan min, TimeSpan max)
        {
            return false;
        }

        internal virtual Task<bool> EnableRecordSegmentsAsync()
        {
            return Task.FromResult(false);
        }

        internal virtual Task DisableRecordSegmentsAsync()
        {
            return Task.CompletedTask;
        }

        internal virtual Task<bool> EnableRecordVideoAsync()
        {
            return Task.FromResult(false);
        }

        internal virtual Task DisableRecordVideoAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Passing isControl enables sync even with no info, while null info with isControl false
        /// turns sync off. Trickplay is reconfigured afterwards, outside the lock.
        /// </summary>
        public void SetPlaybackSyncInfo(SyncedPlaybackInfo? info, bool isControl = false)
        {
            lock (_syncedPlaybackLock)
            {
                _syncedPlaybackInfo = info;
                IsSyncedPlaybackControl = isControl;
                IsSyncedPlaybackEnabled = isControl || info.HasValue;
            }
            ConfigureTrickplay(IsSyncedPlaybackEnabled);
        }

        protected internal bool IsPlaybackOperationValid()
        {
            lock (_syncedPlaybackLock)
            {
                // Without sync info every operation is allowed. With it, the control video's
                // elapsed time must lie within [StartPosition, EndPosition − StartTime]. For
                // example, StartPosition 10 s, EndPosition 70 s and own StartTime 5 s allow 10 s
                // through 65 s.
                if (_syncedPlaybackInfo.HasValue)
                {
                    SyncedPlaybackInfo info = _syncedPlaybackInfo.Value;
                    return info.StartPosition <= info.ControlVideo.ElapsedTime
                        && info.ControlVideo.ElapsedTime <= info.EndPosition - StartTime;
                }
            }
            return true;
        }

        protected long GetPlaybackStartPosition()
        {
            // Reads the info under the same lock SetPlaybackSyncInfo writes it under, so each
            // position comes from one consistent value.
            lock (_syncedPlaybackLock)
            {
                if (_syncedPlaybackInfo.HasValue)
                {
                    SyncedPlaybackInfo info = _syncedPlaybackInfo.Value;
                    // Control start minus StartPosition plus own start: 0 − 10 s + 5 s = −5 s,
                    // which the clamp raises to StartTime (5 s). When unsynced, StartTime is used
                    // unclamped.
                    TimeSpan position = info.ControlVideo.StartTime - info.StartPosition + StartTime;
                    return GetPlaybackSeekPosition(position.Ticks);
                }
            }
            return GeneralUtil.TickToNano(StartTime.Ticks);
        }

        protected long GetPlaybackEndPosition()
        {
            lock (_syncedPlaybackLock)
            {
                if (_syncedPlaybackInfo.HasValue)
                {
                    SyncedPlaybackInfo info = _syncedPlaybackInfo.Value;
                    // The same mapping is applied to the end, one second earlier. Control end 100
                    // s, StartPosition 10 s and own start 5 s give 95 s, then 94 s, capped at
                    // EndTime minus one second.
                    TimeSpan position = info.ControlVideo.EndTime - info.StartPosition + StartTime;
                    return GetPlaybackSeekPosition(position.Ticks - TimeSpan.TicksPerSecond);
                }
            }
            // The unsynced end also stops one second short of EndTime.
            return GeneralUtil.TickToNano(EndTime.Ticks - TimeSpan.TicksPerSecond);
        }

        protected long GetPlaybackSeekPosition(TimeSpan seekto)
        {
            lock (_syncedPlaybackLock)
            {
                if (_syncedPlaybackInfo.HasValue)
                {
                    SyncedPlaybackInfo info = _syncedPlaybackInfo.Value;
                    // A control-timeline target is shifted into this video's timeline and clamped;
                    // unsynced targets are converted as given, without clamping.
                    TimeSpan position = seekto - info.StartPosition + StartTime;
                    // Passing Ticks, a long, selects the private clamping overload rather than
                    // this one.
                    return GetPlaybackSeekPosition(position.Ticks);
                }
            }
            return GeneralUtil.TickToNano(seekto.Ticks);
        }

        private long GetPlaybackSeekPosition(long seekTo)
        {
            // Clamps to [StartTime, EndTime − 1 s] in ticks before conversion. If EndTime is less
            // than a second past StartTime, the upper bound wins and EndTime − 1 s is returned.
            return GeneralUtil.TickToNano(Math.Min(EndTime.Ticks - TimeSpan.TicksPerSecond, Math.Max(seekTo, StartTime.Ticks)));
        }

        internal virtual Uri GetBufferFileURI()
        {
            return null;
        }

        internal virtual Envelope GetVideoEnvelope(VideoEnvelopeType videoEnvelopeType)
        {
            return null;
        }

        internal virtual Task<Envelope> GetVideoEnvelopeAsync(VideoEnvelopeType videoEnvelopeType)
        {
            return Task.FromResult<Envelope>(null);
        }

        internal virtual void ZoomToVideo(VideoEnvelopeType videoEnvelopeType, double zoomFactor = DefaultZoomFactor)
        {
        }

        internal virtual Task ZoomToVideoAsync(VideoEnvelopeType envelopeType, double zoomFactor = DefaultZoomFactor)
        {
            return Task.CompletedTask;
        }

        public event EventHandler FrameReceived;
        public event EventHandler<PlaybackState> StateReceived;
        /// <summary>
        /// The metadata dock pane merges each payload of this event into its list.
        /// </summary>
        public event EventHandler<MetadataInfo> MetadataReceived;
        public event EventHandler<KlvDataSet> KLVDataSetReceived;
        public event EventHandler<PlaybackEventArgs> PlaybackEvent;

        protected void OnFrameReceived()
        {
            // Passes null as the event arguments.
            FrameReceived?.Invoke(this, null);
        }

        protected void OnStateReceived(PlaybackState state)
        {
            StateReceived?.Invoke(this, state);
        }

        protected void OnMetadataReceived(MetadataInfo metadata)
        {
            MetadataReceived?.Invoke(this, metadata);
        }

        protected void OnKLVDataSetReceived(KlvDataSet klv)
        {
            KLVDataSetReceived?.Invoke(this, klv);
        }

        protected void OnPlaybackEvent(PlaybackEventArgs args)
        {
            PlaybackEvent?.Invoke(this, args);
        }

        protected void StandaloneVideo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relays the map member's changes under this class's property names so bindings on
            // Video refresh; other names are ignored.
            switch (e.PropertyName)
            {
                case "URI":
                    NotifyPropertyChanged("CIMPath");
                    break;
                case "Name":
                    NotifyPropertyChanged("Name");
                    break;
                case "IsVisible":
                    NotifyPropertyChanged("IsDisplayOnMapEnabled");
                    break;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // The player is destroyed on both paths, including finalization. Detaching from the
            // map member and disposing the camera transform run only from Dispose().
            Player?.Destroy();

            if (disposing)
            {
                if (StandaloneVideo != null)
                    ((PropertyChangedBase)StandaloneVideo).PropertyChanged -= StandaloneVideo_PropertyChanged;
                CameraTransform?.Dispose();
            }

            _disposed = true;
        }
    }
}
