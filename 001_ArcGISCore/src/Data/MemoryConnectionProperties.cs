using System;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This object contains the various connection properties needed to create a Connector for a Memory Geodatabase.
  /// This datastore uses a ':memory:' connection type to create a Geodatabase that is stored in RAM instead of on the disk. Once the Geodatabase is created, it may be attached to another Geodatabase, thus, it is possible to permanently store the memory geodatabase to disk.
  /// </summary>
  public sealed class MemoryConnectionProperties : Connector
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryConnectionProperties"/> class.
    /// </summary>
    public MemoryConnectionProperties()
    {
      // "memory" is the default workspace name, used both here and when a blank name is given.
      Name = "memory";
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryConnectionProperties"/> class.
    /// 
    /// <para>
    /// If the connector name is null or an empty string, the Name parameter is set to 'memory'.
    /// </para>
    /// 
    /// </summary>
    /// <param name="name">The workspace name.</param>
    /// <exception cref="ArgumentException">If Name is 'in_memory' which is reserved by Geoprocessing for its memory workspace.</exception>
    public MemoryConnectionProperties(string name)
    {
      // Null, empty and whitespace names all fall back to "memory"; other names are stored
      // trimmed.
      string strippedName = (name != null) ? name.Trim() : string.Empty;
      if (string.IsNullOrEmpty(strippedName))
      {
        Name = "memory";
      }
      else if (strippedName.Equals("in_memory", StringComparison.OrdinalIgnoreCase))
      {
        throw new ArgumentException("The Geoprocessing 'in-memory' workspace is not supported with the Pro SDK. Use 'memory' instead.");
      }
      else
      {
        Name = strippedName;
      }
    }

    /// <summary>
    /// Returns the database workspace name.
    /// </summary>
    /// <returns>The database name. By default, it will return 'memory'.</returns>
    public string Name
    {
      get;
      private set;
    }
  }
}
