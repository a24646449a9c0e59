using System;
using System.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Reads the locators that a project keeps and that the browse dialog picks: a project's locator
  /// item keeps its find provider as a property set (FindProvider.ToPropertyXml writes it).
  /// </summary>
  public static class LocatorConfigurationsManager
  {
    /// <summary>
    /// The find provider of a locator at path under name, with the settings that its property set
    /// gives; null where the text is no property set.
    /// </summary>
    public static FindProvider PropertySet2FindProvider(string path, string name, string propertiesXml)
    {
      var propertySet = XmlUtil.DeserializeXML<PropertySet>(propertiesXml, false, false);
      if (propertySet == null)
        return null;
      var findProvider = new FindProvider { Path = path, Name = name };
      findProvider.ReadProperties(propertySet.ToDictionary());
      return findProvider;
    }

    /// <summary>
    /// The path and name of the locator chosen in the browse dialog (the item given, else the
    /// dialog's first selected item); null where none was chosen.
    /// </summary>
    public static Tuple<string, string> GetLocatorPathNameFromBrowse(BrowseEnvironment env, Item item)
    {
      item = item ?? env?.SelectedItems?.FirstOrDefault();
      if (item == null || string.IsNullOrEmpty(item.Path))
        return null;
      return Tuple.Create(item.Path, item.Name);
    }

    private static LocatorConfiguration _currentConfiguration;

    /// <summary>
    /// Makes the configuration of the name current and returns it; an empty name keeps (or starts) the
    /// current one. A new configuration lists the project's locators with the settings their items keep.
    /// </summary>
    public static System.Threading.Tasks.Task<LocatorConfiguration> SetCurrentConfiguration(string name)
    {
      if (_currentConfiguration == null || (!string.IsNullOrEmpty(name) && name != _currentConfiguration.Name))
      {
        _currentConfiguration = new LocatorConfiguration(name);
        var locators = (Project.Current as IInternalProject)?.GetProjectItemContainer("LocatorsConnection") as System.Collections.IEnumerable;
        foreach (var item in locators?.OfType<Item>() ?? Enumerable.Empty<Item>())
        {
          string propertiesXml = (item as IItemInternal)?.PropertiesXml;
          var findProvider = string.IsNullOrEmpty(propertiesXml) ? null : PropertySet2FindProvider(item.Path, item.Name, propertiesXml);
          _currentConfiguration.Configuration.Add(new LocatorConfigurationEntry
          {
            Path = item.Path,
            Enable = findProvider?.ProvidesCandidates ?? true,
            Enable_suggestions = findProvider?.ProvidesSuggestions ?? false
          });
        }
      }
      return System.Threading.Tasks.Task.FromResult(_currentConfiguration);
    }
  }
}
