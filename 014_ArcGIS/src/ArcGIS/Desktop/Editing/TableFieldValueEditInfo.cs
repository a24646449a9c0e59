using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// What a field value template (one a configuration declares for a field type) edits: the cell's
  /// edit item, with the row's object id and map member that the template keeps its model for.
  /// </summary>
  internal sealed class TableFieldValueEditInfo
  {
    public TableFieldValueEditInfo(long objectID, bool isEditing, MapMember mapMember, TablePaneEditItem editItem)
    {
      ObjectID = objectID;
      IsEditing = isEditing;
      MapMember = mapMember;
      EditItem = editItem;
    }

    public long ObjectID { get; }

    /// <summary>Whether the value is edited (rather than shown).</summary>
    public bool IsEditing { get; }

    public MapMember MapMember { get; }

    public TablePaneEditItem EditItem { get; }
  }
}
