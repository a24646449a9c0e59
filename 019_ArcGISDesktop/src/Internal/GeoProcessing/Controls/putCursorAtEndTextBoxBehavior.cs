/*
 * Moves a TextBox's caret to the end of its text each time it gains focus; when attached to any
 * other UIElement, the behavior subscribes to nothing.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
  class PutCursorAtEndTextBoxBehavior : Behavior<UIElement>
  {
    TextBox textBox;

    protected override void OnAttached()
    {
      base.OnAttached();

      textBox = this.AssociatedObject as TextBox;
      if (textBox == null)
        return;

      textBox.GotFocus += TextBoxGotFocus;
    }

    protected override void OnDetaching()
    {
      if (textBox == null)
        return;

      textBox.GotFocus -= TextBoxGotFocus;

      base.OnDetaching();
    }

    void TextBoxGotFocus(object sender, RoutedEventArgs routedEventArgs)
    {
      // Text.Length is the index just after the last character; empty text gives 0.
      textBox.CaretIndex = textBox.Text.Length;
    }
  }
}
