/*
 * Declares a query-changed event trigger plus read-write flags for selected-query edits and event
 * suspension.
 */
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISavedQueryEditingHelper
    {
        void InvokeQueryChangedEvent();

        bool SelectedQueryHasEdit { get; set; }
        bool SuspendQueryChangedEvent { get; set; }
    }
}
