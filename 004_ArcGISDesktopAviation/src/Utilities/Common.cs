/*
 * Two enums: GraphicType for point, line and text, and CoordinateType, whose explicit numbers (DD
 * 0 to UTM 7, with Unknown at 5) stay fixed even if the members are reordered.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;
using ArcGIS.Desktop.Aviation.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Aviation.Utilities
{
	internal enum GraphicType
	{
		Point,
		Line,
		Text
	}

	public enum CoordinateType
	{
		DD = 0,
		DDM = 1,
		DMS = 2,
		GARS = 3,
		MGRS = 4,
		Unknown = 5,
		USNG = 6,
		UTM = 7
	}

}
