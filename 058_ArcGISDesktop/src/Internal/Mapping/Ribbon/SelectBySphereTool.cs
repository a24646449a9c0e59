/*
 * Defines a SelectTool subclass whose only change is a constructor that sets the inherited sketch
 * type to a 3D sphere.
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
	public class SelectBySphereTool : SelectTool
	{
		public SelectBySphereTool()
		{
			// As with the box and cylinder tools, no cursor file is set, so _cursorFile keeps the
			// value SelectTool gives it.
			_sketchType = SketchGeometryType.GeoSphere3D;
		}
	}
}
