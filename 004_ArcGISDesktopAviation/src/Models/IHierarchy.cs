/*
 * Contract holding a list of hierarchy strings, with methods to get and set it.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface IHierarchy
	{
		List<string> HierarchyList { get; }
		List<string> GetHierarchies();
		void SetHierarchies(List<string> hierarchies);
	}
}
