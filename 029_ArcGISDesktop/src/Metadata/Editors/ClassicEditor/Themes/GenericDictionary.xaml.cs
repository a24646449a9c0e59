/*
 * Code-behind for a theme resource dictionary, holding the event handlers its templates attach and
 * three converters they bind through. When a tooltip opens, its text is shown in the editor view
 * model's status. Mouse handlers on a resize grip drive the Resizer commands in order: a single
 * press captures the mouse and starts a resize, moves update the size while capture is held,
 * release ends it and frees capture, and a double-click requests auto-size. The converters turn a
 * ResizeDirection into the grip's alignment, rotation and cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Controls;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Themes
{
  public partial class GenericDictionary : ResourceDictionary
  {
    private void UpdateStatusOpenTip(object sender, ToolTipEventArgs e)
    {
      e.Handled = true; //only do this once.
      if (e.Source is FrameworkElement)
      {
        FrameworkElement fe = e.Source as FrameworkElement;
        var tooltip = fe.ToolTip as string;
        // Only plain string tooltips are reported; a ToolTip element or other content object gives
        // null and is ignored.
        if (tooltip == null)
          return;
        var vm = Utils.GetClassicMetadataEditorViewModel(fe);
        vm.UpdateStatus(tooltip);
      }
    }

    private void PART_Grip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Limiting this to ClickCount 1 keeps the second press of a double-click from starting
      // another resize; that press goes to the double-click handler instead.
      if (e.ClickCount == 1)
      {
        (sender as FrameworkElement).CaptureMouse();
        // The grip is passed as both the command parameter and the command target.
        Resizer.StartResizeCommand.Execute((sender as FrameworkElement), (sender as FrameworkElement));
        e.Handled = true;
      }
    }

    private void PART_Grip_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var fe = sender as FrameworkElement;
      // Capture is the marker of an active resize, so a release with no matching single press,
      // such as the end of a double-click, does nothing.
      if (fe.IsMouseCaptured)
      {
        Resizer.EndResizeCommand.Execute(null, sender as FrameworkElement);
        fe.ReleaseMouseCapture();
        e.Handled = true;
      }
    }

    private void PART_Grip_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
      // Without capture a move is plain hovering and leaves the size alone.
      if ((sender as FrameworkElement).IsMouseCaptured)
      {
        Resizer.UpdateSizeCommand.Execute(null, sender as FrameworkElement);
        e.Handled = true;
      }
    }

    private void PART_Grip_MouseDoubleClick(object sender, System.Windows.Input.MouseEventArgs e)
    {
      if (e.LeftButton == MouseButtonState.Pressed)
      {
        Resizer.AutoSizeCommand.Execute(null, sender as FrameworkElement);
        e.Handled = true;
      }
    }
  }

  #region Converters

  internal sealed class GripAlignmentConverter : IValueConverter
  {
    #region IValueConverter Members
    /// <summary>
    /// The parameter picks the axis. NorthEast gives Right for Horizontal and Top for Vertical, and
    /// SouthWest gives Left and Bottom, so the grip sits in the corner it resizes.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      Orientation p = (Orientation)parameter;
      ResizeDirection d = (ResizeDirection)value;
      switch (p)
      {
        case Orientation.Horizontal:
          return ((d == ResizeDirection.NorthEast || d == ResizeDirection.SouthEast))?HorizontalAlignment.Right:HorizontalAlignment.Left;
        case Orientation.Vertical:
          return ((d == ResizeDirection.NorthEast || d == ResizeDirection.NorthWest))?VerticalAlignment.Top:VerticalAlignment.Bottom;
        default:
          return DependencyProperty.UnsetValue;
      }
    }

    /// <summary>
    /// The binding is one-way, so no conversion back is made.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return DependencyProperty.UnsetValue; 
    }
    #endregion
  }

  internal sealed class GripRotationConverter : IValueConverter
  {
    #region IValueConverter Members
    /// <summary>
    /// Returns degrees of rotation in 90-degree steps: SouthEast and any other value give 0,
    /// SouthWest 90, NorthWest 180, NorthEast 270.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      ResizeDirection d = (ResizeDirection)value;
      switch (d)
      {
        case ResizeDirection.SouthWest:
          return 90;
        case ResizeDirection.NorthWest:
          return 180;
        case ResizeDirection.NorthEast:
          return 270;
        default:
          return 0;
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return DependencyProperty.UnsetValue;
    }
    #endregion
  }

  internal sealed class GripCursorConverter : IValueConverter
  {
    #region IValueConverter Members
    /// <summary>
    /// The two diagonals map to the two diagonal sizing cursors, and any other direction returns
    /// UnsetValue.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
 
      switch ((ResizeDirection)value)
      {
        case ResizeDirection.NorthEast:
        case ResizeDirection.SouthWest:
          return Cursors.SizeNESW;
        case ResizeDirection.NorthWest:
        case ResizeDirection.SouthEast:
          return Cursors.SizeNWSE;
      }

      return DependencyProperty.UnsetValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      return DependencyProperty.UnsetValue;
    }
    #endregion
  }

  #endregion //Converters

}
