/*
 * Callbacks for an identified tool: sketch complete, cancelled and modified events with bool
 * results, activation changes with a view-changed flag, and input events with the WPF Point where
 * they occurred. Most inputs come in two forms with the same arguments, a void On method and a
 * Task-returning Handle method; mouse move has only the void form.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IExternalToolSync
	{
		string ID { get; }

		Task<bool> OnSketchComplete(Geometry geometry);
		Task<bool> OnSketchCancelled();
		Task<bool> OnSketchModified();

		Task OnToolActivateAsync(bool hasViewChanged);
		Task OnToolDeactivateAsync(bool hasViewChanged);

		void OnDoubleClick(MouseButtonEventArgs e, Point p);
		Task HandleDoubleClickAsync(MouseButtonEventArgs e, Point p);

		void OnKeyDown(KeyEventArgs k, Point p);
		Task HandleKeyDownAsync(KeyEventArgs k, Point p);
		void OnKeyUp(KeyEventArgs k, Point p);
		Task HandleKeyUpAsync(KeyEventArgs k, Point p);

		void OnMouseDown(MouseButtonEventArgs e, Point p);
		Task HandleMouseDownAsync(MouseButtonEventArgs e, Point p);
		void OnMouseUp(MouseButtonEventArgs e, Point p);
		Task HandleMouseUpAsync(MouseButtonEventArgs e, Point p);
		void OnMouseMove(MouseEventArgs e, Point p);
	}
}
