using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Provides access to the standalone tables of a container.
  /// </summary>
  public interface IStandaloneTableContainer
  {
    /// <summary>
    /// Gets the standalone tables contained within the container
    /// </summary>
    ReadOnlyObservableCollection<StandaloneTable> StandaloneTables { get; }

    /// <summary>
    /// Find the standalone table based on its uri
    /// </summary>
    StandaloneTable FindStandaloneTable(string tableURI);

    /// <summary>
    /// Find one or more standalone tables with a specific name.
    /// </summary>
    IReadOnlyList<StandaloneTable> FindStandaloneTables(string name);

    /// <summary>
    /// Get a read-only snapshot of the standalone tables at the time this function called.
    /// </summary>
    IReadOnlyList<StandaloneTable> GetSnapshot();
  }

  /// <summary>
  /// Provides methods to change the standalone tables of a container.
  /// </summary>
  public interface IStandaloneTableContainerEdit : IStandaloneTableContainer
  {
    /// <summary>
    /// Removes a standalone table from the container
    /// </summary>
    void RemoveStandaloneTable(StandaloneTable table);

    /// <summary>
    /// Removes one or more standalone tables from the container
    /// </summary>
    void RemoveStandaloneTables(IEnumerable<StandaloneTable> tables);

    /// <summary>
    /// Move a standalone table to a different position in the container
    /// </summary>
    void MoveStandaloneTable(StandaloneTable table, int position);

    /// <summary>
    /// Move a standalone table to a position in the specified layer
    /// </summary>
    void MoveStandaloneTable(StandaloneTable table, CompositeLayerWithTables targetLayer, int position);
  }
}
