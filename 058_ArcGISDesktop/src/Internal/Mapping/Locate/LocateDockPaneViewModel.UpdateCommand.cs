/*
 * Saves the find settings of the item selected in the pane and can build indexes for fields that
 * need one. UpdateCommand awaits SaveLayerConfigurationAsync and shows any exception in a message
 * box. The save resolves the feature layer or standalone table from _curPaneSettings. It pushes
 * the configuration through UpdateLayerConfiguration when saving is forced, indexing is due or any
 * field's settings changed. Before indexing it asks the user, and at the end it copies each
 * field's current search mode into its original mode.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	public partial class LocateDockPaneViewModel : DockPane, ILocateDockPaneViewModel
	{
		#region UPDATE COMMANDS
		/// <summary>
		/// The handler is async void, so nothing can await it; the catch below is the only place
		/// its exceptions are handled.
		/// </summary>
		private async void UpdateCommand(object param)
		{
			try
			{
				await SaveLayerConfigurationAsync();
			}
			catch (Exception exc)
			{
				System.Diagnostics.Debug.WriteLine(exc);
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(exc.Message, MapFindRes.CaptionStartUp);
			}
		}

		private async Task SaveLayerConfigurationAsync()
		{
			// Without a settings object that has a non-empty item URI there is nothing to resolve,
			// so nothing is saved.
			if (_curPaneSettings == null || string.IsNullOrEmpty(_curPaneSettings.FeatureItemUri))
				return;

			FeatureLayer featLayer = null;
			IDisplayTable table = null;
			bool isLayer = false;

			// layer
			if (_curPaneSettings.FeatureItemType == MapFindProviderType.FeatureLayer || _curPaneSettings.FeatureItemType == MapFindProviderType.AGSFeatureLayer)
			{
				// The cast makes a missing layer and a non-feature layer both end the save; the
				// layer also serves as the display table.
				featLayer = GetLayer(_curPaneSettings.FeatureItemUri) as FeatureLayer;
				if (featLayer == null)
					return;
				table = featLayer;
				isLayer = true;
			}
			// standalone table
			else if (_curPaneSettings.FeatureItemType == MapFindProviderType.StandaloneTable || _curPaneSettings.FeatureItemType == MapFindProviderType.AGSStandaloneTable)
			{
				table = GetTable(_curPaneSettings.FeatureItemUri);
			}
			// A provider type that is neither a layer nor a standalone table leaves table null and
			// ends here.
			if (table == null)
				return;

			// all fields, that need an index and which do not have one
			var indexedFldList = this.CurItem.MainFields.Where(fld => fld.IsIndexNeeded()).ToList();

			// fields whose search settings have been changed
			List<LocateLayerFieldViewModel> changedCfgFields = this.CurItem.MainFields.Where(fld => fld.IsSaveSettingsNeeded()).ToList();

			// Indexing is due only when some field needs an index and TypeId is neither
			// "layer_service" nor "table_service", compared case-insensitively; service items
			// never create indexes.
			bool bIndexing = false;

			// any index to create ?
			if ((indexedFldList != null) && (indexedFldList.Count > 0) && (string.Compare(this.CurItem.TypeId, "layer_service", true) != 0) && (string.Compare(this.CurItem.TypeId, "table_service", true) != 0))
				bIndexing = true;

			// setup FIND with new index and field settings
			if (this.CurItem.IsForceSaving | bIndexing || (changedCfgFields != null && changedCfgFields.Count > 0))
				UpdateLayerConfiguration(this.CurItem, isLayer ? featLayer : null, table, true);

			if (bIndexing)
			{
				string msg = MapFindRes.IndexingMsg;
				string caption = MapFindRes.CaptionIndexing;
				// Index creation needs a Yes here; the configuration above is already saved either
				// way.
				MessageBoxResult result = ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
				if (result == MessageBoxResult.Yes)
				{
					this.IsIndexingProgress = true;

					// Field names are joined with ";" and no trailing separator, e.g. NAME and
					// CITY give "NAME;CITY".
					string flds = string.Empty;
					foreach (LocateLayerFieldViewModel fldModel in indexedFldList)
					{
						string fld = fldModel.FieldName;
						if (flds.Length > 0)
							flds += ";";
						flds += fld;
					}

					// IsIndexingProgress is set back only after the await returns; an exception
					// from CreateIndexAsync goes up to UpdateCommand's message box.
					this.IndexingError = await MappingModule.Internal.CatalogFindManager.CreateIndexAsync(CurrentProjectID, LocateUtil.GetMapURI(MappingModule.ActiveMapViewInternal), _curPaneSettings.FeatureItemUri, flds, Progressor.None);
					this.IsIndexingProgress = false;
				}
			}

			// reset OriginalSearchModes to incorporate changes in FIND behaviour
			foreach (var loc in this.CurItem.MainFields)
			{
				// This runs whether indexing was accepted, declined or not due.
				loc.OriginalSearchMode = loc.CurrentSearchMode;
			}
		}

		#endregion UPDATE COMMANDS
	}
}
