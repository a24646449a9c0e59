/*
 * Attached behavior that, when its boolean property is true on an element, selects all text of any
 * TextBox that receives focus inside that element. It also turns the first click on an unfocused
 * element into a plain focus request. Without the mouse handling, the click that gives focus would
 * place the caret and undo the selection.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  public class SelectAllTextOnFocusBehavior
  {
    public static readonly DependencyProperty HighlightTextOnFocusProperty = DependencyProperty.RegisterAttached("HighlightTextOnFocus", typeof(bool), typeof(SelectAllTextOnFocusBehavior), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnEnableChanged)));

    public static bool GetEnable(FrameworkElement frameworkElement)
    {
      return (bool)frameworkElement.GetValue(HighlightTextOnFocusProperty);
    }

    public static void SetEnable(FrameworkElement frameworkElement, bool value)
    {
      frameworkElement.SetValue(HighlightTextOnFocusProperty, value);
    }

    private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // it's plausible that we could call this from things that aren't frameworkElements
      if (!(d is FrameworkElement fe))
      { return; }

      // Non-boolean values are ignored. Because the callback fires only on a real change, the
      // handlers are not attached twice.
      if (e.NewValue is bool == false)
      { return; }

      if ((bool)e.NewValue)
      {
        fe.GotFocus += SelectAll;
        fe.PreviewMouseDown += IgnoreMouseButton;
      }
      else
      {
        fe.GotFocus -= SelectAll;
        fe.PreviewMouseDown -= IgnoreMouseButton;
      }
    }

    // ------------------------
    private static void SelectAll(object sender, RoutedEventArgs e)
    {
      if (!(e.OriginalSource is FrameworkElement fe))
      { return; }
      if (fe is TextBox tb)
      {
        tb.SelectAll();
      }
    }

    // --------------------
    private static void IgnoreMouseButton(object sender, MouseButtonEventArgs e)
    {
      // Once keyboard focus is inside, clicks pass through so the user can place the caret.
      if (!(sender is FrameworkElement fe) || fe.IsKeyboardFocusWithin)
      { return; }

      e.Handled = true;
      _ = fe.Focus();
    }
  }
}
