using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using esriDataSourcesGDB;
using quaraRel;
using static ArcGIS.Core.Internal.Interop;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The module's core as its pieces call it: the module itself, the mapping module, the knowledge
    /// graph service, and the service calls the other pieces make through it (on the worker thread,
    /// COM failures translated).
    /// </summary>
    public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
    {
        #region Module and services

        /// <summary>
        /// The knowledge graph module (found once by its id, or set when the framework creates it).
        /// </summary>
        internal static KnowledgeGraphModule Current => GetModule();

        /// <summary>
        /// The mapping module as the knowledge graph code calls it (maps, map views, contents).
        /// </summary>
        internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

        /// <summary>
        /// The mapping module itself, for the members its internal interface does not carry.
        /// </summary>
        internal static MappingModule MappingModule => MappingModule.Current;

        /// <summary>
        /// The service is looked up once and cached. If Find returns null, the field stays null and
        /// the lookup repeats on the next access.
        /// </summary>
        internal static IKnowledgeGraphService KnowledgeGraphService
        {
            get
            {
                if (_knowledgeGraphService == null)
                {
                    _knowledgeGraphService = ServiceManager.Find<IKnowledgeGraphService>();
                }
                return _knowledgeGraphService;
            }
        }

        /// <summary>
        /// The service URI of the knowledge graph behind the user's current selection (empty when
        /// nothing matches).
        /// </summary>
        internal static Task<string> GetActiveKnowledgeGraphServiceURI(ClickedFrom clickedFrom) => Current.GetDataConnectionURI(clickedFrom);

        #endregion Module and services

        #region Knowledge Graph Service Access

        private static T KGService_Call<T>(Func<IKnowledgeGraphService, T> call)
        {
            ThrowOnWrongThread();
            try
            {
                return call(KnowledgeGraphService);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        internal static string[] KGService_GetAllLoadDataConfigNames(int repoID, string investigationURI) =>
            KGService_Call(s => s.GetAllLoadDataConfigNames(repoID, investigationURI));

        internal static bool KGService_AddLoadDataConfig(int repoID, string investigationURI, string loadDataConfigXML) =>
            KGService_Call(s => s.AddLoadDataConfig(repoID, investigationURI, loadDataConfigXML));

        internal static bool KGService_RemoveLoadDataConfig(int repoID, string investigationURI, string loadDataConfigName) =>
            KGService_Call(s => s.RemoveLoadDataConfig(repoID, investigationURI, loadDataConfigName));

        internal static bool KGService_AddQueryDefinition(int repoID, string investigationURI, string queryDefinitionXML) =>
            KGService_Call(s => s.AddQueryDefinition(repoID, investigationURI, queryDefinitionXML));

        internal static string[] KGService_GetAllFilteredFindPathsConfigNames(int repoID, string investigationURI) =>
            KGService_Call(s => s.GetAllFilteredFindPathsConfigNames(repoID, investigationURI));

        internal static string[] KGService_GetAllTypeInfoNames(int repoID, string investigationURI) =>
            KGService_Call(s => s.GetAllTypeInfoNames(repoID, investigationURI));

        internal static string KGService_GetTypeInfoXML(int repoID, string investigationURI, string typeName) =>
            KGService_Call(s => s.GetTypeInfoXML(repoID, investigationURI, typeName));

        internal static bool KGService_AddTypeInfo(int repoID, string investigationURI, string typeInfoXML) =>
            KGService_Call(s => s.AddTypeInfo(repoID, investigationURI, typeInfoXML));

        internal static bool KGService_UpdateTypeInfo(int repoID, string investigationURI, string typeInfoXML) =>
            KGService_Call(s => s.UpdateTypeInfo(repoID, investigationURI, typeInfoXML));

        internal static bool KGService_DeleteTypeInfo(int repoID, string investigationURI, string[] typeNames) =>
            KGService_Call(s => s.DeleteTypeInfo(repoID, investigationURI, typeNames));

        /// <summary>
        /// True when the name is a keyword of the query language of the investigation's workspace.
        /// </summary>
        internal static bool KGService_IsSQLKeyword(int repoID, string investigationURI, string name) =>
            KGService_Call(s => s.IsSqlKeywordForInvestigationWorkspace(repoID, investigationURI, name));

        /// <summary>
        /// The same keyword test without a workspace, callable from any thread.
        /// </summary>
        internal static bool KGService_IsSQLKeywordWithoutThreadCheck(string name)
        {
            try
            {
                return KnowledgeGraphService.IsSqlKeyword(name);
            }
            catch (COMException ex)
            {
                throw TranslateCOMException(ex);
            }
        }

        internal static bool KGService_CanAccessAssociatedPortal(string dataConnectionXML) =>
            KGService_Call(s => s.CanAccessWorkspace(dataConnectionXML));

        internal static bool KGService_UserCanEdit(string dataConnectionXML) =>
            KGService_Call(s => s.UserCanEdit(dataConnectionXML));

        internal static bool KGService_ServerVersionSupported(string dataConnectionXML) =>
            KGService_Call(s => s.ServerVersionSupported(dataConnectionXML));

        internal static bool KGService_SupportsSearch(string dataConnectionXML) =>
            KGService_Call(s => s.SupportsSearch(dataConnectionXML));

        internal static uint KGService_GetSupportedSearchTargets(string dataConnectionXML) =>
            KGService_Call(s => s.GetSupportedSearchTargets(dataConnectionXML));

        internal static esriGraphStoredProcedure[] KGService_SupportedStoredProcedures(string dataConnectionXML) =>
            KGService_Call(s => s.SupportedStoredProcedures(dataConnectionXML));

        /// <summary>
        /// Whether the graph keeps provenance; a failure of the service answers false.
        /// </summary>
        internal static bool KGService_GetSupportsProvenance_IgnoreExceptions(string dataConnectionXML)
        {
            try
            {
                return KGService_Call(s => s.GetSupportsProvenance(dataConnectionXML));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the graph keeps provenance, asked on the worker thread; a failure answers false.
        /// </summary>
        internal static Task<bool> GetSupportsProvenanceAsync_IgnoreExceptions(string dataConnectionXML) =>
            QueuedTask.Run(() => KGService_GetSupportsProvenance_IgnoreExceptions(dataConnectionXML));

        internal static bool KGService_CreateNewFileKnowledgeGraph(string folderPath, string fileName, string jsonProperties) =>
            KGService_Call(s => s.CreateNewFileKnowledgeGraph(folderPath, fileName, jsonProperties));

        internal static long KGService_CreateOrUpdateDisplayExpressionEngine(long cookieID, string expression, string dataConnectionXML, string typeName) =>
            KGService_Call(s => s.CreateOrUpdateDisplayExpressionEngine(cookieID, expression, dataConnectionXML, typeName));

        internal static string KGService_ExecuteDisplayExpression(long cookieID, IGraphNamedObjectValue graphNamedObjectValue) =>
            KGService_Call(s => s.ExecuteDisplayExpression(cookieID, graphNamedObjectValue));

        internal static void KGService_DeleteDisplayExpressionEngine(long cookieID) =>
            KGService_Call(s => { s.DeleteDisplayExpressionEngine(cookieID); return true; });

        #endregion Knowledge Graph Service Access
    }
}
