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
        Success = 10,
        /// <summary>No message has been set yet.</summary>
        Unknown = 11,
        /// <summary>A check or an operation failed.</summary>
        Fail = 12,
        /// <summary>An operation ended in an exception.</summary>
        Exception = 13,
        /// <summary>An error that makes the page showing it invalid.</summary>
        NotifyError = 14,
        /// <summary>A message telling of a success.</summary>
        SuccessMessage = 15,
        /// <summary>A check is running; no result yet.</summary>
        Validating = 16,
        /// <summary>Something the user should look at before going on.</summary>
        Alert = 17,
        /// <summary>A hint on what the user may do.</summary>
        Hint = 18,
        /// <summary>No message: the operation was cancelled or needs none.</summary>
        Cancel = 19,
        /// <summary>A notice for the user's information.</summary>
        Notice = 20,
        /// <summary>A warning (the other name of Warning).</summary>
        Exclamation = Warning,
        /// <summary>A message that only needs to be acknowledged (the other name of OK).</summary>
        OKOnly = OK,
        /// <summary>A message that only needs to be acknowledged (the steps' name of OK).</summary>
        Ok = OK,
        /// <summary>A question for the user (the other name of Confirmation).</summary>
        Question = Confirmation,
        /// <summary>An error that stops the operation (the other name of Error).</summary>
        Stop = Error
    }
}
