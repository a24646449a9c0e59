using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// Information for a deep learning model.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[StructLayout(LayoutKind.Sequential)]
	public struct DeepLearningModelInfo
	{
		/// <summary>
		/// Name of the model.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)] public string Name;

		/// <summary>
		/// File system path to the model.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)] public string Path;

		/// <summary>
		/// Auto detector model file system path.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)] public string AutoDectorModelPath;

		/// <summary>
		/// The frequency of deep learning use in Auto Detect mode. 0 disables the detector.
		/// </summary>
		public int AutoDetectInterval;

		/// <summary>
		/// Minimum confidence value of the deep learning object classification for Auto Detect mode.
		/// </summary>
		public float AutoDetectMinConfidence;

		/// <summary>
		/// True if deep learning is performed on every frame to perform the failure detection process.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)] public bool DetectTrackFailureEnable;

		/// <summary>
		/// Enables the use of model inference to find new objects.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)] public bool RecoverTrackEnable;

		/// <summary>
		/// Counts how many frames the deep learning model uses when performing tracked failure detection.
		/// </summary>
		public int DetectTrackFailureInterval;

		/// <summary>
		/// Minimum confidence value of the deep learning object classification used to generate new tracks.
		/// </summary>
		[MarshalAs(UnmanagedType.R4)] public float RecoverTrackConfidenceLevel;

		/// <summary>
		/// The percentage of overlap between tracker representations to blend two tracks into one. This value
		/// blends two tracks (IOU algorithm) when a new track is being added to the list of tracked objects.
		/// </summary>
		[MarshalAs(UnmanagedType.R4)] public float RecoverTrackIOULevel;

		/// <summary>
		/// The minimum number of pixels the axis aligned tracker must have for it to be displayed.
		/// </summary>
		public int MinObjectSize;

		/// <summary>
		/// Specifies the maximum queue size of the historical tracked statuses for trackers.
		/// </summary>
		public int StatusQueueSize;

		/// <summary>
		/// Specifies the maximum framerate used by deep learning predictions to auto detect objects.
		/// </summary>
		public int MaxSearchInterval;
	}
}
