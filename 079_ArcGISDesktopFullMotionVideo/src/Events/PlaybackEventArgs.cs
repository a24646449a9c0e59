using System;

namespace ArcGIS.Desktop.FullMotionVideo.Events
{
	#region PlaybackEventArgs class

	/// <summary>
	/// EventArgs for PlaybackEvent
	/// </summary>
	/// <seealso cref="EventArgs" />
	internal sealed class PlaybackEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PlaybackEventArgs" /> class.
		/// </summary>
		/// <param name="type">The playback type that fired the event.</param>
		public PlaybackEventArgs(PlaybackEventType type)
		{
			Type = type;
		}

		/// <summary>
		/// A rate event is always a Play event. Time and IsPrecise keep their defaults here.
		/// </summary>
		public PlaybackEventArgs(double rate)
		{
			Rate = rate;
			Type = PlaybackEventType.Play;
		}

		/// <summary>
		/// A time event is always a Seek event, and Rate stays at 1.0.
		/// </summary>
		public PlaybackEventArgs(TimeSpan time, bool isPrecise)
		{
			Time = time;
			IsPrecise = isPrecise;
			Type = PlaybackEventType.Seek;
		}

		public PlaybackEventType Type { get; private set; }
		/// <summary>
		/// Rate defaults to 1.0 (normal speed) for non-Play events, so readers never see 0.
		/// </summary>
		public double Rate { get; set; } = 1.0;
		public TimeSpan Time { get; set; } = TimeSpan.Zero;
		public bool IsPrecise { get; set; }
	}

	#endregion PlaybackEventArgs class
}
