using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// Named "cached" realtime attribute aggregator objects.
  /// <remarks>
  /// The reason these are stored in a cache and retrieved by key is to maintain
  /// consistancy between the UI value summed and the final value stored in the
  /// ArcGIS Pro edit operation. This way we can ensure the final UI value is the same
  /// as the one used server side. Otherwise we'd be caclulating twice, and while the
  /// expectation would be that the calcuation would be the same, there are no guarantees 
  /// and float point twiddling could occur resulting in float point differences which currently 
  /// we are seeing in the client - and which are negligable if the calculation occurs client
  /// side only. However the fact we are summing rounded values, it is necessary to have
  /// the final database round calculation exactly match, and the easiest way to achieve
  /// this is to have the rounded value from the UI sent to the built in calculation exactly
  /// the way all other attribute values are being handled.
  /// </remarks>
  /// </summary>
  internal class NamedAttributeSets : Dictionary<string, object>
  {
    /// <summary>
    /// One dictionary is shared by every caller; names are compared case-sensitively, and a null
    /// name throws ArgumentNullException.
    /// </summary>
    private static NamedAttributeSets _instance;

    /// <summary>
    /// A singleton instance of this NamedAttributeSets.
    /// </summary>
    private static NamedAttributeSets Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new NamedAttributeSets();
        }
        return _instance;
      }
    }

    /// <summary>
    /// Does the named set exist?
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool Contains(string name)
    {
      return Instance.ContainsKey(name);
    }

    /// <summary>
    /// Get the attribute set with the given name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static object GetAttributeSet(string name)
    {
      // A missing name gives null rather than KeyNotFoundException; a set stored as null also
      // comes back null, so use Contains to tell them apart.
      if (Instance.ContainsKey(name) == false)
      {
        return null;
      }
      return Instance[name];
    }

    /// <summary>
    /// Add an attribute set. If a set with a matching name exists, it will be replaced.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public static void AddSet(string name, object value)
    {
      // Dictionary.Add throws on a duplicate key, so an existing name is overwritten through the
      // indexer instead.
      if (Instance.ContainsKey(name))
      {
        Instance[name] = value;
        return;
      }
      Instance.Add(name, value);
    }

    /// <summary>
    /// Remove the set with the given name.
    /// </summary>
    /// <param name="name">The name of the set to remove</param>
    public static void RemoveSet(string name)
    {
      // Removing a name that is not present does nothing.
      if (Instance.ContainsKey(name))
      {
        Instance.Remove(name);
      }
    }

    /// <summary>
    /// Remove all stored sets
    /// </summary>
    public static void ClearSets()
    {
      Instance.Clear();
    }

    /// <summary>
    /// Get the list of names of the attribute sets cached.
    /// </summary>
    public static List<string> Names
    {
      get
      {
        // A copy of the keys is returned, so callers can loop over it while sets are added or
        // removed.
        return Instance.Keys.ToList();
      }
    }
  }
}
