namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Lets the host cancel a report that is being written: the host hands one in, and the writers
    /// ask it between rows.
    /// </summary>
    public interface IBAReportingCancelTrackerManaged
    {
        /// <summary>
        /// Throws when the host has asked to cancel.
        /// </summary>
        void CheckCancelAndThrow();
    }
}
