using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
    /// <summary>
    /// Internal interface for ProjectItems Indexing 
    /// </summary>
    public interface IInternalProjectItemIndex
    {
        /// <summary>
        /// Updates the index item with the specified iteminfo value
        /// </summary>
        /// <param name="orgIIV"></param>
        /// <param name="newIIV"></param>
        /// <returns></returns>
        Task Update(ItemInfoValue orgIIV, ItemInfoValue newIIV);
    }
}
