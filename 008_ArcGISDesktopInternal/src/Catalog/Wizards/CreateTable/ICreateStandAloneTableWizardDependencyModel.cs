/*
 * Asynchronous contract behind a create-table wizard. Creation, field, alter, domain and default
 * steps take their arguments as ordered string lists and return an IGPResult. Lookups return the
 * keyword lists, a field set and a name-uniqueness check.
 */
using System.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable
{
    public interface ICreateStandAloneTableWizardDependencyModel
    {
        /// <summary>
        /// Arguments arrive as a positional List&lt;string&gt;, so the list order is the only thing
        /// that tells the values apart.
        /// </summary>
        Task<IGPResult> CreateTable(List<string> argList, bool updateCatalog, bool addToMap);

        Task<IGPResult> CreateUnregisteredTable(List<string> argList, bool updateCatalog, bool addToMap);

        Task<INativePropertySet> GetFieldSetFromProjectItemAsync(ArcGIS.Desktop.Core.Item projectItem);

        Task<string[]> GetWorkspaceKeywordListAsync(ArcGIS.Desktop.Core.Item projectItem);

        Task<string[]> GetConfigKeywordListAsync(string connectionFileName);

        Task<IGPResult> CreateFields(List<string> addFieldArgs);

        Task<IGPResult> AlterFields(List<string> alterFieldArgs);

        Task<IGPResult> AddGlobalID(string workspacePath, string className, bool updateCatalog); 

        Task<bool> IsNameUniqueFromChildrenAsync(ArcGIS.Desktop.Core.Item projectItem, string proposedName);

        Task<IGPResult> AssignDomainAndDefaultsToFields(List<string> assignDomainAndDefaultsArgs);
    }
}
