/*
 * Defines a selection tool that adds nothing to SelectTool except a constructor that sets the
 * inherited sketch type to a 3D box.
 */
using System.Collections.Concurrent;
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
	public class SelectByBoxTool : SelectTool
	{
		public SelectByBoxTool()
		{
			// No cursor file is assigned here, so _cursorFile keeps whatever value SelectTool
			// gives it, unlike the circle, lasso and polygon tools.
			_sketchType = SketchGeometryType.GeoBox3D;
		}
	}
}
