namespace AvDLL
{
    /// <summary>
    /// Specifies the usage of a track.
    /// <para/>
    /// <b>NONE  </b> Specifies that the track is not in use.
    /// <para/>
    /// <b>VIDEO </b> Specifies that the track contains video.
    /// <para/>
    /// <b>KLV   </b> Specifies that the track contains KLV metadata.
    /// </summary>
    public enum TrackType
    {
        /// <summary>
        /// NONE is -1 so an unused track is distinct from VIDEO at zero.
        /// </summary>
        NONE = -1,
        VIDEO = 0,
        KLV = 1,
        /// <summary>The name another version of the player gives the video track.</summary>
        Video = VIDEO,
    }

    /// <summary>
    /// Audio properties of the current track.
    /// </summary>
    public interface IAudioInfo
    {
        /// <summary>
        /// Gets the number of audio channels of the current track.
        /// </summary>
        int Channels { get; }

        /// <summary>
        /// Gets the number of bits per sample of the current audio.
        /// </summary>
        int BitsPerSample { get; }

        /// <summary>
        /// Gets the sample rate of the current audio.
        /// </summary>
        int SampleRate { get; }
    }
}
