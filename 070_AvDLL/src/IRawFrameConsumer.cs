using System;
using System.Linq;

namespace AvDLL
{
    /// <summary>
    /// An interface for handling raw unprocessed frames, such as those from a secondary video track in a data stream.
    /// </summary>
    public interface IRawFrameConsumer
    {
        /// <summary>
        /// Receives a pointer to an AVFrame structure.
        /// </summary>
        /// <param name="framePtr">The pointer to the frame.</param>
        void RawFrame(IntPtr framePtr);
    }
}
