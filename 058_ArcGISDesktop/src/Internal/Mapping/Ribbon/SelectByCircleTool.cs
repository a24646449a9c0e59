/*
 * Specializes SelectTool for circle sketches; the constructor sets two inherited fields, a custom
 * cursor resource and the circle sketch type, and nothing else is overridden.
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
	public class SelectByCircleTool : SelectTool
	{
		public SelectByCircleTool()
		{
			// Resource path in WPF pack form: the part before ";component" names the assembly that
			// holds the .cur file, and the rest is its location inside that assembly.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByCircle.cur";
			_sketchType = SketchGeometryType.Circle;
		}
	}
}
