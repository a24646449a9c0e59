/*
 * Exposes an attached bool TargetProperty that, when set on a ProFlexGrid, calls
 * FinishRowEditing(false, true) each time the property's value changes, so a bound flag can end
 * row editing from outside the grid.
 */
using C1.WPF.Grid;
using System.Windows;
using Fw = ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

internal static class ProFlexGridEndEditingBehavior
{
  private static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty",
                                      typeof(bool),
                                      typeof(ProFlexGridEndEditingBehavior),
                                      new PropertyMetadata(false, OnTargetPropertyPropertyChanged));

  internal static void SetTargetProperty(DependencyObject dp, bool value)
  {
    dp.SetValue(TargetPropertyProperty, value);
  }
  internal static bool GetTargetProperty(DependencyObject dp)
  {
    return (bool)dp.GetValue(TargetPropertyProperty);
  }

  /// <summary>
  /// Fires only when the value actually changes, so each flip between true and false triggers one
  /// FinishRowEditing call, and setting the same value again does nothing.
  /// </summary>
  private static void OnTargetPropertyPropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
  {
    if (dp is Fw.Controls.ProFlexGrid dataGrid)
    {
      if (e.NewValue is bool)
        dataGrid.FinishRowEditing(false, true);
    }
  }
}
