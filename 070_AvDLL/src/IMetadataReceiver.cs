namespace AvDLL
{
    /// <summary>
    /// An interface for objects capable of receiving metadata.
    /// </summary>
    public interface IMetadataReceiver
    {
        /// <summary>
        /// Receives an array of metadata.
        /// </summary>
        /// <param name="entries">The metadata.</param>
        /// <param name="srcType">The type of source the metadata was received from.</param>
        /// <param name="metadataSource">The source of the metadata.</param>
        void Receive(MetaData[] entries, MetadataSourceType srcType, System.Object metadataSource);
    }
}
