/*
 * Specializes SelectTool for freehand lasso sketches; the constructor sets an inherited cursor
 * resource and the lasso sketch type, and no other behavior differs from the base class.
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
	public class SelectByLassoTool : SelectTool
	{
		public SelectByLassoTool()
		{
			// The assembly name before ";component" and the path after it must match an embedded
			// .cur resource, since this string only names where the cursor lives.
			_cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByLasso.cur";
			_sketchType = SketchGeometryType.Lasso;
		}
	}
}
