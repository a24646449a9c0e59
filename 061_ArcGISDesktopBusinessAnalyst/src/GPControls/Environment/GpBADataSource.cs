/*
 * Geoprocessing value control that shows and edits a Business Analyst data source environment
 * string. Each time the raw value is set or updated, it deserializes the string through QueuedTask
 * into a DataSourceInfo, wraps it in a GpBADataSourceValue for binding and raises a change
 * notification. If that fails, it wraps the raw string instead. The country switcher command seeds
 * a dialog from the current value, serializes the chosen source back into Value and publishes
 * BADataSourceChangedEvent. A flag stops a second switcher from opening while one is pending.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.Images;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.Environment
{
	[gpControl("component/Environment/GpBADataSource.xaml")]
	internal class GpBADataSource : ValueControlBase
	{
		#region Override Methods

		public GpBADataSource()
		{
		}

		public override void update_value()
		{
			base.update_value();
			// update_async is not awaited, so the displayed value refreshes after this override
			// has already returned.
			update_async();
		}

		public override void setValueRaw(string val)
		{
			base.setValueRaw(val);
			update_async();
		}

		#endregion

		#region Data Binding Resources

		public GpBADataSourceValue GpBADataSourceValue { get; set; }

		#endregion

		#region Commands

		private ICommand _showCountrySwitcherCommand;

		public ICommand ShowCountrySwitcherCommand
		{
			get
			{
				// The command is created on first access and the same instance is returned
				// afterwards.
				return
					_showCountrySwitcherCommand ?? (_showCountrySwitcherCommand = new RelayCommand(ShowCountrySwitcherAsync, true));
			}
		}

		#endregion

		#region Updating Methods

		private async Task update_async()
		{
			try
			{
				// Any exception here, from deserializing or from the constructor rejecting an
				// unknown CalcSource, falls to the catch, which displays the raw string instead.
				DataSourceInfo dataSourceInfo = await DeserializeDataSourceInfoAsync(getValueRaw());

				GpBADataSourceValue = new GpBADataSourceValue(dataSourceInfo);
			}
			catch (Exception)
			{
				GpBADataSourceValue = new GpBADataSourceValue(getValueRaw());
			}
			// The notification is raised on both paths, so bindings always pick up the newly built
			// wrapper.
			notify(() => GpBADataSourceValue);
		}		
		#endregion

		#region Private Variables

		private bool _isSwitcherOpen;

		#endregion

		#region Country Switcher Methods

		private async Task ShowCountrySwitcherAsync()
		{
			// Guards against a second click opening another switcher while the first is still
			// awaiting; the flag is cleared however the method exits.
			if (_isSwitcherOpen) return;
			_isSwitcherOpen = true;

			try
			{
				IDataSourceSettings settings = CountrySwitcherSettings.Create(await DeserializeDataSourceInfoAsync(getValueRaw()));
				settings = await CountrySwitcherApi.ShowCountrySwitcherAsync(settings);
				// A null result from the switcher leaves Value unchanged and publishes nothing.
				if (settings != null)
				{
					DataSourceInfo? info = DataSourceSettingsTools.GetInfoFromSettings(settings);
					if (info.HasValue)
					{
						Value = await SerializeDataSourceInfoAsync(info.Value);
						// The event is published only after Value already holds the newly
						// serialized string.
						BADataSourceChangedEvent.Publish(new BADataSourceChangedEventArgs(settings));
					}
				}
			}
			finally
			{
				_isSwitcherOpen = false;
			}
		}

		#endregion

		#region Environment String Methods

		/// <summary>
		/// Both wrappers run the data source service calls inside QueuedTask.Run, on ArcGIS Pro's
		/// main CIM thread rather than the UI thread.
		/// </summary>
		private static async Task<DataSourceInfo> DeserializeDataSourceInfoAsync(string envstr)=>
			await QueuedTask.Run(()=>DeserializeDataSourceInfoSync(envstr));

		private static async Task<string> SerializeDataSourceInfoAsync(DataSourceInfo info) => await QueuedTask.Run(() => SerializeDataSourceInfoSync(info));

		private static DataSourceInfo DeserializeDataSourceInfoSync(string envstr)
		{
			IDataSourceService service = BAServicesManager.Instance.DataSourceService;
			// A null or empty string skips deserialization and instead asks the service for a data
			// source with an empty identifier.
			return !string.IsNullOrEmpty(envstr) ? service.DeserializeDataSource(envstr, true) : service.GetDataSource(string.Empty);
		}

		private static string SerializeDataSourceInfoSync(DataSourceInfo info)
		{
			return BAServicesManager.Instance.DataSourceService.SerializeDataSource(info);
		}
		#endregion
	}

	/// <summary>
	/// Display model bound by the control: a name, a 16-pixel icon and, when parsing succeeded, the
	/// DataSourceInfo it was built from.
	/// </summary>
	internal class GpBADataSourceValue
	{
		public string DisplayName { get; }

		public ImageSource ImageSource { get; }

		public DataSourceInfo? SourceSettings { get; }

		public GpBADataSourceValue(DataSourceInfo selectedSettings)
		{
			string alias = string.Empty;

			// Local uses the dataset ID as its fallback name. Online formats a localized alias
			// from the country ID and hierarchy. CustomData uses a fixed localized label. Any
			// other source throws.
			switch (selectedSettings.source)
			{
				case CalcSource.Local:
					ImageSource = ResourceImages.Common.Computer.CreateImageSource16();
					alias = selectedSettings.datasetID;
					break;

				case CalcSource.Online:
					ImageSource = ResourceImages.Common.Portal.CreateImageSource16();
					alias = string.Format(ArcGIS.Desktop.BusinessAnalyst.LocalResources.GPControls.gpBADataSource.DefaultSourceAlias,
						selectedSettings.countryID,
						selectedSettings.countryHierarchy);
					break;

				case CalcSource.CustomData:
					ImageSource = ResourceImages.Common.Computer.CreateImageSource16();
					alias = LocalResources.CountrySwitcher.CountrySwitcher.CustomDataVariable;
					break;
				default:
					throw new Exception("Invalid CalcSource");
			}

			// An alias stored in the settings wins over the derived one; for example, an Online
			// source with an empty alias shows the formatted country and hierarchy text.
			DisplayName = !string.IsNullOrEmpty(selectedSettings.alias) ? selectedSettings.alias : alias;
			SourceSettings = selectedSettings;
		}

		/// <summary>
		/// Used when parsing fails, so SourceSettings is always null here; for a null or empty
		/// string the name and icon also stay null.
		/// </summary>
		public GpBADataSourceValue(string blankEnvValue)
		{
			// empty string is delivered when configuration in tool parameters dialog is not resolved successfully
			if (!string.IsNullOrEmpty(blankEnvValue))
			{
				// When ParseAlias returns null, the generic error text is shown; in both cases the
				// error icon is used.
				DisplayName = DataSourceSettingsTools.ParseAlias(blankEnvValue) ?? CommonRes.Error;
				ImageSource = ResourceImages.Common.GenericError.CreateImageSource16();
			}
		}
	}
}
