using System;

namespace AvDLL
{
    /// <summary>
    /// An interface to a statistical property holder.
    /// </summary>
    public interface IStatisticalWindow
    {
        /// <summary>
        /// The duration, in milliseconds for which stats are being measured.
        /// </summary>
        int Time { get; set; }

        /// <summary>
        /// The count of frames during the measurement window.
        /// </summary>
        int Frames { get; set; }
    }

    /// <summary>
    /// An interface to information about a track.
    /// </summary>
    public interface ITrackInfo
    {
        /// <summary>
        /// Gets the usage of the track.
        /// </summary>
        TrackType Type { get; }
    }
}
