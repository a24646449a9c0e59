/*
 * Operations on a map tool: setting its cursor and deactivating it, Ext-suffixed entry points for
 * activation, pane activation, click, key and mouse input, and async sketch control that clears,
 * starts, finishes, reads or replaces the sketch geometry.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping
{
   public interface IExternalTool
   {
	  void SetCursor(Cursor cursor);
	   Task DeactivateTool();

	  Task OnActivateAsyncExt(bool active);
	  void OnClickExt();
	  void OnDoubleClickExt(MouseButtonEventArgs e);
	  void OnKeyDownExt(KeyEventArgs k);
	  void OnKeyUpExt(KeyEventArgs k);
	  void OnMouseDownExt(MouseButtonEventArgs e);
	  void OnMouseUpExt(MouseButtonEventArgs e);
	  void OnMouseMoveExt(MouseEventArgs e);
	  Task OnPaneActivateAsyncExt(bool active);

	  Task ClearSketchAsync();
	  Task StartSketchAsync();
	  Task<bool> FinishSketchAsync();
	   Task<Geometry> GetCurrentSketchAsync();
	   Task<bool> SetCurrentSketchAsync(Geometry geometry);
	}
}
