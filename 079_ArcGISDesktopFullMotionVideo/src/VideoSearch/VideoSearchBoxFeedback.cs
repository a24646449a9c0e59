/*
 * Viewer feedback that puts the map view into a rubberband rectangle selection while active and
 * ends that selection when deactivated. Mouse and key events get no handling here, and the cursor
 * is whatever the creator passes in.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.VideoSearch
{
	public class VideoSearchBoxFeedback : IViewerFeedback
	{
		private MapViewInternal _viewer;

		public VideoSearchBoxFeedback(MapViewInternal viewer, Cursor c)
		{
			Cursor = c;
			_viewer = viewer;
		}

		public void OnMouseDown(ViewerMouseButtonEventArgs e)
		{
		}

		public void OnKeyDown(char key, nint lParam)
		{
		}

		public Cursor Cursor
		{
			get; set;
		}

		public void Deactivate()
		{
			_viewer.EndSelectionState();
		}

		public void Activate()
		{
			_viewer.StartSelectionState(SelectionType.Rubberband, ArcGIS.Desktop.Mapping.SketchGeometryType.Rectangle, "");
		}
	}
}
