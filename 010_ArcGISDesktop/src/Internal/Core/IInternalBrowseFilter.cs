/*
 * Exposes a browse filter's allow and deny string sets and merges another BrowseProjectFilter into
 * it.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalBrowseFilter
	{
		ISet<string> AllowSet
		{
			get;
		}

		ISet<string> DenySet
		{
			get;
		}

		void Merge(BrowseProjectFilter otherBrowseProjectFilter);
	}
}
