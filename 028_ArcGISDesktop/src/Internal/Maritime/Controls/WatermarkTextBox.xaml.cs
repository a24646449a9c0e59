/*
 * Hosts a text box with a watermark and buttons for an unknown value, and exposes its settings as
 * dependency properties. Typing sets TextModifiedSinceFocus and losing focus clears it. Enter
 * moves focus onward, and the resulting loss of focus also clears the flag. The two buttons
 * replace Value with a new UnknownValue or an empty string.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    public partial class WatermarkTextBox : UserControl
    {
        /// <summary>
        /// Registered read-only, so only code holding this key can set the value; the public
        /// property's setter is protected and goes through the key.
        /// </summary>
        public static readonly DependencyPropertyKey TextModifiedSinceFocusPropertyKey =
            DependencyProperty.RegisterReadOnly("TextModifiedSinceFocus", typeof(bool), typeof(WatermarkTextBox), new PropertyMetadata(false));

        public static readonly DependencyProperty TextModifiedSinceFocusProperty = TextModifiedSinceFocusPropertyKey.DependencyProperty;

        public bool TextModifiedSinceFocus
        {
            get { return (bool)GetValue(TextModifiedSinceFocusProperty); }
            protected set { SetValue(TextModifiedSinceFocusPropertyKey, value); }
        }
        /// <summary>
        /// The default is one object created at registration and shared by every control that has
        /// not set Value, so it equals neither a string nor an UnknownValue.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(WatermarkTextBox), new PropertyMetadata(new object()));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set
            { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string), typeof(WatermarkTextBox), new PropertyMetadata("<Null>"));

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public static readonly DependencyProperty UnknownMarkerProperty =
            DependencyProperty.Register("UnknownMarker", typeof(string), typeof(WatermarkTextBox), new PropertyMetadata("<Unknown>"));

        public string UnknownMarker
        {
            get { return (string)GetValue(UnknownMarkerProperty); }
            set { SetValue(UnknownMarkerProperty, value); }
        }

        public static readonly DependencyProperty SupportsUnknownValueProperty =
            DependencyProperty.Register("SupportsUnknownValue", typeof(bool), typeof(WatermarkTextBox), new PropertyMetadata(true));

        public bool SupportsUnknownValue
        {
            get { return (bool)GetValue(SupportsUnknownValueProperty); }
            set { SetValue(SupportsUnknownValueProperty, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(WatermarkTextBox), new PropertyMetadata(false));
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public WatermarkTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tab is excluded because tabbing into the box delivers its key-up here without any edit.
        /// Every other key, including Enter and the arrows, marks the text as modified.
        /// </summary>
        private void textSource_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != System.Windows.Input.Key.Tab)
            {
                TextModifiedSinceFocus = true;
            }

            // Enter commits by moving focus to the next element, and the LostFocus that follows
            // resets the modified flag.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                (sender as System.Windows.UIElement).MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
            }
        }
        /// <summary>
        /// Resets the flag so each focus visit starts out unmodified.
        /// </summary>
        private void textSource_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextModifiedSinceFocus = false;
        }

        /// <summary>
        /// Replaces Value with a new UnknownValue; each click creates a separate instance.
        /// </summary>
        private void unknownButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Value = new UnknownValue();
        }
        /// <summary>
        /// Leaves the unknown state by setting Value to an empty string rather than null.
        /// </summary>
        private void clearUnknownButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Value = "";
        }
    }
}
