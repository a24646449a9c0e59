/*
 * Declares a contract that exposes a single read-only Uri string.
 */
namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    internal interface IUri
    {
        #region Public properties

        string Uri { get; }

        #endregion Public properties
    }
}
