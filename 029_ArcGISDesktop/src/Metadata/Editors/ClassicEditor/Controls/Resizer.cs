using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Controls
{
  /// <summary>
  /// A box of the classic editor that the user sizes by dragging one of its corner grips (PART_Grip,
  /// whose Tag is the ResizeDirection of its corner). The grips send the commands: start on press, update
  /// on move, end on release; a double click sizes the box to its content again.
  /// </summary>
  public class Resizer : ContentControl
  {
    public static readonly RoutedCommand StartResizeCommand = new RoutedCommand("StartResize", typeof(Resizer));
    public static readonly RoutedCommand UpdateSizeCommand = new RoutedCommand("UpdateSize", typeof(Resizer));
    public static readonly RoutedCommand EndResizeCommand = new RoutedCommand("EndResize", typeof(Resizer));
    public static readonly RoutedCommand AutoSizeCommand = new RoutedCommand("AutoSize", typeof(Resizer));

    private ResizeDirection _direction;
    private Point _startPoint;
    private Size _startSize;
    private bool _isResizing;

    static Resizer()
    {
      CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(StartResizeCommand, (sender, e) => ((Resizer)sender).StartResize(e.Parameter as FrameworkElement)));
      CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(UpdateSizeCommand, (sender, e) => ((Resizer)sender).UpdateSize()));
      CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(EndResizeCommand, (sender, e) => ((Resizer)sender)._isResizing = false));
      CommandManager.RegisterClassCommandBinding(typeof(Resizer), new CommandBinding(AutoSizeCommand, (sender, e) => ((Resizer)sender).AutoSize()));
    }

    private void StartResize(FrameworkElement grip)
    {
      _direction = grip?.Tag is ResizeDirection direction ? direction : ResizeDirection.SouthEast;
      _startPoint = Mouse.GetPosition(this);
      _startSize = new Size(ActualWidth, ActualHeight);
      _isResizing = true;
    }

    /// <summary>Sizes the box by how far the mouse moved from where the drag started, on the grip's sides.</summary>
    private void UpdateSize()
    {
      if (!_isResizing)
        return;
      var offset = Mouse.GetPosition(this) - _startPoint;
      bool east = _direction == ResizeDirection.NorthEast || _direction == ResizeDirection.SouthEast;
      bool south = _direction == ResizeDirection.SouthEast || _direction == ResizeDirection.SouthWest;
      Width = Math.Max(MinWidth, _startSize.Width + (east ? offset.X : -offset.X));
      Height = Math.Max(MinHeight, _startSize.Height + (south ? offset.Y : -offset.Y));
    }

    private void AutoSize()
    {
      _isResizing = false;
      Width = double.NaN;
      Height = double.NaN;
    }
  }
}
