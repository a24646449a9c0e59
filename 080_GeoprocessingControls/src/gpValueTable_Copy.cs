/*
 * Value table that, after the base sets the value, removes the trailing row if it is empty. It
 * then raises HasItems so bindings see whether any rows remain.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using ArcGIS.Desktop.Mapping.Controls;
using System.Linq.Expressions;

using static ArcGIS.Desktop.Internal.GeoProcessing.Controls.xml_list_helper;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTable_Copy : gpValueTable
	{
		public bool HasItems { get { return Items.Count > 0; } }
		public override void setValueRaw(string val)
		{
			base.setValueRaw(val);
			var remove = Items.LastOrDefault();
			// Only the last row is checked, so at most one empty row is removed; HasItems is
			// raised whenever a last row existed, whether or not it was removed.
			if (remove != null)
			{
				if (valueTableRow.IsEmpty(remove.ToString()))
					Items.Remove(remove);
				notify(() => HasItems);
			}
		}
	}
}
