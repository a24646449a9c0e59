/*
 * Declares the contract an external tool implements to receive sketch, template, activation, input
 * and selection callbacks. Each mouse-button and key event has a synchronous On method paired with
 * an asynchronous Handle method that takes the same arguments and map point. Mouse movement has
 * only the synchronous form, and the sketch callbacks report back through Task<bool>.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Editing
{
  public interface IExternalToolSync
  {
    /// <summary>
    /// A read-only identifier. The interface places no rule on its format or uniqueness.
    /// </summary>
    string ID { get; }
    Task<bool> OnSketchComplete(Geometry geometry);
    Task<bool> OnSketchCancelled();
    Task<bool> OnSketchModified();
    void OnCurrentTemplateUpdated();
    Task OnToolActivateAsync(bool mapViewChanged);
    Task OnToolDeactivateAsync(bool mapViewChanged);
    void OnDoubleClick(MouseButtonEventArgs e, System.Windows.Point p);
    Task HandleDoubleClickAsync(MouseButtonEventArgs e, System.Windows.Point p);
    void OnKeyDown(KeyEventArgs k, System.Windows.Point p);
    Task HandleKeyDownAsync(KeyEventArgs k, System.Windows.Point p);
    void OnKeyUp(KeyEventArgs k, System.Windows.Point p);
    Task HandleKeyUpAsync(KeyEventArgs k, System.Windows.Point p);
    void OnMouseDown(MouseButtonEventArgs e, System.Windows.Point p);
    Task HandleMouseDownAsync(MouseButtonEventArgs e, System.Windows.Point p);
    void OnMouseUp(MouseButtonEventArgs e, System.Windows.Point p);
    Task HandleMouseUpAsync(MouseButtonEventArgs e, System.Windows.Point p);
    void OnMouseMove(MouseEventArgs e, System.Windows.Point p);
    Task OnSelectionChangedAsync(MapSelectionChangedEventArgs e);
  }
}
