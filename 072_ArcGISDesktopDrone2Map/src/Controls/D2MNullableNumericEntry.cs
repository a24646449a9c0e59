using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Drone2Map.Controls
{
    /// <summary>
    /// A text box for a number that may be empty: the text is read as a number kept between
    /// Minimum and Maximum and shown with DecimalPlaces decimals; empty text (or the clear key,
    /// Escape, while ClearButtonVisibility is Visible) gives no value. Text that is no number puts
    /// the last value back.
    /// </summary>
    public class D2MNullableNumericEntry : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(D2MNullableNumericEntry),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((D2MNullableNumericEntry)d).ShowValue()));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(D2MNullableNumericEntry),
            new PropertyMetadata(double.MinValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(D2MNullableNumericEntry),
            new PropertyMetadata(double.MaxValue));

        public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register(nameof(DecimalPlaces), typeof(int), typeof(D2MNullableNumericEntry),
            new PropertyMetadata(0, (d, e) => ((D2MNullableNumericEntry)d).ShowValue()));

        public static readonly DependencyProperty ClearButtonVisibilityProperty = DependencyProperty.Register(nameof(ClearButtonVisibility), typeof(Visibility), typeof(D2MNullableNumericEntry),
            new PropertyMetadata(Visibility.Collapsed));

        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public int DecimalPlaces
        {
            get => (int)GetValue(DecimalPlacesProperty);
            set => SetValue(DecimalPlacesProperty, value);
        }

        public Visibility ClearButtonVisibility
        {
            get => (Visibility)GetValue(ClearButtonVisibilityProperty);
            set => SetValue(ClearButtonVisibilityProperty, value);
        }

        /// <summary>
        /// The value of a text: null for empty text, the number kept between the limits, or the
        /// current value for text that is no number.
        /// </summary>
        internal static double? Parse(string text, double? current, double minimum, double maximum)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var number))
                return current;
            return Math.Min(Math.Max(number, minimum), maximum);
        }

        private void ShowValue()
        {
            Text = Value?.ToString("F" + Math.Max(0, DecimalPlaces), CultureInfo.CurrentCulture) ?? string.Empty;
        }

        private void Commit()
        {
            Value = Parse(Text, Value, Minimum, Maximum);
            ShowValue();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            Commit();
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                Commit();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && ClearButtonVisibility == Visibility.Visible)
            {
                Value = null;
                ShowValue();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
