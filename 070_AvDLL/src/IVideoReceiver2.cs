namespace AvDLL
{
    /// <summary>
    /// An interface for objects notified when a video frame is available.
    /// </summary>
    public interface IVideoReceiver2
    {
        /// <summary>
        /// Notifies that a frame is ready.
        /// </summary>
        void FrameReady();
    }
}
