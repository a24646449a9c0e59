using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>What the catalog commands read: the environment that the geodatabase tools' output coordinate system is
	/// set in, and the toolbox a context menu was opened on.</summary>
	internal partial class Commands
	{
		/// <summary>The environment that the geodatabase tools' output coordinate system is read from and set in.</summary>
		const string outputCSParamName = "outputCoordinateSystem";

		/// <summary>The toolbox or tool the context menu was opened on (a toolbox project item gives its tool information); null otherwise.</summary>
		static ToolInfo get_from_context()
		{
			var contextItem = FrameworkApplication.ContextMenuDataContext;
			return contextItem as ToolInfo ?? (contextItem as GeoprocessingProjectItem)?.ToolInfo;
		}
	}
}
