using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.MotionImagery.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.MotionImagery.PlugIns;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// Player of a video stream with KLV metadata: besides the KLV player it takes the frames' times
	/// and the overlay graphics that the native video receiver reports, and it holds the video's own
	/// plug-ins (the window box).
	/// </summary>
	public class VideoPlayerInternal : KLVPlayerInternal, IVideoReceiver, IKLVLocalSetReceiver
	{
		#region Constructors

		public VideoPlayerInternal(string mapURI, StandaloneVideo video, CIMGenericView cimView) : base(mapURI, video, cimView)
		{
		}

		#endregion Constructors

		#region Methods

		protected override IPlayerService FindPlayerService() => ServiceManager.Find<IVideoPlayerService>() as IPlayerService;

		#endregion Methods

		#region Properties

		internal IVideoPlayer VideoPlayer => _player as IVideoPlayer;

		/// <summary>
		/// The overlay graphics drawn over the frame (the control shows them in an Image); null until
		/// the first graphics arrive.
		/// </summary>
		public ImageSource Graphics
		{
			get => _graphics;
			private set => SetProperty(ref _graphics, value);
		}

		public Size FrameSize
		{
			get => _frameSize;
			private set => SetProperty(ref _frameSize, value);
		}

		/// <summary>
		/// The elements of the transform that turns the north arrow to the frame's north.
		/// </summary>
		public double[] NorthArrowTransform
		{
			get => _northArrowTransform;
			private set => SetProperty(ref _northArrowTransform, value);
		}

		public float Brightness { get; private set; }

		public float Contrast { get; private set; }

		public float Saturation { get; private set; }

		public float Gamma { get; private set; }

		#endregion Properties

		#region IVideoReceiver

		void IVideoReceiver.UpdateFrameDisplay(int width, int height) =>
			RunOnUI(() => FrameSize = new Size(width, height));

		void IVideoReceiver.UpdateTime(TimeInfo time, bool isKeyFrame) => UpdateTime(time, typeof(VideoPlayerInternal));

		/// <summary>
		/// The buffer holds the graphics' premultiplied BGRA pixels; it is copied before the call
		/// returns, since the native side reuses it.
		/// </summary>
		void IVideoReceiver.UpdateGraphics(int x, int y, int width, int height, nint buffer, int stride)
		{
			if (width <= 0 || height <= 0 || buffer == 0) { return; }
			var pixels = new byte[stride * height];
			Marshal.Copy(buffer, pixels, 0, pixels.Length);
			RunOnUI(() =>
			{
				var bitmap = BitmapSource.Create(width, height, 96, 96, PixelFormats.Pbgra32, null, pixels, stride);
				bitmap.Freeze();
				Graphics = bitmap;
			});
		}

		void IVideoReceiver.UpdateNorthArrowTransform(double[] elements) => RunOnUI(() => NorthArrowTransform = elements);

		void IVideoReceiver.EnhancementUpdated(float brightness, float contrast, float saturation, float gamma)
		{
			Brightness = brightness;
			Contrast = contrast;
			Saturation = saturation;
			Gamma = gamma;
			NotifyPropertyChanged(nameof(Brightness));
		}

		private static void RunOnUI(Action action)
		{
			if (Application.Current?.Dispatcher is { } dispatcher && !dispatcher.CheckAccess())
			{
				dispatcher.InvokeAsync(action);
				return;
			}
			action();
		}

		#endregion IVideoReceiver

		#region KLV Local Sets

		public event EventHandler<KLVPublishedEventArgs> KLV0102Published;

		public event EventHandler<KLVPublishedEventArgs> KLV0601Published;

		void IKLVLocalSetReceiver.Publish0102(INativePropertySet klv) => KLV0102Published?.Invoke(this, new KLVPublishedEventArgs(klv));

		void IKLVLocalSetReceiver.Publish0601(INativePropertySet klv) => KLV0601Published?.Invoke(this, new KLVPublishedEventArgs(klv));

		#endregion KLV Local Sets

		#region Object Tracking

		internal ObjectTracking.VideoObjectTracker VideoObjectTracker => _videoObjectTracker ??= new ObjectTracking.VideoObjectTracker(VideoPlayer, this);
		private ObjectTracking.VideoObjectTracker _videoObjectTracker;

		/// <summary>
		/// While on, the pane hands clicks and boxes drawn on the video to the tracker's tool; in move
		/// mode a box moves the selected object.
		/// </summary>
		internal bool IsObjectTrackingToolEnabled
		{
			get => _isObjectTrackingToolEnabled;
			private set => SetProperty(ref _isObjectTrackingToolEnabled, value);
		}

		internal bool IsObjectTrackingMoveMode { get; private set; }

		internal void ToggleObjectTrackingTool(bool isMove)
		{
			IsObjectTrackingMoveMode = isMove;
			IsObjectTrackingToolEnabled = true;
		}

		internal void DisableIsObjectTrackingTool()
		{
			IsObjectTrackingMoveMode = false;
			IsObjectTrackingToolEnabled = false;
		}

		#endregion Object Tracking

		#region Plugins

		internal WindowBoxPlugIn WindowBoxPlugIn => _pluginWindowBox ??= new WindowBoxPlugIn(this);
		private WindowBoxPlugIn _pluginWindowBox;

		/// <summary>
		/// Turns the native player's window box on or off.
		/// </summary>
		internal Task EnableWindowBox(bool enabled) => BackgroundTask.Run(() =>
		{
			try { VideoPlayer?.EnableExcludeWindowbox(enabled); }
			catch (COMException) { }
		}, BackgroundProgressor.None);

		#endregion Plugins

		#region Private Data Members

		private ImageSource _graphics;
		private Size _frameSize;
		private double[] _northArrowTransform;
		private bool _isObjectTrackingToolEnabled;

		#endregion Private Data Members
	}
}
