namespace ArcGIS.Desktop.Internal.Framework.Controls
{
    /// <summary>
    /// Type of the message.
    /// </summary>    
    public enum MessageType
    {
        /// <summary>
        /// Error message type.
        /// </summary>
        Error = 0,
        /// <summary>
        /// Warning message type.
        /// </summary>
        Warning = 1,
        /// <summary>
        /// Confirmation message type.
        /// </summary>
        Confirmation = 2,
        /// <summary>
        /// Information message type.
        /// </summary>
        Information = 3,
        /// <summary>
        /// Lock message type.
        /// </summary>
        Lock = 4,
        /// <summary>
        /// None message type.
        /// </summary>
        None = 5,
        /// <summary>
        /// A message that only needs to be acknowledged (OK).
        /// </summary>
        OK = 6,
        /// <summary>
        /// A tip.
        /// </summary>
        Tip = 7,
        /// <summary>
        /// A critical error.
        /// </summary>
        Critical = 8,
        /// <summary>
        /// Information message type (the other name of Information).
        /// </summary>
        Info = Information,
        /// <summary>
        /// An error that only needs to be acknowledged (OK).
        /// </summary>
        Error_OK = 9,
        /// <summary>
        /// Success message type.
        /// </summary>
        Success = 10
    }
}
