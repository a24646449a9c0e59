/*
 * For a ComboBox that is visible when loaded, this hooks preview mouse down and up on its
 * PART_Popup. A press anywhere inside a ToggleButton in the popup flips that button's IsChecked
 * directly and is marked handled, so the press never reaches the click handling that would close
 * the dropdown. The popup's Tag records that this happened. The matching release is then swallowed
 * as well and the Tag cleared. The Tag is the only state the two handlers share, so this relies on
 * each down arriving before its up.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static class ComboBoxPreventClosingOnExpanderClickBehavior
  {
    private static readonly DependencyProperty IsEnabledProperty =
      DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(ComboBoxPreventClosingOnExpanderClickBehavior),
        new PropertyMetadata(false, OnIsEnabledPropertyChanged));

    internal static void SetIsEnabled(DependencyObject dp, bool value)
    {
      dp.SetValue(IsEnabledProperty, value);
    }

    internal static bool GetIsEnabled(DependencyObject dp)
    {
      return (bool)dp.GetValue(IsEnabledProperty);
    }

    private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      if (dp is ComboBox comboBox)
      {
        if (e.NewValue is bool && (bool)e.NewValue == true)
        {
          comboBox.Loaded += ComboBox_Loaded;
        }

        else
        {
          comboBox.Loaded -= ComboBox_Loaded;
        }
      }
    }

    private static void ComboBox_Loaded(object sender, RoutedEventArgs e)
    {
      var comboBox = sender as ComboBox;
      // A ComboBox that is not visible when loaded gets no handlers on that load.
      if (comboBox is not null && comboBox.Visibility == Visibility.Visible)
      {
        var popup = comboBox.FindVisualChildByName<Popup>("PART_Popup", true);

        if (popup is not null)
        {
          popup.PreviewMouseDown += Popup_PreviewMouseDown;
          popup.PreviewMouseUp += Popup_PreviewMouseUp;
        }
      }
    }

    private static void Popup_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // OriginalSource is the element actually hit, which may sit deep in the button's template,
      // so the walk upward finds the enclosing button.
      var toggleButton = (e.OriginalSource as DependencyObject).FindVisualParent<ToggleButton>();
      if (toggleButton != null)
      {
        // IsChecked is a bool?, and negating null gives null, so a button in the indeterminate
        // state stays indeterminate.
        toggleButton.IsChecked = !toggleButton.IsChecked;
        e.Handled = true;
        if (sender is Popup popup)
          popup.Tag = true;
      }
    }

    private static void Popup_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
      var popup = sender as Popup;
      // A release that was not preceded by a handled press, with Tag not true, passes through
      // untouched.
      if (popup is not null && popup.Tag is bool wasToggled && wasToggled == true)
      {
        popup.Tag = null;
        e.Handled = true;
      }
    }
  }
}
