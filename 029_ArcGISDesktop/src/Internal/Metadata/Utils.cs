using System;

namespace ArcGIS.Desktop.Internal.Metadata
{
	/// <summary>Helpers of the classic metadata editor that the sidebar's converters use.</summary>
	internal static class Utils
	{
		/// <summary>
		/// The sidebar label class of a metadata element (its name followed by "SidebarLabel") among the
		/// classic editor's pages; the pages and their labels are the same in every metadata style. Null
		/// when the element has none.
		/// </summary>
		internal static Type GetType(string metadataStyle, string xmlNode)
		{
			return typeof(Utils).Assembly.GetType("ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Pages." + xmlNode + "SidebarLabel");
		}
	}
}
