namespace ArcGIS.Desktop.Internal.Framework.Controls
{
    /// <summary>
    /// Describes severity of a system's response to the error.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// High severity assumes "no save0 - no process flow".
        /// </summary>
        High = 0,
        /// <summary>
        /// Low severity means that error isn't breakable.
        /// </summary>
        Low,
        /// <summary>
        /// No error.
        /// </summary>
        None,
        /// <summary>
        /// A notice that only informs.
        /// </summary>
        Information,
        /// <summary>
        /// A notice that only informs (the other name of Information).
        /// </summary>
        Info = Information
    }
}
