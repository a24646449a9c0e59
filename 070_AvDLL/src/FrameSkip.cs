using System;

namespace AvDLL
{
    /// <summary>
    /// Specifies flags designating skipping behaviors for frames.
    /// <para/>
    /// <b>SKIP_NONE      </b> Specifies that no frames should be skipped, and all frames should be rendered.
    /// <para/>
    /// <b>SKIP_NONKEY    </b> Specifies that all non-key frames (such as B- or P-frames) should be skipped when rendering.
    /// </summary>
    [Flags]
    public enum FrameSkip
    {
        /// <summary>
        /// Zero means no flags set, so it cannot be tested with HasFlag.
        /// </summary>
        SKIP_NONE = 0,
        /// <summary>
        /// Bit 1 is used, leaving bit 0 free.
        /// </summary>
        SKIP_NONKEY = 0b0010,
        /// <summary>The names another version of the player gives: skip nothing, or any frame that is not a key frame.</summary>
        None = SKIP_NONE,
        Any = SKIP_NONKEY,
        /// <summary>A further name for skipping every frame that is not a key frame.</summary>
        KeyFrameOnly = SKIP_NONKEY,
    }
}
