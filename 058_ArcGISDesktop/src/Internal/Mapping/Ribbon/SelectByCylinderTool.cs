/*
 * Defines a SelectTool subclass whose only change is a constructor that sets the inherited sketch
 * type to a 3D cylinder.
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
	public class SelectByCylinderTool : SelectTool
	{
		public SelectByCylinderTool()
		{
			// _cursorFile is left untouched, so this tool keeps the cursor value SelectTool starts
			// with rather than a shape-specific one like the circle, lasso and polygon tools set.
			_sketchType = SketchGeometryType.GeoCylinder3D;
		}
	}
}
