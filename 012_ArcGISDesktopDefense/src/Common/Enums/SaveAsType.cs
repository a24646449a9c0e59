namespace ArcGIS.Desktop.Defense.Common.Enums
{
    /// <summary>
    /// Defines supported output formats for exporting clearing grid geometries.
    /// </summary>
    public enum SaveAsType
    {
        /// <summary>
        /// FileGDB starts at one, so Shapefile is two and KML three; zero is no member.
        /// </summary>
        FileGDB =1,
        Shapefile,
        KML
    }
}
