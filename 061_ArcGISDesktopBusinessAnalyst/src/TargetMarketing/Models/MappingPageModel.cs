/*
 * Holds the geography level and output folder chosen on the mapping page; only code in the same
 * assembly can set them.
 */
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
	internal class MappingPageModel
	{
		public GeographyLevelItem SelectedLevel { get; internal set; }

		public string OutputFolderPath { get; internal set; }
	}
}
