namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.Common
{
    /// <summary>
    /// Separators used to build and split identifiers
    /// </summary>
    public class Splitters
    {
        /// <summary>
        /// Separator placed before a suffix
        /// </summary>
        public const string SuffixSplitter = "_";

        /// <summary>
        /// Separator between parts of an identifier
        /// </summary>
        public const string IdSplitter = ".";
    }
}
