/*
 * Specializes SelectTool for polygon sketches; the constructor sets an inherited cursor resource
 * and the polygon sketch type, leaving all other behavior to the base class.
 */
using System.Collections.Concurrent;
using System.Windows.Input;
using System.Windows.Interop;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
	public class SelectByPolygonTool : SelectTool
	{
		public SelectByPolygonTool()
		{
			// The path follows the same pack form as the lasso and circle cursors, naming the
			// resource assembly and then the cursor file inside it.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByPolygon.cur";
			_sketchType = SketchGeometryType.Polygon;
		}
	}
}
