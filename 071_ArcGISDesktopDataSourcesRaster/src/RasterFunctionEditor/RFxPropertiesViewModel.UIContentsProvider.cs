/*
 * Builds the object graph that the raster function properties UI binds to, as a tree of
 * ObservableDynamicObject groups. On the first call for a host item it sets up the editing context
 * and the function container through Init. Later calls reuse that state. It then fills a general
 * info group, an optional output layer type group, and an output web item group whose folder name
 * is made from the function name, with tags, description and sharing taken from a remote history
 * item. Argument editors are chosen from active overrides first and from the editors registry for
 * the rest, registered with _rftPropsEditorXtn, grouped by category and priority, and their async
 * init tasks are awaited before the tree is returned. The static s_PrevOutputLayerType carries the
 * chosen output layer type from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.ObjectModel;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	internal partial class RFxPropertiesViewModel : ViewModelBase, IRFxArgumentsEditor, IRasterFunctionUIContentsProvider
	{
		#region IRasterFunctionUIContentsProvider implementation

		/// <summary>
		/// Returns the root dynamic object, or null when the props editor extension reports a fault
		/// during first-time setup.
		/// </summary>
		async Task<object> IRasterFunctionUIContentsProvider.GetUIContentsAsync()
		{
			// Setup runs only while no container, definition or editor exists and a host item is
			// present; once Init has set these fields, later calls skip this block.
			if (_container == null && _definition == null && _editor == null && (_fxItemVM != null))
			{
				// Note! The init below removes all edit history, therefore should be done once per host item the first time the
				// Properties Here tool is activated
				_isAGOL = DataSourcesRasterModule.ActivePortal.IsAGOL;
				// Cached here because it decides below whether the output layer type group is
				// built at all.
				_showOutputLayerTypeOptions = DataSourcesRasterModule.ActivePortal.UserCanDoRasterAnalysis;
				var context = RFxEditorProxy.Create(RasterFunctionsManager.GetRasterFunctionsRegistry());
				// For undo/redo purposes we need to record all GP setting steps as if someone changes UI item by item personally (including setting all sliders)
				// So we consolidate the function received from GP editor item
				_rftPropsEditorXtn.TryInitialize(context, _fxItemVM.RasterFunction);
				if (_rftPropsEditorXtn.IsFaulted) return null; // something is seriously wrong
				// An active extension supplies the function rebuilt from the GP steps; otherwise a
				// fresh function is opened from the host item's FunctionID.
				var fxContainer = _rftPropsEditorXtn.IsActive ?
							  _rftPropsEditorXtn.GetConsolidatedFunction() : context.OpenNewFunction(_fxItemVM.FunctionID, false);
				Init(context, fxContainer, true);
			}
			dynamic mainGroups = new ObservableDynamicObject();
			// The title is the definition name followed directly by the localized suffix.
			mainGroups.Title = _definition.Name + LocalResources.RasterResources.FxProperties;
			dynamic rfxGeneralInfo = new ObservableDynamicObject();
			rfxGeneralInfo.Name = _container.GetFunctionName();
			rfxGeneralInfo.Description = _container.GetFunctionDescription();
			rfxGeneralInfo.OutputPixelType = _rfxOutputPixelType = _container.GetFunctionOutputPixelType();
			// Maps each enumeration item's display value to its pixel type code; ToDictionary
			// throws if two items share the same display value.
			var rfxOutputPixelTypes = _rasterResources.GetEnumeration("rfxEnum_esriRFxOutputPixelTypes").Items.ToDictionary(
				item => item.Value.ToString(), item => (rstPixelType)item.Code);
			rfxGeneralInfo.RFxOutputPixelTypes = rfxOutputPixelTypes;
			rfxGeneralInfo.ShowMdimRules = CanShowMdimRules;
			// These defaults are shown when multidimensional rules are hidden: match variables on,
			// union dimensions off.
			bool mdimApplyAsDefault = true, mdimUnionsDimensions = false;
			if ((bool)rfxGeneralInfo.ShowMdimRules)
			{
				_container.GetMultidimensionalRules(out mdimApplyAsDefault, out mdimUnionsDimensions);
			}
			rfxGeneralInfo.MdimMatchVariables = mdimApplyAsDefault;
			rfxGeneralInfo.MdimUnionDimensions = mdimUnionsDimensions;
			// Track the pixel type changes as the rfx output pixel type depends on it
			((INotifyPropertyChanged)rfxGeneralInfo).PropertyChanged += new PropertyChangedEventHandler(OnRFxGeneralInfoChanged);
			mainGroups.GeneralInfo = rfxGeneralInfo;

			if (_showOutputLayerTypeOptions)
			{
				// True only when the debug settings exist and contain that flag; null settings
				// yield false through the ?. and == true test.
				_allowCreditsChk = DataSourcesRasterUtils.GetRasterDevDbgSettings()?.Contains(@"ra-est-credits") == true;

				dynamic outputLayerTypes = new ObservableDynamicObject();
				var options = new List<object>();
				// Choice holds the constant that the option is matched by when comparing against
				// s_PrevOutputLayerType.
				var optLayerRasterDynamic = new
				{
					Choice = c_DynamicImageLayer,
					Title = LocalResources.RasterResources.DynamicImageLayerTitle,
					Description = LocalResources.RasterResources.DynamicImageLayerDesc,
					IconLight = "LayerRasterOptimized16",
					IconDark = "LayerRasterOptimized32"
				};
				options.Add(optLayerRasterDynamic);
				// These stay null when the portal denies the matching privilege, and the null
				// checks below treat that as the option being unavailable.
				object optTileImageryAgol = null;
				object optImageryService = null;
				if (DataSourcesRasterModule.ActivePortal.UserCanCreateTiledImageryLayer)
				{
					optTileImageryAgol = new
					{
						Choice = c_WebTiledImageLayer,
						Title = LocalResources.RasterResources.WebTiledImageryLayerTitle,
						Description = LocalResources.RasterResources.WebTiledImageryLayerDesc,
						IconLight = "TiledImageryLayer16",
						IconDark = "TiledImageryLayer32"
					};
					options.Add(optTileImageryAgol);
				}
				if (DataSourcesRasterModule.ActivePortal.UserCanCreateDynamicImageryLayer)
				{
					optImageryService = new
					{
						Choice = c_WebImageLayer,
						Title = LocalResources.RasterResources.WebImageLayerTitle,
						Description = LocalResources.RasterResources.WebImageLayerDesc,
						IconLight = "Imagery16",
						IconDark = "Imagery32"
					};
					options.Add(optImageryService);
				}

				outputLayerTypes.Options = options;
				// This first assignment happens before the handler is attached, so only the
				// reassignment below can reach OnOutputLayerTypeChanged.
				outputLayerTypes.SelectedLayerType = optLayerRasterDynamic; // set a default option
				((INotifyPropertyChanged)outputLayerTypes).PropertyChanged += new PropertyChangedEventHandler(OnOutputLayerTypeChanged);
				// set a default value - use the same option as last time if exists
				if (IsRemoteRFxHistoryItem)
				{
					// For a remote history item, a remembered choice other than web image layer is
					// replaced by the tiled layer when it is offered, or else by web image layer.
					if (s_PrevOutputLayerType != c_WebImageLayer && CanShowOutputLayerTypeOptions)
						s_PrevOutputLayerType = optTileImageryAgol != null
										  ? c_WebTiledImageLayer : c_WebImageLayer;
				}
				// Previous dynamic gives dynamic; previous tiled gives tiled if offered; anything
				// else gives web image layer if offered, else dynamic. Example: previous tiled
				// with only the dynamic imagery privilege resolves to web image layer.
				outputLayerTypes.SelectedLayerType = s_PrevOutputLayerType == c_DynamicImageLayer ? optLayerRasterDynamic : (
					(s_PrevOutputLayerType == c_WebTiledImageLayer && optTileImageryAgol != null) ? optTileImageryAgol : (
						optImageryService != null ? optImageryService : optLayerRasterDynamic
					));

				mainGroups.OutputLayerTypeInfo = outputLayerTypes;
			}
			else
			{
				// Without the group, the remembered choice falls back to dynamic image layer.
				s_PrevOutputLayerType = c_DynamicImageLayer;
			}

			// Example: "Slope Map" becomes "Slope_Map", then an underscore and a 15-digit
			// timestamp running from year to tenths of a second.
			string portalRootFolderName = _definition.Name.Replace(' ', '_');
			portalRootFolderName = portalRootFolderName + System.DateTime.Now.ToString("_yyyyMMddHHmmssf");
			// Underscore is not in this set, so the separators inserted above survive the
			// replacement loop.
			string invalid = new string(System.IO.Path.GetInvalidFileNameChars()) +
							   new string(System.IO.Path.GetInvalidPathChars()) + "[{(#@^&$~`:-,;)}]";
			foreach (char c in invalid)
			{
				portalRootFolderName = portalRootFolderName.Replace(c, '_');
			}

			dynamic rpmTaskInfo = new ObservableDynamicObject();
			dynamic outputWebItemInfo = new ObservableDynamicObject();
			outputWebItemInfo.IsRegistered = false;
			outputWebItemInfo.URI = portalRootFolderName;  //Not shown, but used for output processing (appended with timestamp, and sanitized)
			outputWebItemInfo.TagsText = LocalResources.RasterResources.AddTags;
			// AllTags is split on commas as is, so surrounding spaces and empty entries remain in
			// the tag list.
			outputWebItemInfo.Tags = (IsRemoteRFxHistoryItem) ?
				new ObservableCollection<string>(GetPortalInfoPropertyValue("AllTags").Split(',').ToList()) : new ObservableCollection<string>();
			outputWebItemInfo.Description = (IsRemoteRFxHistoryItem) ?
				GetPortalInfoPropertyValue("Description") : string.Empty;
			outputWebItemInfo.SharingInfoJSON = string.Empty;
			outputWebItemInfo.TilesOnly = false;
			object sharingInfo = null;
			if (IsRemoteRFxHistoryItem)
			{
				// Only use the sharingInfo if it's the same portal as ActivePortal.
				var activePortal = await SignOn.GetActivePortalAsync();
				var sourcePortal = GetPortalInfoPropertyValue("PortalURL");
				// URLs are compared case-insensitively; sharing info from a different portal is
				// dropped, leaving sharingInfo null.
				if (String.Compare(activePortal, sourcePortal, true) == 0)
				{
					var sharingInfoJSON = GetPortalInfoPropertyValue("SharingInfoJSON");
					if (!String.IsNullOrEmpty(sharingInfoJSON))
					{
						sharingInfo = RFxEditorUtils.DeserializeJSONObject<object>(sharingInfoJSON);
					}
				}
			}
			// A missing gallery view model passes null privileges through the null-conditional
			// chain.
			outputWebItemInfo.AccessConstraintsInfo = RFxEditorUtils.GetWebItemAccessConstraintsInfo(_fxItemVM?.MainGalleryVM?.PortalSharingPrivileges, sharingInfo);
			// The lambda captures this same outputWebItemInfo object, so the browse dialog works
			// on the instance the UI is bound to.
			outputWebItemInfo.BrowseWebFolderCommand = new RelayCommand(() => OpenWebFolderBrowseDialog(outputWebItemInfo), true);
			rpmTaskInfo.OutputWebItemInfo = outputWebItemInfo;
			rpmTaskInfo.SettingsJSON = string.Empty;
			mainGroups.RPMTaskInfo = rpmTaskInfo;
			// Add editors
			var arguments = _definition.GetEditableArgumentInfos()?.ToArray() ?? new RFxArgumentInfo[0];
			var argumentEditors = new List<object>();
			var argumentEditorsMap = new Dictionary<string, IRFxArgumentValueEditor>();
			// Override editors are assigned first, so the default pass below only sees arguments
			// no override has claimed.
			if (_definition.ArgumentEditorOverrides != null && _definition.ArgumentEditorOverrides.Active &&
				_definition.ArgumentEditorOverrides.ArgumentEditorInfos != null)
			{
				foreach (var overrideInfo in _definition.ArgumentEditorOverrides.ArgumentEditorInfos)
				{
					// Names are split on commas with duplicates removed but not trimmed, so " B"
					// and "B" count as different names.
					var argumentNames = (from argumentName in overrideInfo.ArgumentNames.Split(',').Distinct()
												 select argumentName).ToArray();
					if (argumentNames.Count() > 0)
					{
						var editor = RFxArgumentEditorsRegistry.GetEditor(overrideInfo.URI);
						if (editor != null)
						{
							var uniEditor = editor as IRFxUniValueEditor;
							var multiEditor = editor as IRFxMultiValueEditor;
							if (uniEditor != null || multiEditor != null)
							{
								// We expect the editor to support multiple arguments only if IRFxMultiValueEditor is implemented
								if (argumentNames.Count() <= 1 || multiEditor != null)
								{
									var overridenArgumentInfosList = new List<RFxArgumentInfo>();
									foreach (var name in argumentNames)
									{
										// A name claimed by an earlier override is skipped, so the
										// first override wins; names with no editable argument are
										// ignored, and SingleOrDefault throws if two arguments
										// share a name.
										if (!argumentEditorsMap.ContainsKey(name))
										{
											// Prepare the list of overriden arguments
											var overridenArgumentInfo = arguments.Where(info => info.Name == name).SingleOrDefault();
											if (overridenArgumentInfo != null)
											{
												// Cloned because UI bindings modify the argument
												// info they are given.
												var overridenArgumentInfoCloned = overridenArgumentInfo.CloneX();
												overridenArgumentInfosList.Add(overridenArgumentInfoCloned);
											}
										}
									}
									if (overridenArgumentInfosList.Count > 0)
									{
										// Create an IRFxArgumentValueEditor for all the overriden arguments
										dynamic argumentValueEditorInfo = new ObservableDynamicObject();
										argumentValueEditorInfo.Editor = editor;
										argumentValueEditorInfo.IsCustom = true;
										argumentValueEditorInfo.IsMVEditor = multiEditor != null;
										argumentValueEditorInfo.EditorInfo = overrideInfo.CloneX();
										argumentValueEditorInfo.ArgumentInfos = overridenArgumentInfosList;
										argumentEditors.Add(argumentValueEditorInfo);
										// Every covered name maps to the same editor instance, but
										// only the first name is registered with the extension.
										overridenArgumentInfosList.ForEach(info => argumentEditorsMap[info.Name] = editor);
										// Register the editor so it can be picked up on init of DictionaryEditors
										_rftPropsEditorXtn.RegisterArgumentValueEditor(overridenArgumentInfosList[0].Name, editor);
									}
								}
							}
						}
					}
				}
			}

			// Filter out the args, which need no editors
			foreach (var argInfo in arguments.Where(info => !argumentEditorsMap.ContainsKey(info.Name)))
			{
				// Hidden arguments get no editor and never enter the map.
				if (!argInfo.Hidden)
				{
					// We must clone the arg infos, as their properties are modified by bindings when used inside the UI
					var argInfoCloned = argInfo.CloneX();
					// This factory method covers all the sophistication of argument editors choice: it looks for a defined one,
					// and returns a chosen one otherwise.
					var curEditor = RFxArgumentEditorsRegistry.GetEditor(argInfoCloned);
					dynamic argumentValueEditorInfo = new ObservableDynamicObject();
					argumentValueEditorInfo.IsCustom = false;
					argumentValueEditorInfo.Editor = curEditor;
					argumentValueEditorInfo.ArgumentInfo = argInfoCloned;
					argumentEditors.Add(argumentValueEditorInfo);
					// Add cannot hit an override entry because the loop skips names already
					// mapped; two arguments with the same name would throw here.
					argumentEditorsMap.Add(argInfo.Name, curEditor);
					// Register the editor so it can be picked up on init of DictionaryEditors
					_rftPropsEditorXtn.RegisterArgumentValueEditor(argInfo.Name, curEditor);
				}
			}
			// Init asynchronous editor tasks
			var argEditorInitTasks = new List<Task>();
			// EnableEditorInitTasks appends each editor's pending init work to argEditorInitTasks.
			argumentEditors.ForEach(argumentEditor => EnableEditorInitTasks(argumentEditor, argEditorInitTasks));
			var argumentValueEditors = new List<IRFxArgumentValueEditor>();
			// Produces each editor once, in argument order, so an editor that covers several
			// arguments sits at the position of its first argument.
			foreach (var argInfo in arguments)
			{
				var argName = argInfo.Name;
				if (argumentEditorsMap.ContainsKey(argName))
				{
					var editor = argumentEditorsMap[argName];
					if (!argumentValueEditors.Contains(editor)) argumentValueEditors.Add(editor);
				}
			}
			mainGroups.ArgumentEditors = argumentValueEditors;
			mainGroups.ArgumentEditorsMap = argumentEditorsMap;
			// Editors are ordered by priority before grouping; GroupBy keeps that order within
			// each group, and groups appear in the order their first editor occurs. Example:
			// priorities 2 GENERAL, 1 STYLE, 3 GENERAL give groups GENERAL [3, 2] then STYLE [1].
			var categorizedArgumentEditors = (from editor in argumentValueEditors
											  orderby GetEditorPriority(editor)
											  group editor by GetEditorCategory(editor)
											 ).Select(grp => new KeyValuePair<ItemCategory, List<IRFxArgumentValueEditor>>(grp.Key, grp.ToList())).ToList();
			// Null when no editor is in GENERAL, which also leaves both priority lists below null.
			var nonCategorizedArgumentEditors = (from kvp in categorizedArgumentEditors where kvp.Key == ItemCategory.GENERAL
												 select kvp.Value).FirstOrDefault();
			// Priority zero or above counts as high priority; negative values go to the
			// low-priority list.
			var nonCategorizedArgumentEditorsHighPriority = nonCategorizedArgumentEditors != null ?
				(from editor in nonCategorizedArgumentEditors where GetEditorPriority(editor) >= 0 select editor).ToList() : null;
			var nonCategorizedArgumentEditorsLowPriority = nonCategorizedArgumentEditors != null ?
				(from editor in nonCategorizedArgumentEditors where GetEditorPriority(editor) < 0 select editor).ToList() : null;
			var categorizedArgumentEditorsSortedByCategory = (from kvp in categorizedArgumentEditors where kvp.Key != ItemCategory.GENERAL
															  select kvp).ToList();
			mainGroups.EditorGroups = new ObservableDynamicObject();
			mainGroups.EditorGroups.All = categorizedArgumentEditors;
			mainGroups.EditorGroups.CategorizedArgumentEditors = categorizedArgumentEditorsSortedByCategory;
			mainGroups.EditorGroups.NonCategorizedArgumentEditors = nonCategorizedArgumentEditors;
			mainGroups.EditorGroups.NonCategorizedLowPriorityArgumentEditors = nonCategorizedArgumentEditorsLowPriority;
			mainGroups.EditorGroups.NonCategorizedHighPriorityArgumentEditors = nonCategorizedArgumentEditorsHighPriority;
			// Wait for all async editor init tasks, if any
			await Task.WhenAll(argEditorInitTasks);
			return mainGroups;
		}

		#endregion
	}
}
