/*
 * Provides the dialog shell for managing style references, with its data and logic in
 * StyleReferencesVM. It restores its saved screen placement once a window handle exists. On
 * closing it always saves both the placement and the view-model settings, but it applies the view
 * model's changes only when closed with OK.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Framework.Win32;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Interaction logic for StyleReferences.xaml
	/// </summary>
	public partial class StyleReferences : MetroWindow
	{
		private StyleReferencesVM _viewModel;
		
		public StyleReferences()
		{
			// The view model becomes the DataContext before InitializeComponent, so XAML bindings
			// resolve against it from the start.
			_viewModel = new StyleReferencesVM();
			this.DataContext = _viewModel;
			InitializeComponent();
			_viewModel.InitializeAsync();
		}

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			// Placement needs the native window handle, which exists only from this point on.
			WindowPlacement.SetPlacement(new System.Windows.Interop.WindowInteropHelper(this).Handle, Settings.Default.StyleReferencesPlacement, false);
		}

		void OK(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		void Close(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveSettings();
			_viewModel.SaveSettings();

			// Closing any other way leaves DialogResult false or null, so nothing is applied.
			if (this.DialogResult == null || !(bool)this.DialogResult)
				return;

			// Not awaited, so the window finishes closing while the changes are applied.
			_viewModel.ApplyAsync();
		}

		private void SaveSettings()
		{
			var settings = Settings.Default;
			if (settings != null)
			{
				settings.StyleReferencesPlacement = WindowPlacement.GetPlacement(new System.Windows.Interop.WindowInteropHelper(this).Handle);
				settings.Save();
			}
		}

	}
}
