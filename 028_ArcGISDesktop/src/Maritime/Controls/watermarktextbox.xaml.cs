/*
 * Code-behind for a text box control that keeps its bound content in Value. It exposes a watermark
 * text, an unknown-value marker, a read-only flag and a switch for unknown-value support as
 * dependency properties. It also tracks whether the user has typed since the text box last gained
 * focus: key-ups set a read-only flag and losing focus clears it. Two buttons either set Value to
 * the UnknownValue default or clear it to an empty string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UnknownValue = ArcGIS.Desktop.Internal.Maritime.UnknownValue;

namespace ArcGIS.Desktop.Maritime.Controls
{
    public partial class WatermarkTextBox : UserControl
    {
        /// <summary>
        /// Registered as read-only, so outside code can read TextModifiedSinceFocus but only this
        /// class, through the key, can set it.
        /// </summary>
        public static readonly DependencyPropertyKey TextModifiedSinceFocusPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "TextModifiedSinceFocus",
                typeof(bool),
                typeof(WatermarkTextBox),
                new PropertyMetadata(false));
        public static readonly DependencyProperty TextModifiedSinceFocusProperty =
            TextModifiedSinceFocusPropertyKey.DependencyProperty;

        /// <summary>
        /// Typed as object so that Value can hold either text or the UnknownValue default set by
        /// the unknown button.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(object),
            typeof(WatermarkTextBox),
            new PropertyMetadata(new object()));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(
                "Watermark",
                typeof(string),
                typeof(WatermarkTextBox),
                new PropertyMetadata("<Null>"));

        public static readonly DependencyProperty UnknownMarkerProperty =
            DependencyProperty.Register(
                "UnknownMarker",
                typeof(string),
                typeof(WatermarkTextBox),
                new PropertyMetadata("<Unknown>"));

        public static readonly DependencyProperty SupportsUknownValueProperty =
            DependencyProperty.Register(
                "SupportsUknownValue",
                typeof(bool),
                typeof(WatermarkTextBox),
                new PropertyMetadata(true));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(
                "IsReadOnly",
                typeof(bool),
                typeof(WatermarkTextBox),
                new PropertyMetadata(false));

        public WatermarkTextBox()
        {
            InitializeComponent();
        }

        public bool TextModifiedSinceFocus
        {
            get { return (bool)GetValue(TextModifiedSinceFocusProperty); }
            protected set { SetValue(TextModifiedSinceFocusPropertyKey, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { this.SetValue(WatermarkProperty, value); }
        }

        public string UnknownMarker
        {
            get { return (string)GetValue(UnknownMarkerProperty); }
            set { this.SetValue(UnknownMarkerProperty, value); }
        }

        public bool SupportsUknownValue
        {
            get { return (bool)GetValue(SupportsUknownValueProperty); }
            set { this.SetValue(SupportsUknownValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { this.SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Any key other than Tab counts as an edit, so arrow keys and Return also mark the text as
        /// modified. Tab is left out, so tabbing into the box does not mark it.
        /// </summary>
        private void textSource_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab)
                this.TextModifiedSinceFocus = true;

            // Return moves focus to the next element in tab order, acting like Tab. The flag is
            // then cleared when the text source loses focus.
            if (e.Key == Key.Return)
            {
                FrameworkElement e2 = (FrameworkElement)sender;
                e2.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void textSource_LostFocus(object sender, RoutedEventArgs e)
        {
            this.TextModifiedSinceFocus = false;
        }

        /// <summary>
        /// Replaces whatever text was in Value with the UnknownValue default.
        /// clearUnknownButton_Click below reverses this with an empty string rather than null.
        /// </summary>
        private void unknownButton_Click(object sender, RoutedEventArgs e)
        {
            this.Value = default(UnknownValue);
        }

        private void clearUnknownButton_Click(object sender, RoutedEventArgs e)
        {
            this.Value = "";
        }
    }
}
