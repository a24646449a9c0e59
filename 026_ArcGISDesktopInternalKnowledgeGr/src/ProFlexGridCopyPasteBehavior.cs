/*
 * Adds Ctrl+C copying to a ProFlexGrid whose DataContext implements ISupportCopyToClipboard.
 * Enabling the attached IsEnabled flag subscribes a PreviewKeyDown handler, and disabling it
 * unsubscribes the handler. The text placed on the clipboard is whatever the view model's
 * PrepareClipboardData returns.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal static class ProFlexGridCopyPasteBehavior
    {
        /// <summary>
        /// Defaults to false. The callback fires only on an actual change, so enabling twice does
        /// not subscribe the handler twice.
        /// </summary>
        private static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool),
                typeof(ProFlexGridCopyPasteBehavior), new PropertyMetadata(false, OnIsEnabledPropertyChanged));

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
            if (dp is ProFlexGrid grid)
            {
                if (e.NewValue is bool isEnabled)
                {
                    if (isEnabled)
                    {
                        grid.PreviewKeyDown += ProFlexGrid_PreviewKeyDown;
                    }
                    else
                    {
                        grid.PreviewKeyDown -= ProFlexGrid_PreviewKeyDown;
                    }
                }
            }
        }

        private static void ProFlexGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is ProFlexGrid grid)
            {
                // Other keys, and grids whose DataContext lacks ISupportCopyToClipboard, pass
                // through without being marked handled.
                if (grid.DataContext is ISupportCopyToClipboard viewModel)
                {
                    if (e.Key == Key.C && KeyboardHelpers.IsControlDown())
                    {
                        // Marking the preview event handled stops later KeyDown handlers on the
                        // route from also processing Ctrl+C.
                        e.Handled = true;
                        Clipboard.SetText(viewModel.PrepareClipboardData());
                    }
                }
            }
        }
    }
}
