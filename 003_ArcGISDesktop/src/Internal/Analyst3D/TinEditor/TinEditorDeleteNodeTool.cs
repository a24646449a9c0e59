/*
 * Deletes a TIN node. Mouse moves highlight the node under the cursor, and a finished point sketch
 * sends its point to the session's DeleteNode. Any other geometry, or no active session, leaves
 * the TIN unchanged.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditorDeleteNodeTool : TinEditorTool
	{
		protected override Task OnSketchFinished(MapSketchFinishedEventArgs e)
		{
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session != null)
			{
				MapPoint pnt = e.GeometryString as MapPoint;
				if (pnt != null)
					return session.DeleteNode(e.MapView, pnt);
			}
			return Task.CompletedTask;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

			session.HighlightTinElementAtMousePosition(esriTinElementType.esriTinNode);
		}
	}
}
