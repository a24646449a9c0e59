/*
 * Dialog window for choosing a font glyph, passing the given font and character to a GlyphPickerVM
 * and exposing the view model's values as read-only properties for the caller after closing. OK
 * sets DialogResult true, the close handler sets it false, and Escape closes without setting it.
 * The window's placement is restored from application settings when loaded and saved back when
 * closing.
 */
using Microsoft.Win32;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Interop;
using Win32 = ArcGIS.Desktop.Internal.Framework.Win32;

using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	public partial class GlyphPicker
	{
		private GlyphPickerVM _viewModel;
		public GlyphPicker(string fontFamilyName, string fontStyleName, FontType fontType, CIMFontVariation[] fontVariationSettings, int characterIndex)
		{
			_viewModel = new GlyphPickerVM();
			// DataContext is set before InitializeComponent so the XAML bindings resolve against
			// the view model from the start.
			DataContext = _viewModel;

			InitializeComponent();

			PreviewKeyDown += CloseOnEscape;

			// The view model is initialized after the key handler is attached.
			_viewModel.Initialize(fontFamilyName, fontStyleName, fontType, fontVariationSettings, characterIndex);
		}

		private void OK(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void Close(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void CloseOnEscape(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
				Close();
		}

		public string FontFamilyName
		{
			get
			{ return _viewModel.FontFamilyName; }
		}

		public string FontStyleName
		{
			get
			{ return _viewModel.FontStyleName; }
		}

		public FontType FontType => _viewModel.FontType;

		public CIMFontVariation[] FontVariationSettings => _viewModel.FontVariationSettings;

		/// <summary>
		/// These getters read the view model's current values and are only meaningful to the caller
		/// after the dialog has closed.
		/// </summary>
		public int CharacterIndex
		{
			get
			{ return _viewModel.CharacterIndex; }
		}		

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			ShowMinButton = false;
			// The minimize button is hidden and the saved placement is applied to the window
			// handle, which exists once the window has loaded.
			Framework.Win32.WindowPlacement.SetPlacement(new WindowInteropHelper(this).Handle, Mapping.Properties.Settings.Default.GlyphPickerPlacement, false);
		}

		private void OnClosing(object sender, CancelEventArgs e)
		{
			// Placement is saved on every close, whether by OK, Close or Escape.
			SaveSettings();
		}

		private void SaveSettings()
		{
			Settings settings = Mapping.Properties.Settings.Default;
			// With no settings object the placement is not saved.
			if (settings == null)
				return;

			settings.GlyphPickerPlacement = Framework.Win32.WindowPlacement.GetPlacement(new WindowInteropHelper(this).Handle);
			settings.Save();
		}
	}
}
