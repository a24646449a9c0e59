/*
 * Holds layout settings: tool and warning flags, template and export preset paths, default symbols
 * as XML strings, guide color, preview page count and a report template path, plus a Commit call.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface ILayoutSettingsInternal
	{
		bool LastToolActive { get; set; }

		bool WarnAboutAssociatedSurrounds { get; set; }

		string LayoutTemplatePath { get; set; }

		string DefaultPointSymbolXml { get; set; }
		/// <summary>
		/// GuideColorXml has no setter, so changes go through SetGuideColor.
		/// </summary>
		string GuideColorXml { get; }
		void SetGuideColor(string guideColorXml);
		CIMColor DefaultGuideColor { get; }

		string DefaultLineSymbolXml { get; set; }

		string DefaultPolygonSymbolXml { get; set; }

		string DefaultTextSymbolXml { get; set; }

		string ExportPresetsPath { get; set; }

		bool ResizeElements { get; set; }

		void Commit();

		/// <summary>
		/// The valid page counts list is read-only, beside the settable NumPreviewPages.
		/// </summary>
		List<int> ValidListofOfNumPreviewPages { get; }
		int NumPreviewPages { get; set; }

		string ReportCustomTemplatePath { get; set; }

	}
}
