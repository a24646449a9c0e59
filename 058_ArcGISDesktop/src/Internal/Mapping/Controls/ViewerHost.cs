// Stand-in for the native viewer's window host. In the program the map view's viewer (the native engine's
// drawing window) is hosted in WPF by this element, an HwndHost-like control: it hands on the window's
// messages (MessageHook), takes keys given to it from another window (KeyDownExtension) and draws the items
// laid over the viewer (guides, feedback). The native window is not rebuilt here: this is a plain panel that
// keeps the items as its children; it draws no map and, having no window, raises no message.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>An item drawn over the viewer (kept in the host's Items).</summary>
  public interface IViewerItem
  {
  }

  /// <summary>The element that hosts a map view's viewer window in a pane or window.</summary>
  public class ViewerHost : Grid
  {
    private readonly List<IViewerItem> _items = new List<IViewerItem>();

    /// <summary>The items laid over the viewer.</summary>
    public IList<IViewerItem> Items => _items;

    /// <summary>The viewer window's messages.</summary>
    public event HwndSourceHook MessageHook;

    /// <summary>Lays an element over the viewer.</summary>
    public void Add(UIElement element)
    {
      if (element == null || Children.Contains(element))
        return;
      Children.Add(element);
      if (element is IViewerItem item)
        _items.Add(item);
    }

    /// <summary>Takes an element laid over the viewer away.</summary>
    public void Remove(UIElement element)
    {
      Children.Remove(element);
      if (element is IViewerItem item)
        _items.Remove(item);
    }

    /// <summary>The elements laid over the viewer of the type asked for.</summary>
    public IEnumerable<T> GetItems<T>() => Children.OfType<T>().ToList();

    /// <summary>A key pressed in another window (a presenting window over the view) goes to the viewer as if pressed on it.</summary>
    public void KeyDownExtension(KeyEventArgs e)
    {
      if (e == null || e.Handled)
        return;
      var args = new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, e.Key) { RoutedEvent = Keyboard.KeyDownEvent };
      RaiseEvent(args);
      e.Handled = args.Handled;
    }
  }
}
