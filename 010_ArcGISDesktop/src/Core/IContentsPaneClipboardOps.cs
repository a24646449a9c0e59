using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Clip board operation interface for the contents pane
    /// </summary>
    public interface IContentsPaneClipboardOps
    {
        /// <summary>
        /// Determines whether copy operation is allowed
        /// </summary>
        /// <returns>True if copy is allowed</returns>
        Task<bool> CanCopyAsync();
        /// <summary>
        /// Determines whether cut operation is allowed
        /// </summary>
        /// <returns>True if cut is allowed</returns>
        Task<bool> CanCutAsync();
        /// <summary>
        /// Determines whether delete operation is allowed
        /// </summary>
        /// <returns>True if delete is allowed</returns>
        Task<bool> CanDeleteAsync();
        /// <summary>
        /// Determines whether paste operation is allowed
        /// </summary>
        /// <returns>True if paste is allowed</returns>
        Task<bool> CanPasteAsync();
        /// <summary>
        /// Determines whether paste-special operation is allowed
        /// </summary>
        /// <returns>True if paste-special is allowed</returns>
        Task<bool> CanPasteSpecialAsync();
        /// <summary>
        /// Determines whether duplicate operation is allowed
        /// </summary>
        /// <returns>True if duplicate is allowed</returns>
        Task<bool> CanDuplicateAsync();
        /// <summary>
        /// Copy selected items
        /// </summary>
        /// <returns></returns>
        Task CopyAsync();
        /// <summary>
        /// Cut selected items
        /// </summary>
        /// <returns></returns>
        Task CutAsync();
        /// <summary>
        /// Delete selected items
        /// </summary>
        /// <returns></returns>
        Task DeleteAsync();
        /// <summary>
        /// Paste selected items
        /// </summary>
        /// <returns></returns>
        Task PasteAsync();
        /// <summary>
        /// Paste special a selected item
        /// </summary>
        /// <returns></returns>
        Task PasteSpecialAsync();
        /// <summary>
        /// Duplicate selected items
        /// </summary>
        /// <returns></returns>
        Task DuplicateAsync();
    }
}
