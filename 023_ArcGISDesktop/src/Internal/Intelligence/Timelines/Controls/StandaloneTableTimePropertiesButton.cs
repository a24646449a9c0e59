/*
 * Does the same for standalone tables: the first selected standalone table in the active map view
 * is wrapped in a properties manager and shown on the table time page. Changes are committed only
 * when the dialog returns true.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class StandaloneTableTimePropertiesButton : Button
	{
		protected override void OnClick()
		{
			var mapStandaloneTable = MapView.Active.GetSelectedStandaloneTables().FirstOrDefault();
			// With no standalone table selected, the click does nothing.
			if (mapStandaloneTable == null)
			{
				return;
			}
			var standaloneTablePropertiesManager =
				new StandaloneTablePropertiesManager(new List<StandaloneTable> { mapStandaloneTable });
			var result = PropertySheet.ShowDialog("esri_mapping_standaloneTablePropertySheet",
				"esri_mapping_standaloneTableTimePage", standaloneTablePropertiesManager);
			if (result.HasValue && result.Value)
			{
				standaloneTablePropertiesManager.CommitAsync();
			}
		}
	}
}
