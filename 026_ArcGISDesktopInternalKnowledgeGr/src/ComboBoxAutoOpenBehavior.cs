/*
 * Once enabled, every Loaded event of the ComboBox is handled. A ComboBox that is hidden or
 * collapsed at that moment is forced closed. A visible, editable one gets a one-shot handler on
 * its template's PART_Popup Opened event. When the popup opens, that handler removes itself, walks
 * up to the owning ComboBox, waits 100 ms and moves keyboard focus into PART_EditableTextBox.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static class ComboBoxAutoOpenBehavior
  {
    private static readonly DependencyProperty IsEnabledProperty =
      DependencyProperty.RegisterAttached(
        "IsEnabled",
        typeof(bool),
        typeof(ComboBoxAutoOpenBehavior),
        new PropertyMetadata(false, OnIsEnabledPropertyChanged));

    internal static void SetIsEnabled(DependencyObject dp, bool value)
    {
      dp.SetValue(IsEnabledProperty, value);
    }

    internal static bool GetIsEnabled(DependencyObject dp)
    {
      return (bool)dp.GetValue(IsEnabledProperty);
    }

    private static void
    OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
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
      if (comboBox is not null)
      {
        // Applies to both Hidden and Collapsed.
        if (comboBox.Visibility != Visibility.Visible)
          comboBox.IsDropDownOpen = false;

        if (comboBox.Visibility == Visibility.Visible && comboBox.IsEditable)
        {
          // Loaded fires again whenever the ComboBox re-enters the visual tree, which subscribes
          // once more after the previous one-shot handler has removed itself.
          var popup = comboBox.FindVisualChildByName<Popup>("PART_Popup", true);
          if (popup is not null)
            popup.Opened += Popup_Opened;
        }
      }
    }

    private static async void Popup_Opened(object sender, EventArgs e)
    {
      var popup = sender as Popup;
      // Self-removal limits each subscription to the first time the popup opens.
      if (popup is not null)
        popup.Opened -= Popup_Opened;
      // If no ComboBox is found above the popup, nothing gets focus.
      var cb = (sender as DependencyObject).FindVisualParent<ComboBox>();
      if (cb is not null) 
      {
        var tb = cb.FindVisualChildByName<TextBox>("PART_EditableTextBox", true);
        if (tb is not null)
        {
          // The await resumes on the UI thread, so Focus is called on the dispatcher thread after
          // the popup has had the delay to finish opening.
          await Task.Delay(100); // prevent odd behavior
          tb.Focus();
        }
      }
    }
  }
}
