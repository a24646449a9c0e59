namespace AvDLL
{
    /// <summary>
    /// An interface for objects capable of receiving playback/video state notifications.
    /// </summary>
    public interface IStateReceiver
    {
        /// <summary>
        /// Receives states from the video loaded into the Annotator.  Often distinct from any individual video.
        /// </summary>
        /// <param name="state">The <see cref="PlaybackState"/> being notified.</param>
        void Receive(PlaybackState state);
    }
}
