namespace AvDLL
{
    /// <summary>
    /// An interface for objects capable of receiving annotation byte formatted messages.
    /// </summary>
    public interface IAnnotationReceiver
    {
        /// <summary>
        /// Receives annotations.
        /// </summary>
        /// <param name="type">The type of message, see AnnotationEventType.</param>
        /// <param name="data">A list of annotations in raw byte array format.</param>
        void Receive(AnnotationEventType type, AnnotationData[] data);
    }
}
