/*
 * Deletes a TIN breakline. Mouse moves highlight the breakline under the cursor, and a finished
 * sketch asks the active session to delete, passing only the map view and not the sketch geometry.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditorDeleteBreaklineTool : TinEditorTool
	{
		protected override Task OnSketchFinished(MapSketchFinishedEventArgs e)
		{
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session != null)
				return session.DeleteBreakline(e.MapView);
			return Task.CompletedTask;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			TinEditingSession session = TinEditor.Instance.ActiveEditionSession;
			if (session == null)
				return;

			session.HighlightTinBreaklineAtMousePosition();
		}
	}
}
