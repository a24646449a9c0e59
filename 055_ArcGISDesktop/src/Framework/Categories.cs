using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Utilities;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.StateManagement;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Provides members and methods for working with categories in a component framework (commands, tools, state, etc).
  /// <para/>
  /// Example: Retrieve a list of items that belongs to a category<para/>
  /// var items = ArcGIS.Desktop.Framework.Categories.GetComponentElements(myCestegoryName);
  /// </summary>
  public static class Categories
  {
    /// <summary>
    /// Cache keyed by category name. This class never removes entries, so a category's list is
    /// fixed after its first successful lookup. Null results are not cached and are retried on
    /// every call.
    /// </summary>
    static Dictionary<string, Collection<ComponentElement>> _cachedList = new Dictionary<string, Collection<ComponentElement>>();
    static object _lock = new object();

    /// <summary>
    /// Returns all component records associated with the given category.
    /// </summary>
    /// <param name="category">The category name.</param>
    /// <returns>Component record for items in the given category. Null if nothing found.</returns>
    public static Collection<ComponentElement> GetComponentElements(string category)
    {
      // See if the category could be found in the list of cached values
      lock (_lock)
      {
        // The lock covers only dictionary access. The registry scan below runs unlocked, so two
        // threads may build the same category at once. A null category throws from ContainsKey.
        if (_cachedList.ContainsKey(category))
          return _cachedList[category];
      }


      var customizationRegistry = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.CustomizationRegistry;
      if (customizationRegistry == null)
        return null;

      var list = customizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeCategory, null);
      if (list == null || list.Count == 0)
        return null;

      if (!list.ContainsKey(category))
        return null;

      var categoryRecord = list[category] as CategoryRecord;
      if (categoryRecord == null)
        return null;

      var result = new Collection<ComponentElement>();
      foreach (var componentRecord in categoryRecord.GetComponentRecords())
      {
        var componentElement = new ComponentElement(componentRecord);
        result.Add(componentElement);
      }

      // Commands are appended after the category record's own components, in the order GetRecords
      // yields them.
      var commands = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.Commands.GetRecords();

      //The commands are not contained in the registry under the cetegory. Additional processing is needed.
      foreach (KeyValuePair<string, Registry.Record> item in commands)
      {
        var commandRecord = item.Value as CommandRecord;
        if (commandRecord != null)
        {
          string commandCategory = commandRecord.CategoryID;
          if (!string.IsNullOrEmpty(commandCategory))
          {
            if (commandCategory == category)
            {
              var componentElement = new ComponentElement(commandRecord);
              result.Add(componentElement);
            }
          }
        }
      }

      // Store the category so that subsequent calls can use the cached results
      lock (_lock)
      {
        // If another thread cached this category first, its list is returned and this one is
        // dropped, so all callers share one instance. That collection is mutable, and changes made
        // by a caller show up for later callers.
        if (!_cachedList.ContainsKey(category))
        {
          _cachedList.Add(category, result);
        }
        else
        {
          return _cachedList[category];
        }

      }

      return result;
    }
  }
}
