using System;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Provides factory methods for creating new standalone table instances.
  /// </summary>
  public interface IStandaloneTableFactory
  {
    /// <summary>
    /// Attempts to create a new standalone table from the specified uri.
    /// </summary>
    /// <param name="tableUri">The URI of the table.</param>
    /// <param name="container">The container where the new table will be placed.</param>
    /// <param name="index">The index within the container where the new table will be placed.</param>
    /// <param name="tableName">The name of the new table. If not defined, a name will be assigned.</param>
    StandaloneTable CreateStandaloneTable(Uri tableUri, IStandaloneTableContainerEdit container, int index = 0, string tableName = "");

    /// <summary>
    /// Indicates whether it is possible to create a standalone table from the specified item.
    /// </summary>
    /// <param name="item">The item to check.</param>
    bool CanCreateStandaloneTableFrom(Item item);

    /// <summary>
    /// Indicates whether it is possible to create a standalone table with the specified parameters.
    /// </summary>
    /// <param name="tableParams">The table creation parameters.</param>
    /// <param name="container">The container where the new table will be placed.</param>
    bool CanCreateStandaloneTable(StandaloneTableCreationParams tableParams, IStandaloneTableContainerEdit container);

    /// <summary>
    /// Creates a standalone table with the specified parameters.
    /// </summary>
    /// <param name="tableParams">The table creation parameters.</param>
    /// <param name="container">The container where the new table will be placed.</param>
    StandaloneTable CreateStandaloneTable(StandaloneTableCreationParams tableParams, IStandaloneTableContainerEdit container);
  }
}
