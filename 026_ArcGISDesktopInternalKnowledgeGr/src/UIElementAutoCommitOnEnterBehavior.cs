using System.Windows;
using System.Windows.Controls;
using Input = System.Windows.Input;

using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Attached property that commits the current row edit within a <see cref="DataGrid"/> when the Enter key is pressed
  /// </summary>
  internal static class UIElementAutoCommitOnEnterBehavior
  {
    private static readonly DependencyProperty IsEnabledProperty;

    /// <summary>
    /// Creates <see cref="UIElementAutoCommitOnEnterBehavior"/>
    /// </summary>
    static UIElementAutoCommitOnEnterBehavior()
    {
      // Registered in the static constructor so the field is set before any Set or Get call.
      IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled",
        typeof(bool),
        typeof(UIElementAutoCommitOnEnterBehavior),
        new PropertyMetadata(false, OnIsEnabledPropertyChanged));
    }
    /// <summary>
    /// Sets whether the behavior is enabled on the element.
    /// </summary>
    /// <param name="dp">Element the behavior is attached to</param>
    /// <param name="value">The value of the dependecy property</param>
    internal static void SetIsEnabled(DependencyObject dp, bool value)
    {
      dp.SetValue(IsEnabledProperty, value);
    }

    /// <summary>
    /// Gets whether the behavior is enabled on the element.
    /// </summary>
    /// <param name="dp">Element the behavior is attached to</param>
    /// <returns>The value of the dependecy property</returns>
    internal static bool GetIsEnabled(DependencyObject dp)
    {
      return (bool)dp.GetValue(IsEnabledProperty);
    }


    /// <summary>
    /// Subscribes to or unsubscribes from the key events of the element when the IsEnabled property changes.
    /// </summary>
    /// <param name="dp">Element the behavior is attached to.</param>
    /// <param name="e">The change of the IsEnabled property.</param>
    private static void OnIsEnabledPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
    {
      if (!(dp is UIElement element))
      {
        return;
      }

      var isEnabled = e.NewValue;
      // Each true value adds one handler; setting true twice without false in between subscribes
      // twice, making one Enter commit twice.
      if (isEnabled is bool && (bool)isEnabled)
      {
        element.PreviewKeyDown += UIElement_PreviewKeyDown;
      }
      else
      {
        // Removing a handler that was never added does nothing, so false is harmless on its own.
        element.PreviewKeyDown -= UIElement_PreviewKeyDown;
      }
    }

    /// <summary>
    /// Commits the row edit of the data grid that contains the element when Enter is pressed.
    /// </summary>
    /// <param name="sender">The element that received the key press</param>
    /// <param name="e">The key event arguments</param>
    private static void UIElement_PreviewKeyDown(object sender, Input.KeyEventArgs e)
    {
      if (e.Key == Input.Key.Enter)
      {
        var uiElement = sender as UIElement;

        // Does nothing when the element is not inside a DataGrid, and Enter then passes through
        // untouched.
        var dataGrid = uiElement?.FindVisualParent<DataGrid>();
        if (dataGrid != null)
        {
          // Commits the whole row, and with true exits edit mode, so the bound item is updated at
          // once.
          dataGrid.CommitEdit(DataGridEditingUnit.Row, true);

          // Handled stops the grid's own Enter handling, which would otherwise move to the next
          // row.
          e.Handled = true;
        }
      }
    }
  }
}
