/*
 * Supplies the map the add-in works on, a text key for a map, a test flag and the caller's member
 * name. The map is a stored field in framework test mode and the active view's map otherwise.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Defense.Common.Helpers
{
  internal class CommonDataHelper
  {
    private static Map _activeMap;

    #region Test Mode
    internal static bool IsTesting => FrameworkApplication.TestMode;

    private static bool isAITestCase;
    #endregion

    internal static Map ActiveMap
    {
      get
      {
        // The setter's value is read only here, in test mode; outside test mode, having no active
        // map view gives null.
        if (IsTesting)
        {
          return _activeMap;
        }

        return MapView.Active?.Map;
      }
      set
      {
        _activeMap = value;
      }
    }

    /// <summary>
    /// Gets the unique identifier for a map
    /// </summary>
    internal static string GetMapUniqueId(Map theMap = null)
    {
      if (theMap is null)
        theMap = CommonDataHelper.ActiveMap;
      if (theMap is null)
        return string.Empty;

      // A map named Roads with hash code 42 gives Roads:42.
      return $"{theMap.Name}:{theMap.GetHashCode()}";
    }

    #region AISerial
    internal static bool IsAITestCase { get => isAITestCase; set => isAITestCase = value; }
    #endregion
    #region GetMethodName
    public static string GetCurrentMethodName([CallerMemberName] string methodName = "")
    {
      return methodName;
    }
    #endregion
  }
}
