namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A table of a map that is not drawn: its rows are viewed and edited in a table pane.</summary>
  public class StandaloneTable : MapMember
  {
    internal StandaloneTable() { }

    /// <summary>The map or composite layer that holds the table.</summary>
    public IStandaloneTableContainer Container { get; internal set; }
  }
}
