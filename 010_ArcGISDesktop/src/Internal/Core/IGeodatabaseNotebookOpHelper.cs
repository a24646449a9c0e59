/*
 * Adds and opens a new notebook; the path argument defaults to null.
 */
namespace ArcGIS.Desktop.Internal.Core {
    using System.Threading.Tasks;

    public interface IGeodatabaseNotebookOpHelper {
        Task AddOpenNewNotebook(string path = null);
    }
}
