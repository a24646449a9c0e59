using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The results' table view mode and the ribbon states that follow their selection: select all while
  /// some selectable value is not selected yet, and the provenance states of the selection.
  /// </summary>
  public partial class QueryResultsManager
  {
    /// <summary>Whether the table shows all records or only the selected ones.</summary>
    public TableViewMode ViewMode { get; set; } = TableViewMode.eAllRecords;

    public Task UpdateSelectAllState()
    {
      SetPaneState(KnowledgeGraphConstants.CanSelectAllIvState, SelectableValues().Any(value => !value.IsSelected));
      return Task.CompletedTask;
    }

    public Task UpdateSelectionStates()
    {
      SetSelectionContainsOnlyProvenanceRecordsRelatedState(KnowledgeGraphConstants.SelectionContainsOnlyProvenanceRecordsState);
      SetSelectionContainsOnlyProvenanceRecordsRelatedState(KnowledgeGraphConstants.IvSelectionContainsOnlyProvenanceRecordsState);
      SetSelectionContainsOnlyProvenanceSourceRowsState(KnowledgeGraphConstants.SelectionContainsOnlyProvenanceSourceRowsState);
      return UpdateSelectAllState();
    }
  }
}
