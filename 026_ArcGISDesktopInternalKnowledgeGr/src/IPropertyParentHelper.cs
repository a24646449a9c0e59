/*
 * Contract that a property grid's parent view model fulfils, giving child rows edit and provenance
 * flags, the data connection, instance properties and a search manager.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Because this extends ISupportAdvancedDataGridFocus, each implementer must also supply
    /// CurrentFocusIndex and UpdateFocus.
    /// </summary>
    public interface IPropertyParentHelper : ISupportAdvancedDataGridFocus
    {
        bool CanShowProvenance { get; }
        bool IsTextWrapChecked { get; set; }
        bool UserCanEdit { get; }
        CIMWorkspaceConnection DataConnection { get; }
        string InvestigationCimPath { get; }
        List<InstanceProperty> GetInstanceProperties();
        List<QueryResultValue_NamedObject> DistinctNamedObjectList();
        /// <summary>
        /// This returns a task, so callers must await the reserved-name check before they accept a
        /// name.
        /// </summary>
        Task<bool> IsReservedPropertyName(string name);
        string GetDataModelProvenanceTypeName();
        ProvenanceSourceType? GetProvenanceSourceType();
        EntitySearchManager SearchManager {get;}
        string DocumentEntityTypeName { get; }
        string ProvenancePropertyName_SourceType { get; }
        bool IsProvenanceInstanceSelected { get; }
        KnowledgeGraphViewDetailsControlVM KnowledgeGraphViewDetailsControlVM { get; }
        System.Collections.ObjectModel.ObservableCollection<string> SourceTypeValues { get; set; }

        void ResetSourceValue();
    }
}
