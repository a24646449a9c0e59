/*
 * Gives a window an attached flag that, when set to true, makes Escape close the window and makes
 * each activation clear and focus the first TextBox found in its visual tree. Setting the flag
 * back to false removes both handlers.
 */
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class AttachedProps
    {

        /// <summary>
        /// Defaults to false. The change callback runs only when the value actually changes, so
        /// setting true twice does not add the handlers twice.
        /// </summary>
        public static readonly DependencyProperty CloseOnEscapeProperty =
               DependencyProperty.RegisterAttached(
                   "CloseOnEscape",
                   typeof(bool),
                   typeof(ModelBuilderToolSearchDialog),
                   new FrameworkPropertyMetadata(false, new PropertyChangedCallback(CloseOnEscapeChanged)));


        public static bool GetCloseOnEscape(DependencyObject d)
        {
            return (bool)d.GetValue(CloseOnEscapeProperty);
        }

        public static void SetCloseOnEscape(DependencyObject d, bool value)
        {
            d.SetValue(CloseOnEscapeProperty, value);
        }

        private static void CloseOnEscapeChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            // Targets other than a Window are ignored, so the flag has no effect on them.
            var target = d as Window;

            if (target != null)
            {
                if ((bool)e.NewValue)
                {
                    target.PreviewKeyDown += Window_PreviewKeyDown;
                    target.Activated += Target_Activated;
                }
                else
                {
                    target.PreviewKeyDown -= Window_PreviewKeyDown;
                    target.Activated -= Target_Activated;
                }
            }
        }

        private static void Target_Activated(object sender, EventArgs e)
        {
            // Each activation resets the text, so the window always comes back with an empty box
            // that has keyboard focus.
            var txt = UIHelper.FindVisualChild<TextBox>(sender as Window);
            if (txt != null)
            {
                txt.Text = "";
                txt.Focus();
            }
        }

        private static void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var window = sender as Window;
            if (window != null
                && e.Key == Key.Escape)
            {
                window.Close();
            }
        }
    }
}
