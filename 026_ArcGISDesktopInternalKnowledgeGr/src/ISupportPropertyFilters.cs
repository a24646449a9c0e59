/*
 * Exposes a type's property filters, with flags for whether filters exist and whether they have
 * errors, plus an async refresh.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;

using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportPropertyFilters
    {
        public string Type { get; }
        public bool HasPropertyFilters { get; }
        public bool HasPropertyFilterErrors { get; }
        public ObservableCollection<PropertyFilterInfoModel> PropertyFilters { get; }

        /// <summary>
        /// The flag chooses whether existing property filters are restored during the update.
        /// </summary>
        public Task UpdatePropertyInfosAsync(bool restorePropertyFilters);
    }
}
