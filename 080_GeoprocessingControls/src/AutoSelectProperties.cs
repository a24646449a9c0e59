/*
 * Attached boolean properties that make a TextBox select all of its text when it gains keyboard
 * focus or mouse capture. Setting AutoSelectText on an element subscribes the handler to both
 * events, and clearing it unsubscribes. PreventAutoSelectText is registered with its own
 * accessors, and both properties default to false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Geoprocessing.Controls
{
    class AutoSelectProperties
    {
        public static readonly DependencyProperty AutoSelectTextProperty =
            DependencyProperty.RegisterAttached(
                    "AutoSelectText",
                    typeof(bool),
                    typeof(AutoSelectProperties),
                    new PropertyMetadata(
                        OnAutoSelectTextChanged));

        public static readonly DependencyProperty PreventAutoSelectTextProperty =
            DependencyProperty.RegisterAttached(
                    "PreventAutoSelectText",
                    typeof(bool),
                    typeof(AutoSelectProperties),
                    null);

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true twice does not
        /// attach the handlers twice. Targets that are not FrameworkElements are ignored without
        /// error.
        /// </summary>
        static void OnAutoSelectTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element != null)
            {
                if ((bool)e.NewValue)
                {
                    element.GotKeyboardFocus += OnGotFocus;
                    element.GotMouseCapture += OnGotFocus;
                }
                else
                {
                    element.GotKeyboardFocus -= OnGotFocus;
                    element.GotMouseCapture -= OnGotFocus;
                }
            }
        }

        /// <summary>
        /// GotKeyboardFocus is a bubbling routed event, so an ancestor panel with AutoSelectText
        /// set also reaches this handler. Checking e.Source selects the text of whichever TextBox
        /// raised the event, and any other source is left alone.
        /// </summary>
        private static void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source is TextBox)
                (e.Source as TextBox).SelectAll();
        }

        public static bool GetAutoSelectText(DependencyObject target)
        {
            return (bool)target.GetValue(AutoSelectTextProperty);
        }

        public static void SetAutoSelectText(DependencyObject target, bool value)
        {
            target.SetValue(AutoSelectTextProperty, value);
        }

        public static bool GetPreventAutoSelectText(DependencyObject target)
        {
            return (bool)target.GetValue(PreventAutoSelectTextProperty);
        }

        public static void SetPreventAutoSelectText(DependencyObject target, bool value)
        {
            target.SetValue(PreventAutoSelectTextProperty, value);
        }
    }
}
