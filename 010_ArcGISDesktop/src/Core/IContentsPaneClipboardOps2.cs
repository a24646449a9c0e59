using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Clip board operation interface for the contents pane
    /// </summary>
    public interface IContentsPaneClipboardOps2
    {
        /// <summary>
        /// Determines whether copy path operation is allowed
        /// </summary>
        /// <returns>True if copy path is allowed</returns>
        Task<bool> CanCopyPathAsync();
        /// <summary>
        /// Returns a Task that would eventually contain the FullPath value from the ProjectItem
        /// </summary>
        Task<string> CopyPathAsync();
    }
}
