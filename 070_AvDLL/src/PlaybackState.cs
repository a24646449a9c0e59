using System;

namespace AvDLL
{
    /// <summary>
    /// Defines the PlaybackState flags, which collectively describe the annotator's current playback state.
    /// </summary>
    [Flags]
    public enum PlaybackState
    {
        /// <summary>
        /// Single-bit values, so several states can be set together.
        /// </summary>
        PLAYBACK_NONE = 0x00,           // Nothing
        PLAYBACK_UNLOADED = 0x01,       // Nothing loaded, may be attempting to load
        PLAYBACK_STOPPED = 0x02,        // Playback Stopped/Buffering
        PLAYBACK_PAUSED = 0x04,         // Playback Paused
        PLAYBACK_PLAYING = 0x08,        // Playback In Progress 
        /// <summary>
        /// Can combine with a transport state such as PLAYING.
        /// </summary>
        PLAYBACK_SCALED = 0x10,         // Annotated frames scaled as needed
        PLAYBACK_DISCONNECTED = 0x20,   // Server/Service is unreachable/disconnected
        /// <summary>
        /// Set at the end of a clip alongside other state bits.
        /// </summary>
        PLAYBACK_EOM = 0x40,            // Marks the end of a clip
        /// <summary>
        /// The names another version of the player gives the same states.
        /// </summary>
        Stopped = PLAYBACK_STOPPED,
        Paused = PLAYBACK_PAUSED,
        Playing = PLAYBACK_PLAYING,
        Disconnected = PLAYBACK_DISCONNECTED,
        EndOfFile = PLAYBACK_EOM,
        /// <summary>
        /// Playing, in either direction: this player's state tells no direction, so both are PLAYING.
        /// </summary>
        Forward = PLAYBACK_PLAYING,
        Reverse = PLAYBACK_PLAYING,
        /// <summary>
        /// A stop that the other version reports apart from Stopped; this player's native state never sets it.
        /// </summary>
        Stop = 0x80,
        /// <summary>
        /// The other version's names for the load and connection states: Null is no state, Loading is
        /// UNLOADED (may be attempting to load), Connecting is DISCONNECTED (server unreachable).
        /// </summary>
        Null = PLAYBACK_NONE,
        Loading = PLAYBACK_UNLOADED,
        Connecting = PLAYBACK_DISCONNECTED,
        /// <summary>
        /// States the other version reports that this player's native state never sets.
        /// </summary>
        Seeking = 0x100,
        Recording = 0x200,
    }
}
