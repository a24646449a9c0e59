namespace AvDLL
{
    /// <summary>
    /// An interface for the annotator that provides it a way to enable filtering and receive metadata based on keys.
    /// </summary>
    public interface IParsedReceiver : IDataReceiver
    {
        /// <summary>
        /// Delivers parsed entries rather than the raw bytes of the base Receive.
        /// </summary>
        void Receive(KLVData[] entries);
    }

    /// <summary>
    /// An interface to the playback position of the current media.
    /// </summary>
    public interface IPositionInfo
    {
        /// <summary>
        /// Gets the start position.
        /// </summary>
        long Start { get; }

        /// <summary>
        /// Gets the end position.
        /// </summary>
        long End { get; }

        /// <summary>
        /// Gets the current position.
        /// </summary>
        long Current { get; }
    }
}
