/*
 * Lazily yields the Map behind each map project item, skipping items whose GetMap throws or
 * returns null; a null project yields nothing.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForProject
	{
		public static IEnumerable<Map> GetMaps(this Project project)
		{
            if (project == null)
                yield break;

            var maps = project.GetItems<MapProjectItem>();
			foreach (var mapItem in maps)
			{
				// Because this is an iterator, each GetMap call and any exception it swallows
				// happen only as the caller enumerates.
				Map map = null;
				try
				{
					map = mapItem?.GetMap();
				}
				catch (System.Exception) { }

				if (map != null)
					yield return map;
			}
		}
    }
}
