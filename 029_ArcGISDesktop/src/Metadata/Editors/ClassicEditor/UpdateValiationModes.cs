using System.Windows.Threading;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor
{
    /// <summary>
    /// Selects whether editor pages are committed before control changes are validated; the enum's
    /// own name is spelled as it stands.
    /// </summary>
    internal enum UpdateValiationModes
    {
        /// <summary>
        /// indicates we need to commit pages to validate control changes
        /// </summary>
        CommitPages,
        /// <summary>
        /// indicates pages are not committed before validating control changes
        /// </summary>
        NoCommit,
    }
}
