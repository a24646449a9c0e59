/*
 * Extension methods on a project that find its layout and map item containers and copy their items
 * into new lists. The layout list is built on GetLayouts, while the map list uses GetMaps from the
 * mapping extensions. Both list methods return an empty list, never null, when the container is
 * missing or has no items.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts
{
	/// <summary>
	/// Extension methods for layouts.
	/// </summary>
	public static class LayoutExtensions
	{
		public static LayoutContainer GetLayouts(this ArcGIS.Desktop.Core.Project project)
		{
			// Returns null when project is null (through ?.) or when the "Layout" container is not
			// a LayoutContainer (through as).
			return ((IInternalProject)project)?.GetProjectItemContainer("Layout") as LayoutContainer;
		}

		public static IEnumerable<LayoutProjectItem> GetLayoutProjectItems(this ArcGIS.Desktop.Core.Project project)
		{
			List<LayoutProjectItem> ret = new List<LayoutProjectItem>();
			var container = GetLayouts(project);
			if (container == null)
			{
				return ret;
			}
			if (!container.HasProjectItems)
			{
				return ret;
			}

			// The count comes from IItemInternal and items are read by index, so the returned list
			// holds the items present when the method is called.
			int count = ((IItemInternal)container).Count;
			for (int i = 0; i < count; i++)
			{
				ret.Add(container[i]);
			}
			return ret;
		}

		public static IEnumerable<ArcGIS.Desktop.Mapping.MapProjectItem> GetMapProjectItems(this ArcGIS.Desktop.Core.Project project)
		{
			List<ArcGIS.Desktop.Mapping.MapProjectItem> ret = new List<ArcGIS.Desktop.Mapping.MapProjectItem>();
			var container = ArcGIS.Desktop.Internal.Mapping.MappingProjectItemContainerExtensions.GetMaps(project);
			if (container == null)
			{
				return ret;
			}
			// The container is cast to ProjectItemContainer<MapProjectItem> to reach
			// HasProjectItems and the indexer.
			if (!((ProjectItemContainer<ArcGIS.Desktop.Mapping.MapProjectItem>)container).HasProjectItems)
			{
				return ret;
			}

			int count = ((IItemInternal)container).Count;
			for (int i = 0; i < count; i++)
			{
				ret.Add(((ProjectItemContainer<ArcGIS.Desktop.Mapping.MapProjectItem>)container)[i]);
			}
			return ret;
		}
	}
}
