/*
 * Helpers that compare map member paths ignoring case and turn a list of map members into arrays
 * of their IDs or URIs, in list order.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static class MapMemberUtils
  {
    public static bool EqualCIMPaths(string path1, string path2)
    {
      return string.Equals(path1, path2, StringComparison.InvariantCultureIgnoreCase);
    }

    public static int[] GetIDs(IList<MapMember> mapDatasets)
    {
      // A null list gives null, while an empty list gives an empty array.
      if (mapDatasets == null)
        return null;

      var ids = new int[mapDatasets.Count];
      // Each item must implement IInternalMapMember, or the cast throws InvalidCastException.
      for (int i = 0; i < mapDatasets.Count; i++)
        ids[i] = ((IInternalMapMember)mapDatasets[i]).ID;

      return ids;
    }

    public static string[] GetPaths(IList<MapMember> mapDatasets)
    {
      if (mapDatasets == null)
        return null;

      var paths = new string[mapDatasets.Count];
      for (int i = 0; i < mapDatasets.Count; i++)
        paths[i] = mapDatasets[i].URI;

      return paths;
    }
  }
}
