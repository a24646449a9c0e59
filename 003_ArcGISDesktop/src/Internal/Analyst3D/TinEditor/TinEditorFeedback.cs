/*
 * Viewer feedback that keeps a map view's edit sketch of one geometry type running. Construction
 * and Deactivate clear the sketch, while Activate and RestartEditSketch clear it and start a new
 * sketch on the worker thread.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	public class TinEditorFeedback : IViewerFeedback
	{
		private View _view;
		/// <summary>
		/// Holds the id returned by the latest StartEditSketch; this class only stores it.
		/// </summary>
		private int _sketchId = 0;
		private SketchGeometryType _sketchGeomType;

		public TinEditorFeedback(View view, SketchGeometryType geomType)
		{
			this._view = view;
			this._sketchGeomType = geomType;
			this.Cursor = Cursors.Cross;
			this._view.ClearEditSketch();
		}

		internal SketchGeometryType SketchGeometryType => this._sketchGeomType;

		internal Task RestartEditSketch(SketchGeometryType geomType)
		{
			// The type is stored before the null-view check, so a later Activate uses the new type
			// even when no sketch could start now.
			this._sketchGeomType = geomType;
			if (this._view == null)
				return Task.CompletedTask;

			return QueuedTask.Run(() =>
			{
				this._view.ClearEditSketch();
				this._sketchId = this._view.StartEditSketch(this._sketchGeomType, null);
			});
		}

		public Cursor Cursor { get; set; }
		public void Activate()
		{
			// The returned task is dropped, so Activate returns before the new sketch has started.
			this.RestartEditSketch(this._sketchGeomType);
		}

		public void Deactivate()
		{
			if (this._view != null)
				this._view.ClearEditSketch();
		}

		public void OnKeyDown(char key, nint lParam)
		{
		}

		public void OnMouseDown(ViewerMouseButtonEventArgs e)
		{
		}
	}
}
