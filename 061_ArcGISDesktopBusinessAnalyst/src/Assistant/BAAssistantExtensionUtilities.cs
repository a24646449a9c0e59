/*
 * Searches the active Business Analyst data source for variables matching a text query and returns
 * them as assistant-ready variables. The data source settings are resolved on a QueuedTask first,
 * then passed to the data browser search; results are de-duplicated by field alias and
 * description, ranked by similarity and trimmed to a limit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Assistant
{
    internal class BAAssistantExtensionUtilities
    {
        internal static async Task<List<AIDataCollectionVariable>> SearchVariablesAsync(
            string searchText,
            bool useSemanticSearch,
            int limit = 50)
        {
            // The environment value selects the data source, and the settings built from it are
            // what the search call needs, so this lookup must finish before searching.
            var settings = await QueuedTask.Run(() =>
            {
                var envvalue = BAServicesManager.Instance.DataSourceService.GetDataSourceEnvironmentValue();
                var dataSource = BAServicesManager.Instance.DataSourceService.GetDataSource(envvalue);
                return DataSourceSettingsTools.CreateFromDataSourceInfo(dataSource);
            });
            // Distinct keeps the first item of each alias and description pair, in search order,
            // before any ranking happens.
            var collection = (await DataBrowserApi.SearchVariablesAsync(settings, searchText, useSemanticSearch))
                .ToList()
                .Distinct(new VariableComparer());
            if (collection == null || !collection.Any())
            {
                return null;
            }
            var result = new List<AIDataCollectionVariable>();
            // Ranking happens after de-duplication, so 120 distinct hits with the default limit of
            // 50 yield the 50 highest similarities.
            foreach (var item in collection.OrderByDescending(v => v.Similarity).Take(limit))
            {
                // Each result carries the alias as its display text and the full ID string.
                result.Add(new AIDataCollectionVariable(item.Alias, item.ID.FullId));
            }
            return result;
        }

        private class VariableComparer : IEqualityComparer<IItem>
        {
            public bool Equals(IItem x, IItem y)
            {
                var (xalias, xdescription) = GetAliasAndDescription(x);
                var (yalias, ydescription) = GetAliasAndDescription(y);
                return xalias == yalias && xdescription == ydescription;
            }

            public int GetHashCode(IItem obj)
            {
                var (alias, description) = GetAliasAndDescription(obj);
                // Concatenating alias and description gives equal items equal hashes, which
                // Distinct needs to group them.
                return (alias + description).GetHashCode();
            }

            private (string, string) GetAliasAndDescription(IItem item)
            {
                // The comparison reads the alias and description from the DCField's FieldInfo, so
                // it assumes each item's Data is a DCField.
                var alias = (item.Data as DCField).FieldInfo.alias;
                var description = (item.Data as DCField).FieldInfo.description;
                return (alias, description);
            }
        }
    }
}
