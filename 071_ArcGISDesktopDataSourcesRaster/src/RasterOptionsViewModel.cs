/*
 * Backs the raster options page. The constructor stores a folder-browse command, four color-scheme
 * reset commands and a help command, and reads a perspective-imagery flag from the category
 * registry. The browse, reset and help commands are kept on a dynamic settings wrapper or in a
 * field. Uninitialize disconnects every command, detaches change handlers from the wrapper and its
 * two combo objects, then disposes the wrapper.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
	partial class RasterOptionsViewModel : Page
	{
		#region Private Members
		/// <summary>
		/// Dynamic wrapper holding bound values and commands; Uninitialize treats it as
		/// INotifyPropertyChanged and IDisposable.
		/// </summary>
		private dynamic _settings = new ObservableNativePSWrapper();
		private bool _isLoading = false;
		private bool _perspectiveImageryDisabled = false;
		private RelayCommand _helpCmd;
		private INativePropertySet _rasterOptions = null;
		private static string s_originalProxyFilesLocation = null;
		#endregion

		#region Contructors
		public RasterOptionsViewModel()
		{
			//now create all the commands
			_settings.BrowseProxyFilesLocationCommand = new RelayCommand(() =>
			{
				string location = RasterResources.RasterProxyFilesLocation;
				string filters = "esri_browseDialogFilters_folders";

				string selected;
				// The dialog is seeded with the current ProxyFilesLocation, and the setting
				// changes only when BrowseFolder returns true, so a cancelled dialog keeps the old
				// folder.
				if (DataSourcesRasterUtils.BrowseFolder(location, filters, _settings.ProxyFilesLocation as string, out selected))
				{
					_settings.ProxyFilesLocation = selected;
				}
			}, true);
			_settings.OnResetStretchColorSchemeCmd = new RelayCommand(
				() =>
				{
					ResetStretchColorScheme();
				}, () => true, true, true);

			_settings.OnResetClassifyColorSchemeCmd = new RelayCommand(
				() =>
				{
					ResetClassifyColorScheme();
				}, () => true, true, true);

			_settings.OnResetDiscreteColorSchemeCmd = new RelayCommand(
				() =>
				{
					ResetDiscreteColorScheme();
				}, () => true, true, true);

			_settings.OnResetUniqueValueColorSchemeCmd = new RelayCommand(
				() =>
				{
					ResetUniqueValueColorScheme();
				}, () => true, true, true);

			_helpCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic(
				"120001009"), () => true, false, false);

			// True when at least one component is registered in this category; a count of zero
			// leaves perspective imagery enabled.
			_perspectiveImageryDisabled = Categories.GetComponentElements("esri_datasourcesraster_perspectiveImageryDisabled").Count > 0;
		}
		#endregion

		#region Override
		protected override void Uninitialize()
		{
			try
			{
				base.Uninitialize();

				_helpCmd.Disconnect();

				// The commands are read back from the wrapper, so they must be disconnected before
				// the wrapper is disposed below.
				_settings.OnResetStretchColorSchemeCmd.Disconnect();
				_settings.OnResetClassifyColorSchemeCmd.Disconnect();
				_settings.OnResetDiscreteColorSchemeCmd.Disconnect();
				_settings.OnResetUniqueValueColorSchemeCmd.Disconnect();
				_settings.BrowseProxyFilesLocationCommand.Disconnect();

				((INotifyPropertyChanged)_settings).PropertyChanged -= OnSettingsChanged;
				((INotifyPropertyChanged)_settings.RgbCombo).PropertyChanged -= OnRgbComboChanged;
				((INotifyPropertyChanged)_settings.MsRgbCombo).PropertyChanged -= OnMsRgbComboChanged;

				((IDisposable)_settings).Dispose();
			}
			catch { }
		}
		#endregion
	}
}
