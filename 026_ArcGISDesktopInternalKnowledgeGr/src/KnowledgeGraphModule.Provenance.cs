using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The provenance page's commands: the property a provenance record is about selected on the
    /// properties page, and the sources of the selected records listed in the view.
    /// </summary>
    public sealed partial class KnowledgeGraphModule
    {
        private static IEnumerable<QueryResultValue_EntityProvenance> ProvenanceRecords(IEnumerable<InstanceProvenance> provenances)
        {
            return provenances.Select(p => p?.NamedObject?.QrValue as QueryResultValue_EntityProvenance).Where(p => p != null);
        }

        /// <summary>The properties page shows the property the first selected provenance record is about.</summary>
        internal static void SelectProperty(ProvenanceDetailsPage page)
        {
            var details = page?.Parent;
            var propertyName = ProvenanceRecords(page?.SelectedProvenances ?? Enumerable.Empty<InstanceProvenance>())
                .Select(p => p.PropertyName).FirstOrDefault(name => !string.IsNullOrEmpty(name));
            if (details == null || propertyName == null)
                return;
            details.PropertiesDetailsPage.SetSelectedPropertiesFromProvenance(propertyName);
            details.SelectedPanelHeaderIndex = 3;
        }

        /// <summary>The view lists the sources (source and source type) of the given provenance records.</summary>
        internal static Task SelectProvenanceSource(CIMWorkspaceConnection dataConnection, List<InstanceProvenance> provenances, ProvenanceDetailsPage page)
        {
            var sources = ProvenanceRecords(provenances ?? new List<InstanceProvenance>())
                .Select(p => Tuple.Create(p.Source, p.SourceType, (QueryResultValue_NamedObject)p)).ToList();
            if (sources.Count > 0)
                page?.Parent?.KnowledgeGraphViewVM?.GraphContent?.SelectProvenanceSources(sources);
            return Task.CompletedTask;
        }
    }
}

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public sealed partial class KnowledgeGraphModule
    {
        /// <summary>
        /// The fields view of a type (the provenance type, from the load table's schema command) of
        /// the active load table's knowledge graph opens.
        /// </summary>
        internal async Task OpenFieldsViewForLoadDataAsync(string typeName)
        {
            try
            {
                var view = (ArcGIS.Desktop.Framework.FrameworkApplication.Panes.ActivePane as LoadTableViewModel)?.AssociatedKnowledgeGraph;
                if (view == null || string.IsNullOrEmpty(typeName))
                    return;
                var dataConnection = view.DataConnection;
                var serviceURI = Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(dataConnection);
                var item = new ESRI.ArcGIS.ItemIndex.ItemInfoValue
                {
                    type = KnowledgeGraphConstants.IIV_KnowledgeGraphItemType, typeID = KnowledgeGraphConstants.KnowledgeGraphEntityTypeID,
                    name = typeName, title = typeName, guid = Guid.NewGuid().ToString().ToUpper(),
                    url = serviceURI, catalogPath = serviceURI, isContainer = KnowledgeGraphConstants.IIV_false,
                    propertyNames = $"{KnowledgeGraphConstants.IIV_graphName},{KnowledgeGraphConstants.IIV_investigationURI}",
                    propertyValues = $"{view.GraphName},{view.InvestigationCimPath}",
                    workspaceFactoryID = Utilities.DataConnectionHelper.GetWorkspaceConnectionFromKGDataConnection(dataConnection)?.WorkspaceFactory.ToString()
                };
                await DesignView.OpenFieldsViewFromItemAsync(item);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine($"{nameof(OpenFieldsViewForLoadDataAsync)} - {ex.Message}");
            }
        }
    }
}
