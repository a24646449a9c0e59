/*
 * Edit operations a view exposes: start, commit or cancel an edit, clear or highlight a selection,
 * and handle horizontal mouse wheel input.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  internal interface IViewEditing
  {
    void CommitEdit();
    void CancelEdit();
    void StartEdit();
    void ClearSelection();
    void HighlightSelection(object itemToSelect=null);
    bool OnMouseHWheel(int wheelDelta);
  }
}
