/*
 * Lists predefined vertical datums as choices for a coordinate-system field and selects the datum
 * taken from a source vertical coordinate system.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	class CSFieldGeoidDatum : CSFieldDatumBase
	{
		public override void PopulateChoices(CSFieldPreferences prefs)
		{
			// Choices are filled only once. A null query result leaves the list empty, so a later
			// call queries again.
			if (ChoiceCount > 0)
				return;

			// The flag is true only when not all vertical datums are shown and the viewing mode is
			// SceneLocal, and it is passed as the service query's filter.
			var webmercator = !prefs.ShowAllVerticalDatum &&
							  prefs.ViewingMode == MapViewingMode.SceneLocal;
			var odsets = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemVerticalDatums(webmercator);

			if (odsets == null)
				return;

			foreach (var odset in odsets)
			{
				if (odset == null)
					continue;
				var csflabel = new CSPredefinedDatum {
					FieldValue = CoordinateSystemUtil.ParseString(odset.GetValue("Name"))};

				AddChoice(csflabel);
			}
		}

		public override void AssignDefaultsFromVCS(IVerticalCoordinateSystemInterop csSource)
		{
			base.AssignDefaultsFromVCS(csSource);
			// Base defaults are applied first, and then the source's own datum is selected.
			SetSelectedField(csSource.GetDatum());
		}
	}
}
