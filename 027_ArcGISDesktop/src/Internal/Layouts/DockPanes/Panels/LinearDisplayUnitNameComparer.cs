using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// Orders the linear display units of the scale bar panels' unit lists by their display names, as
	/// the current culture sorts them; a null unit comes first.
	/// </summary>
	internal class LinearDisplayUnitNameComparer : IComparer<LinearDisplayUnit>
	{
		public int Compare(LinearDisplayUnit x, LinearDisplayUnit y)
		{
			return string.Compare(x?.DisplayName, y?.DisplayName, StringComparison.CurrentCulture);
		}
	}
}
