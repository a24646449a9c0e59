namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Implicit values 0 to 3; reordering members renumbers them.
    /// </summary>
    public enum ScanType
    {
        /// <summary>
        /// Zero, so an unset ScanType means normal.
        /// </summary>
        normal,
        raw,
        foldersOnly,
        superRaw
    }
}
