using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// A named locator configuration: the locators (and searchable layers) the locate pane searches, in
  /// search order, each switched on or off and with or without suggestions.
  /// </summary>
  public class LocatorConfiguration
  {
    public LocatorConfiguration(string name)
    {
      Name = name ?? string.Empty;
    }

    public string Name { get; }

    public List<LocatorConfigurationEntry> Configuration { get; } = new List<LocatorConfigurationEntry>();

    /// <summary>Moves the entry of the path to the index (kept within the list); an unknown path moves nothing.</summary>
    public void MoveLocator(string path, int index)
    {
      var entry = Configuration.Find(it => it.Path == path);
      if (entry == null)
        return;
      Configuration.Remove(entry);
      Configuration.Insert(System.Math.Max(0, System.Math.Min(index, Configuration.Count)), entry);
    }
  }

  /// <summary>One locator of a configuration.</summary>
  public class LocatorConfigurationEntry
  {
    public string Path { get; set; }

    public bool Enable { get; set; }

    public bool Enable_suggestions { get; set; }
  }
}
