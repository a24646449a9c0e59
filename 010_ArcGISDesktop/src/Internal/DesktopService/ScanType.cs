namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// The first four have the implicit values 0 to 3; reordering them renumbers them. The
    /// modifiers after them are single bits, combined with one of those (a fast scan of files only),
    /// and the scans of the folder scanner's STM queries and the catalog's browses stand apart.
    /// </summary>
    public enum ScanType
    {
        /// <summary>
        /// Zero, so an unset ScanType means normal.
        /// </summary>
        normal,
        raw,
        foldersOnly,
        superRaw,
        ScanFast = 0x10,
        FilesOnly = 0x20,
        STMNormal = 0x100,
        STMSingleLayerFile = 0x200,
        STMTab = 0x400,
        /// <summary>
        /// The catalog's folder browses: files identified when asked for, identified at once, or
        /// listed without identification (a file browse). The folder scanner runs them as normal scans.
        /// </summary>
        OnDemand = 0x800,
        Proactive = 0x1000,
        BrowseFiles = 0x2000
    }

    /// <summary>Which entries a folder query leaves out: hidden ones, the system's (super hidden) ones, or none.</summary>
    [System.Flags]
    public enum HiddenType
    {
        Normal = 0,
        Hidden = 1,
        SuperHidden = 2
    }
}
