/*
 * Puts a command and a tooltip onto a button inside a DataGrid once the grid has loaded. On each
 * Loaded event the behavior takes the first Button found by a recursive search of the grid's
 * visual tree. It then copies the Command and ToolTip values stored on the behavior onto that
 * button. The values are read only at that moment, so later changes reach the button only when the
 * grid loads again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class DataGridSelectAllCommandBehavior : Behavior<DataGrid>
  {
    /// <summary>
    /// This is registered as attached, but it is read through GetCommand(this), so it must be set
    /// on the behavior object and not on the grid.
    /// </summary>
    private static readonly DependencyProperty CommandProperty =
      DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(DataGridSelectAllCommandBehavior), new PropertyMetadata(null));

    private static readonly DependencyProperty ToolTipProperty =
      DependencyProperty.RegisterAttached("ToolTip", typeof(string), typeof(DataGridSelectAllCommandBehavior), new PropertyMetadata(null));

    internal static void SetCommand(DependencyObject dp, ICommand value)
    {
      dp.SetValue(CommandProperty, value);
    }

    internal static ICommand GetCommand(DependencyObject dp)
    {
      return (ICommand)dp.GetValue(CommandProperty);
    }

    internal static void SetToolTip(DependencyObject dp, string value)
    {
      dp.SetValue(ToolTipProperty, value);
    }

    internal static string GetToolTip(DependencyObject dp)
    {
      return (string)dp.GetValue(ToolTipProperty);
    }

    protected override void OnAttached()
    {
      base.OnAttached();
      this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
    }

    protected override void OnDetaching()
    {
      this.AssociatedObject.Loaded -= this.AssociatedObject_Loaded;
      base.OnDetaching();
    }

    private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
    {
      // This waits for Loaded because the template's button is not in the visual tree before then;
      // if no Button is found, nothing changes.
      var header = AssociatedObject.FindVisualChild<Button>(true);
      if (header != null)
      {
        if (GetCommand(this) != null)
        {
          header.Command = GetCommand(this);
        }

        if (!string.IsNullOrEmpty(GetToolTip(this)))
        {
          header.ToolTip = GetToolTip(this);
          // This keeps the tooltip showing when the command's CanExecute disables the button.
          ToolTipService.SetShowOnDisabled(header, true);
        }
      }
    }
  }
}
