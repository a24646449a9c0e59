/*
 * Holds a pane's ID together with its visibility and dock state, as plain fields set by the
 * constructor.
 */
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
	internal class PaneCleanupInfo
	{
		/// <summary>
		/// The fields are internal and not read-only, so code in the same assembly can read or
		/// change them after construction.
		/// </summary>
		internal string _paneID;
		internal bool _visible;
		internal DockPaneState _state;
		public PaneCleanupInfo(string paneID, bool visible, DockPaneState state)
		{
			_paneID = paneID;
			_visible = visible;
			_state = state;
		}
	}
}
