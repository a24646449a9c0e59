namespace ServiceContracts
{
    /// <summary>
    /// Determines the type of application logger that will be used with the address.
    /// The Main value indicates that the object will be the default logger.
    /// Addtional named values will configure the message output to a data pane box with the
    /// same name as the value.
    /// </summary>
    internal enum ApplicationLoggerType : int
    {
        /// <summary>
        /// Values are explicit integers, so each name keeps its number even if entries are
        /// reordered.
        /// </summary>
        Main=0,
        Task = 1,
        Inspection =2
    }
}
