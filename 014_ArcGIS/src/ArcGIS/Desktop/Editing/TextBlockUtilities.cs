/*
 * AutoToolTip attached property for TextBlocks. When it is true, the text is trimmed with an
 * ellipsis, and the full text is shown as a tooltip only when it does not fit or contains a line
 * break. The tooltip is worked out again on Loaded, on SizeChanged and whenever the TextBlockText
 * attached property changes, which lets a binding trigger a recheck.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class TextBlockUtilities
	{
		public static readonly DependencyProperty AutoToolTipProperty;

		public static readonly DependencyProperty TextBlockTextProperty;

		/// <summary>
		/// Either a carriage return or a line feed marks text as multi-line.
		/// </summary>
		public static char[] NewLineChars;

		static TextBlockUtilities()
		{
			NewLineChars = new char[2] { '\r', '\n' };
			AutoToolTipProperty = DependencyProperty.RegisterAttached("AutoToolTip", typeof(bool), typeof(TextBlockUtilities), new FrameworkPropertyMetadata(false, OnAutoToolTipBindingPropertyChanged));
			TextBlockTextProperty = DependencyProperty.RegisterAttached("TextBlockText", typeof(string), typeof(TextBlockUtilities), new FrameworkPropertyMetadata(null, OnTextBlockTextChanged));
		}

		public static void SetAutoToolTip(DependencyObject element, bool value)
		{
			element.SetValue(AutoToolTipProperty, value);
		}

		public static bool GetAutoToolTip(DependencyObject element)
		{
			return (bool)element.GetValue(AutoToolTipProperty);
		}

		private static void OnAutoToolTipBindingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is TextBlock textBlock))
			{
				return;
			}
			// The new value is a boxed bool, so Equals(true) compares its value.
			if (e.NewValue.Equals(true))
			{
				textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
				textBlock.SizeChanged += OnTextBlockSizeChanged;
				textBlock.Loaded += OnTextBlockLoaded;
				// Does nothing if the TextBlock is not loaded yet; the Loaded handler covers that
				// case.
				UpdateTooltip(textBlock);
			}
			else
			{
				// Turning the property off only detaches the handlers; the trimming and any
				// tooltip already set remain.
				textBlock.SizeChanged -= OnTextBlockSizeChanged;
				textBlock.Loaded -= OnTextBlockLoaded;
			}
		}

		private static void OnTextBlockLoaded(object sender, RoutedEventArgs e)
		{
			UpdateTooltip(sender as TextBlock);
		}

		private static void OnTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateTooltip(sender as TextBlock);
		}

		private static void UpdateTooltip(TextBlock textBlock)
		{
			// Unloaded or null TextBlocks are skipped, since their sizes are not yet usable.
			if (textBlock != null && textBlock.IsLoaded)
			{
				// Measuring with unlimited space makes DesiredSize the untrimmed width, margins
				// included, which is why both margins are subtracted next.
				textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				// Example: DesiredSize.Width 120 with margins of 2 and 2 needs 116; an ActualWidth
				// of 100 is less, so the text becomes the tooltip. Otherwise null clears it.
				ToolTipService.SetToolTip(textBlock, (textBlock.ActualWidth < textBlock.DesiredSize.Width - textBlock.Margin.Left - textBlock.Margin.Right || IsMultiLineText(textBlock.Text)) ? textBlock.Text : null);
			}
		}

		public static bool IsMultiLineText(string text)
		{
			if (text != null)
			{
				// Null text counts as a single line.
				return text.IndexOfAny(NewLineChars) >= 0;
			}
			return false;
		}

		public static void SetTextBlockText(DependencyObject d, string value)
		{
			d.SetValue(TextBlockTextProperty, value);
		}

		public static string GetTextBlockText(DependencyObject d)
		{
			return (string)d.GetValue(TextBlockTextProperty);
		}

		private static void OnTextBlockTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Runs whatever the value of AutoToolTip; the new value is not copied into Text and
			// only triggers the recheck.
			UpdateTooltip(d as TextBlock);
		}
	}
}
