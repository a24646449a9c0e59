using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// The attached settings of the editors that the provenance and property cells build in code:
	/// FocusOnLoaded gives the editor keyboard focus once it has loaded, so the user can type at once;
	/// SelectAllOnFocus selects the editor's text (or the text box inside it) whenever it gets focus.
	/// </summary>
	internal static class KnowledgeGraphTextBoxBehaviour
	{
		public static readonly DependencyProperty FocusOnLoadedProperty =
			DependencyProperty.RegisterAttached("FocusOnLoaded", typeof(bool), typeof(KnowledgeGraphTextBoxBehaviour), new PropertyMetadata(false, OnFocusOnLoadedChanged));

		public static readonly DependencyProperty SelectAllOnFocusProperty =
			DependencyProperty.RegisterAttached("SelectAllOnFocus", typeof(bool), typeof(KnowledgeGraphTextBoxBehaviour), new PropertyMetadata(false, OnSelectAllOnFocusChanged));

		public static void SetFocusOnLoaded(DependencyObject dp, bool value)
		{
			dp.SetValue(FocusOnLoadedProperty, value);
		}

		public static bool GetFocusOnLoaded(DependencyObject dp)
		{
			return (bool)dp.GetValue(FocusOnLoadedProperty);
		}

		public static void SetSelectAllOnFocus(DependencyObject dp, bool value)
		{
			dp.SetValue(SelectAllOnFocusProperty, value);
		}

		public static bool GetSelectAllOnFocus(DependencyObject dp)
		{
			return (bool)dp.GetValue(SelectAllOnFocusProperty);
		}

		private static void OnFocusOnLoadedChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is FrameworkElement element && e.NewValue is bool newValue)
			{
				// Detach first, so setting true twice attaches the handler once.
				element.Loaded -= Element_Loaded;
				if (newValue)
					element.Loaded += Element_Loaded;
			}
		}

		private static void Element_Loaded(object sender, RoutedEventArgs e)
		{
			if (sender is FrameworkElement element && GetFocusOnLoaded(element))
			{
				element.Focus();
				Keyboard.Focus(element);
			}
		}

		private static void OnSelectAllOnFocusChanged(DependencyObject dp, DependencyPropertyChangedEventArgs e)
		{
			if (dp is UIElement element && e.NewValue is bool newValue)
			{
				element.GotKeyboardFocus -= Element_GotKeyboardFocus;
				if (newValue)
					element.GotKeyboardFocus += Element_GotKeyboardFocus;
			}
		}

		private static void Element_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// The focus lands on the editor itself or on the text box of its template (a date picker).
			TextBox textBox = sender as TextBox ?? e.NewFocus as TextBox;
			if (textBox != null && GetSelectAllOnFocus((DependencyObject)sender))
				textBox.SelectAll();
		}
	}
}
