/*
 * Lazily creates a single shared instance that finds, opens and activates raster function editor
 * panes for a given object. OpenInEditor first checks whether the object can be edited. It then
 * reuses an open pane already editing that object, or creates one bound to the active map view.
 * Finally it activates the pane and marks the current project dirty.
 */
using System;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	/// <summary>
	/// Provides common logic for RfxEditorPaneViewModel.
	/// </summary>
	internal class RFxEditorManager
	{
		#region singleton instance
		/// <summary>
		/// Lazy&lt;T&gt; with the default mode builds the instance once, on first access to
		/// Instance, even when several threads access it.
		/// </summary>
		private static readonly Lazy<RFxEditorManager> _instance = new Lazy<RFxEditorManager>(() =>
		{
			return new RFxEditorManager();
		});

		private RFxEditorManager()
		{
		}

		public static RFxEditorManager Instance
		{
			get { return _instance.Value; }
		}
		#endregion

		#region public methods

		public bool CanOpenInEditor(object o)
		{
			return RFxEditorPaneViewModel.CanEdit(o);
		}

		public bool IsOpenInEditor(object o)
		{
			return FindOpenEditor(o) != null;
		}

		public Pane OpenInEditor(object o)
		{
			// Objects that CanEdit rejects return null without searching or creating any pane.
			if (!CanOpenInEditor(o))
				return null;

			var editor = FindOpenEditor(o);
			if (editor == null)
			{
				var mapView = DataSourcesRasterModule.MappingInternal.ActiveMapView;

				editor = RFxEditorPaneViewModel.CreatePane(o);
				if (editor == null)
				{
					return null;
				}
				// The pane gets no map view when none is active.
				editor.MapView = mapView == null ? null : mapView.ToMapView();
			}
			editor.Activate();
			// The project is marked dirty even when an already-open pane is only reactivated.
			Project.Current.SetDirty();
			return editor;
		}

		public RFxEditorPaneViewModel GetActiveEditor()
		{
			if (FrameworkApplication.Panes == null)
				return null;
			else
				return FrameworkApplication.Panes.ActivePane as RFxEditorPaneViewModel;
		}

		#endregion

		#region internal methods

		internal RFxEditorPaneViewModel FindOpenEditor(object o)
		{
			// A null object returns null without scanning. Otherwise the first pane whose
			// IsEditing accepts the object wins.
			if (o != null)
			{
				foreach (var p in FrameworkApplication.Panes)
				{
					var editor = p as RFxEditorPaneViewModel;
					if (editor != null && editor.IsEditing(o))
						return editor;
				}
			}

			return null;
		}
		#endregion
	}
}
