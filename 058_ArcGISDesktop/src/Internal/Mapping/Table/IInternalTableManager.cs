using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Table
{
  /// <summary>The table panes of map members, as the part that holds them (editing) offers them to <see cref="TableManager"/>.</summary>
  public interface IInternalTableManager
  {
    ITablePane ActiveTablePane { get; }

    bool CanOpenTablePane(MapMember mapMember);

    ITablePane OpenTablePane(MapMember mapMember, TableViewMode viewMode);

    ITablePane OpenTablePane(MapMember mapMember, TablePaneState initialState);
  }
}
