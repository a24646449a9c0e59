/*
 * Backs a property page that shows a raster dataset's multidimensional variable info and, when the
 * source allows it, lets the user rename variables, edit attribute values and define colormaps.
 * Initialization queries the info through the inherited data connection XML and builds a view
 * object, wiring edit handlers and commands into it only for editable sources. Each edit is
 * recorded in the inherited ModifiedValues map and sets IsModified. Commit groups those entries
 * per variable into JSON, sends it to the raster module and publishes a change event. Refresh
 * rebuilds the view read-only from a re-queried mosaic dataset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Raster;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages
{
	internal class MosaicDatasetMDInfoViewModel : RasterDatasetPropertyPageBase
  {
		#region Member Vars

		/// <summary>
		/// Backing field for CanRefresh; set from the dataset's isMosaicDataset flag.
		/// </summary>
		private bool _isMosaicDataset;
		private RelayCommand _onRefreshCommand;
		private RelayCommand _editVariableNameCmd;
		private RelayCommand _defineClrMapForVariableCmd;
		/// <summary>
		/// Current display names of variables not in edit mode; stays null until
		/// PopulateCurrentVariableNames finds a variable collection.
		/// </summary>
		private string[] _variableNames = null;
		/// <summary>
		/// Built by DataSourceRasterHelper and read only through dynamic members such as
		/// VariableInfos.
		/// </summary>
		private object _mdimInfo;
		private Dictionary<string, string> _perVarColormapParams = new Dictionary<string, string>();
		#endregion //Member Vars
		#region Constructors

		public MosaicDatasetMDInfoViewModel() { }

		/// <summary>
		/// Releases the three relay commands when the view model is finalized.
		/// </summary>
		~MosaicDatasetMDInfoViewModel()
		{
			RFxEditorUtils.ClearRelayCommand(ref _onRefreshCommand);
			RFxEditorUtils.ClearRelayCommand(ref _editVariableNameCmd);
			RFxEditorUtils.ClearRelayCommand(ref _defineClrMapForVariableCmd);
		}
		#endregion //Constructors
		#region Methods
		protected override async Task InitializeAsync()
		{
			try
			{
				// Base initialization runs first.
				await base.InitializeAsync();

				// Refresh button command delegate
				_onRefreshCommand = new RelayCommand(() =>
				{
					// Commit changes & refresh cache
					return OnRefreshMDInfo();

				}, true);

				// A null result leaves the page empty: no schema is built and CanRefresh stays
				// false.
				IDictionary<string, object> mdimInfoProps = await DataSourcesRasterModule.QueryMultidimensionalInfoAsync(_dataConnectionXML);
				if (mdimInfoProps == null)
					return;

				PortalUtils.TryGetMemberValue(mdimInfoProps, "isMosaicDataset", out bool isMosaicDataset);
				PortalUtils.TryGetMemberValue(mdimInfoProps, "canEditVariableAttributes", out bool canEditVariableAttributes);
				PortalUtils.TryGetMemberValue(mdimInfoProps, "isIntegerPixelType", out bool isIntegerPixelType);
				PortalUtils.TryGetMemberValue(mdimInfoProps, "multidimensionalInfo", out string jsonString);
				PortalUtils.TryGetMemberValue(mdimInfoProps, "isServiceSourceTypeDataset", out bool isServiceSourceTypeDataset);
				PortalUtils.TryGetMemberValue(mdimInfoProps, "defaultVariable", out string defaultVariable);

				// Only mosaic datasets can be refreshed.
				CanRefresh = isMosaicDataset;

				// Hook up attribute edit handler if the dataset supports editing
				if (canEditVariableAttributes)
				{
					// Enable variable name editing
					_editVariableNameCmd = new RelayCommand((object o) => { OnEditVariableName(o); },
																							(object o) => true,
																							true, true);

					// Only enable colormap editing for integer datasets
					if (isIntegerPixelType)
					{
						// Created only when the dataset both allows attribute edits and has an
						// integer pixel type; otherwise null is passed to the schema builder.
						_defineClrMapForVariableCmd = new RelayCommand((object variableRec) =>
						{
							DefineColormapForVariable(variableRec);

						}, () => { return true; }, true, true);
					}
				}

				// Mosaic datasets are editable even without attribute-edit support, but they get
				// no rename or colormap commands in that case.
				bool bMakeEditable = canEditVariableAttributes || isMosaicDataset;
				bool showIsActive = canEditVariableAttributes || isServiceSourceTypeDataset;

				// Update schema
				MultidimensionalInfo = DataSourceRasterHelper.PopulateMultidimensionalInfo(jsonString,
																																										bMakeEditable ? new PropertyChangedEventHandler(OnMdimVariableAttributeChanged) : null,
																																										_editVariableNameCmd,
																																										_defineClrMapForVariableCmd,
																																										showIsActive,
																																										bMakeEditable,
																																										defaultVariable);
				// Seeds the name list used for duplicate checks before any rename happens.
				if (canEditVariableAttributes)
				{
					PopulateCurrentVariableNames();
				}
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MosaicDatasetMDInfoViewModel", "InitializeAsync", ex);
			}
		}

		/// <summary>
		/// Does nothing until an edit has set IsModified.
		/// </summary>
		protected override async Task CommitAsync()
		{
			// 1. Serialize variables from dictionary into json
			// 2. Call UpdateMultidimensionalInfo from native module with json
			if (IsModified == false)
				return;

			try
			{
				GetUpdatedMdimInfoPropsJSON();
				// The JSON is sent with the current project's ID and the same connection XML used
				// to read the info.
				await DataSourcesRasterModule.UpdateMultidimensionalInfoAsync(Project.Current.GetID(),_dataConnectionXML, GetUpdatedMdimInfoPropsJSON());

				//Broadcast MDIMDataSource update message so that MDMapLayer pane can refresh itself
				RasterLayerMdimInfoChangedEvent.Publish(new RasterLayerMdimInfoChangedEventArgs());
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MosaicDatasetMDInfoViewModel", "CommitAsync", ex);
				// On failure the error is logged and also shown to the user.
				DialogManager.ShowMessageBox(MdimRasterResources.FailedToUpdateMdimInfo, RasterResources.Properties, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Handles property changes raised by attribute objects inside the schema; only "Value" and
		/// "EditName" are recorded.
		/// </summary>
		void OnMdimVariableAttributeChanged(object sender, PropertyChangedEventArgs e)
		{
			dynamic variableAttribute = sender;
			if (variableAttribute == null)
				return;

			if (e.PropertyName != "Value" && e.PropertyName != "EditName")
				return;

			switch (e.PropertyName)
			{
				case "Value":
					// Value edits are keyed by the attribute's Name, later replacing any earlier
					// edit of the same attribute.
					ModifiedValues[variableAttribute.Name] = variableAttribute.Value;
					break;
				case "EditName":
					{
						ValidateVariableName(variableAttribute.EditName as string);

						if (IsValid)
						{
							// Stored as "OriginalName/newName", e.g. renaming C1 to Chl gives key
							// "C1/newName" with value "Chl", which GetUpdatedMdimInfoPropsJSON
							// splits back into variable and property.
							ModifiedValues[$"{variableAttribute.OriginalName}/newName"] = variableAttribute.EditName;
						}
						break;
					}
			}

			// Enable commit
			IsModified = true;
		}

		/// <summary>
		/// Expects an object[] of exactly two items: the variable info and an option string;
		/// anything else is ignored.
		/// </summary>
		void OnEditVariableName(object variableInfoObj)
		{
			if (!(variableInfoObj is object[] varNameInfo) ||
				varNameInfo.Count() != 2)
				return;

			try
			{
				string opt = varNameInfo[1] as string;
				dynamic variableInfo = varNameInfo[0];

				if (variableInfo == null)
					return;

				if (opt == @"_cancel")
				{
					// Restore the name to the previous value
					variableInfo.EditName = variableInfo.OriginalName;
				}

				// Edit mode is on only for "_beginRename"; every other option, including
				// "_cancel", ends it.
				variableInfo.IsInEditMode = (opt == @"_beginRename");
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MosaicDatasetMDInfoViewModel", "OnEditVariableName", ex);
			}
		}

		/// <summary>
		/// Validates a proposed name and shows or hides the error notification accordingly.
		/// </summary>
		private void ValidateVariableName(string newName)
		{
			// Update variable names from the variable collection
			PopulateCurrentVariableNames();

			// Valid only when non-blank and not already used, compared case-insensitively, so
			// "Temp" is rejected if "temp" exists. The variable being renamed is in edit mode and
			// so is left out of the list, and keeping its own name does not count as a clash.
			IsValid = !string.IsNullOrWhiteSpace(newName) &&
								 !_variableNames.Contains(newName, StringComparer.OrdinalIgnoreCase);

			string errMsg = string.Empty;
			if (string.IsNullOrWhiteSpace(newName))
			{
				errMsg = MdimRasterResources.EmptyVariableNameErrorMsg;
			}

			// When both checks fail, the duplicate message replaces the empty-name message.
			if (_variableNames.Contains(newName, StringComparer.OrdinalIgnoreCase))
			{
				errMsg = string.Format(MdimRasterResources.VariableNameExists, newName);
			}

			ToggleNotification(!IsValid, errMsg);
		}

		protected override void Uninitialize()
		{
			base.Uninitialize();
		}

		/// <summary>
		/// The connection XML must be set before initialization because InitializeAsync reads it.
		/// </summary>
		internal Task InitializeAsync(string dataConnectionXML)
		{
			_dataConnectionXML = dataConnectionXML;
			return InitializeAsync();
		}

		public object MultidimensionalInfo
		{
			get { return _mdimInfo; }

			private set
			{
				_mdimInfo = value;
				NotifyPropertyChanged(nameof(MultidimensionalInfo));
			}
		}

		public NotificationInfo NotificationInfo { get; private set; }
		public bool CanRefresh
		{
			get { return _isMosaicDataset; }
			private set
			{
				SetProperty(ref _isMosaicDataset, value, () => CanRefresh);
			}
		}

		public RelayCommand OnClickRefresh
		{
			get { return _onRefreshCommand; }
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Re-queries the mosaic dataset and replaces the view with a read-only one: no handler, no
		/// commands, no IsActive column and no default variable.
		/// </summary>
		private async Task OnRefreshMDInfo()
		{
			try
			{
				var varTemp = await DataSourcesRasterModule.UpdateMosaicDatasetMDInfoAsync(_dataConnectionXML);
				MultidimensionalInfo = DataSourceRasterHelper.PopulateMultidimensionalInfo(varTemp, null, null, null, false, false, "");
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MosaicDatasetMDInfoViewModel", "OnRefreshMDInfo", ex);
			}
		}

		/// <summary>
		/// Converts the flat ModifiedValues map into a JSON object with a "variables" array and a
		/// "defaultVariable" value; returns an empty string if building it throws.
		/// </summary>
		private string GetUpdatedMdimInfoPropsJSON()
		{
			try
			{
				// Eg: changes are stored in key value pair
				//		  "PSRI/Name", psri
				//      "C1/Name", C1
				//      "C1/SomeOtherProp", new value
				//
				//  Arrange modified values in a map so that we can arrange the changes per variable
				//  VariableChangeItem : <key = Variable name, value = dictionary containing var properties/new values>

				var variableChanges = new Dictionary<string, Dictionary<string, object>>();

				foreach (KeyValuePair<string, object> kvp in ModifiedValues)
				{
					// modified item name will be qualified with variable name prefix : eg: "PSRI/SomeoOtherProp"  <-- "SomeOtherProp" property was modified for an variable with the name as "PSRI"
					var qualifiers = kvp.Key.Split('/');
					// Keys without exactly one '/' are skipped here, such as "DefaultVariable",
					// which is read separately below.
					if (qualifiers.Length == 2)
					{
						Dictionary<string, object> properties = null;
						// The first change for a variable creates its property dictionary; later
						// changes add to it.
						if (variableChanges.TryGetValue(qualifiers[0], out properties) && properties != null)
						{
							properties[qualifiers[1]] = kvp.Value;
						}
						else
						{
							properties = new Dictionary<string, object>();
							properties[qualifiers[1]] = kvp.Value;

							variableChanges[qualifiers[0]] = properties;
						}

						// Add variable name property
						if (!properties.TryGetValue(qualifiers[0], out _))
							properties["name"] = qualifiers[0];
					}
				}

				// Create MDInfoItem with the changed variable properties
				var mdimInfoItems = new List<object>();

				foreach (KeyValuePair<string, Dictionary<string, object>> variableChange in variableChanges)
				{
					// One entry per changed variable; the map's keys are dropped because each
					// dictionary carries its own "name".
					mdimInfoItems.Add(variableChange.Value);
				}

				// Check if there were any updates to the default variable
				PortalUtils.TryGetMemberValue(ModifiedValues, "DefaultVariable", out string defaultVariable);

				// An anonymous object gives the JSON its property names "variables" and
				// "defaultVariable".
				return ((new { variables = mdimInfoItems.ToArray(), defaultVariable }).SerializeJSONObject());
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MosaicDatasetMDInfoViewModel", "GetUpdatedMdimInfoPropsJSON", ex);
			}

			return string.Empty;
		}

		/// <summary>
		/// The notification is created on first use and is always of Error type; show controls only
		/// its visibility.
		/// </summary>
		private void ToggleNotification(bool show, string errMsg)
		{
			if (NotificationInfo == null)
			{
				NotificationInfo = new NotificationInfo(true);
			}
			NotificationInfo.Type = MessageType.Error;
			NotificationInfo.Message = errMsg;
			NotificationInfo.IsVisible = show;

			// Raised explicitly because the auto-property setter raises no change notice.
			NotifyPropertyChanged(nameof(NotificationInfo));
		}

		/// <summary>
		/// Rebuilds _variableNames from the view's VariableInfos; leaves it unchanged when there is
		/// no view or the collection is not a read-only collection.
		/// </summary>
		private void PopulateCurrentVariableNames()
		{
			if (MultidimensionalInfo == null)
				return;

			dynamic variableInfos = ((dynamic)MultidimensionalInfo).VariableInfos as System.Collections.Generic.IReadOnlyCollection<object>;
			if (variableInfos != null)
			{
				// Build the names list from the variable infos
				var names = new List<string>();
				foreach (dynamic variableInfo in variableInfos)
				{
					// Variables being renamed are excluded so their own names do not fail
					// validation.
					if (!variableInfo.IsInEditMode)
						names.Add(variableInfo.EditName);
				}
				_variableNames = names.ToArray();
			}
		}

		/// <summary>
		/// Opens a modal colormap dialog for one variable and records the result; async void, so
		/// the caller does not await it.
		/// </summary>
		private async void DefineColormapForVariable(object variableRec)
		{
			dynamic variableInfo = variableRec;
			if (variableInfo == null)
				return;

			// Get VM to edit a svc colormap
			var defineClrMapVM = new DefineColormapViewModel();


			string colormapParams = string.Empty;
			// A colormap already edited in this session takes precedence over the variable's
			// stored SecondaryValue.
			if (!PortalUtils.TryGetMemberValue(ModifiedValues, variableInfo.Name as string, out colormapParams))
				colormapParams = variableInfo.SecondaryValue as string;

			await defineClrMapVM.InitializeAsync(colormapParams);

			var vmVM = new MetroDialogViewModel(RasterResources.Colormap, defineClrMapVM, true);
			// Blocks until the dialog closes; DialogResult is read afterwards.
			DialogManager.ShowDialog(vmVM, null);

			// Nothing to do unless the dialog was accepted
			if (vmVM.DialogResult != true)
				return;

			colormapParams = await defineClrMapVM.GetColormapParamsAsync();

			// Store the value at the per variable level
			if (!string.IsNullOrWhiteSpace(colormapParams))
			{
				ModifiedValues[variableInfo.Name] = colormapParams;

				// Display text is Absent when the parameters equal "None", compared
				// case-insensitively, otherwise Present.
				variableInfo.Value = string.Compare(colormapParams, "None", true) == 0 ?
															RasterResources.Absent : RasterResources.Present;
				IsModified = true;
			}
		}
		#endregion // Private methods

	}
}
