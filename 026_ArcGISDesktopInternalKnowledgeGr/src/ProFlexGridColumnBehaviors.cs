/*
 * Shows or hides one column of a ProFlexGrid through two attached properties: TargetColumnIndex
 * names the column and IsColumnVisible carries its visibility. A change to IsColumnVisible is the
 * only thing that applies a value. At that moment it reads TargetColumnIndex and writes the
 * column's IsVisible.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class ProFlexGridColumnBehaviors
    {
        /// <summary>
        /// Defaults to true, and the callback runs only when the value changes. TargetColumnIndex
        /// must therefore be set before IsColumnVisible changes, and changing the index later does
        /// not re-apply the visibility.
        /// </summary>
        private static readonly DependencyProperty IsColumnVisibleProperty = DependencyProperty.RegisterAttached("IsColumnVisible", typeof(bool),
                typeof(ProFlexGridColumnBehaviors), new PropertyMetadata(true, OnIsColumnVisiblePropertyChanged));

        /// <summary>
        /// The default of -1 selects no column, and any negative index is ignored by the callback.
        /// </summary>
        private static readonly DependencyProperty TargetColumnIndexProperty = DependencyProperty.RegisterAttached("TargetColumnIndex", typeof(int),
                typeof(ProFlexGridColumnBehaviors), new PropertyMetadata(-1));

        internal static void SetIsColumnVisible(DependencyObject dp, bool value)
        {
            dp.SetValue(IsColumnVisibleProperty, value);
        }

        /// <summary>
        /// Reads the IsColumnVisible value, the counterpart of SetIsColumnVisible.
        /// </summary>
        internal static bool GetIsVisible(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsColumnVisibleProperty);
        }

        internal static void SetTargetColumnIndex(DependencyObject dp, int value)
        {
            dp.SetValue(TargetColumnIndexProperty, value);
        }

        internal static int GetTargetColumnIndex(DependencyObject dp)
        {
            return (int)dp.GetValue(TargetColumnIndexProperty);
        }

        private static void OnIsColumnVisiblePropertyChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
        {
            if (dp is ProFlexGrid grid)
            {
                if (e.NewValue is bool isEnabled)
                {
                    int columnIndex = ProFlexGridColumnBehaviors.GetTargetColumnIndex(grid);
                    if (columnIndex >= 0)
                    {
                        grid.Columns[columnIndex].IsVisible = isEnabled;
                    }
                }
            }
        }
    }
}
