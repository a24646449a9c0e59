/*
 * Keeps a map pane's utility network states in step with the utility network layers of the active
 * map view. UpdateUtilityNetworkPaneStatesAsync turns on the general utility network state when
 * any such layer exists. It then clears the version and telecom states and lets
 * SetUtilityNetworkStates turn them back on layer by layer, so each stays on if at least one layer
 * qualifies. Small enums and delegates of the module are declared alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping;

internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync
{
	private async Task UpdateUtilityNetworkPaneStatesAsync(Pane activePane)
	{
		// This method never deactivates the general state, so once on it stays on for the pane.
		if (!activePane.State.Contains("esri_map_utilityNetwork"))
		{
			IEnumerable<UtilityNetworkLayer> utilityNetworkLayers = _activeMapView?.Map?.GetLayersAsFlattenedList()?.OfType<UtilityNetworkLayer>();
			// The loop body runs at most once, because one layer is enough to activate the state.
			foreach (UtilityNetworkLayer _ in ArcGIS.Desktop.Internal.Mapping.Utilities.Safe(utilityNetworkLayers))
			{
				activePane.State.Activate("esri_map_utilityNetwork");
				break;
			}
		}
		// If the state was neither already on nor turned on above, none of the detailed states
		// apply.
		if (!activePane.State.Contains("esri_map_utilityNetwork"))
		{
			return;
		}
		// Both states are cleared before the loop because each pass can only activate them.
		// Without this, a removed layer would leave them on.
		activePane.State.Deactivate("esri_map_utilityNetworkVersion5OrNewState");
		activePane.State.Deactivate("esri_map_utilityNetworkHasTelecomDomainNetwork");
		foreach (UtilityNetworkLayer layer in _activeMapView.Map.GetLayersAsFlattenedList().OfType<UtilityNetworkLayer>())
		{
			// Layers whose connection is neither a standard nor a feature dataset connection give
			// no workspace factory and are skipped.
			WorkspaceFactory? workspaceFactory = null;
			if (((IInternalMapMember)layer).DataConnection is CIMStandardDataConnection standardDataConnection)
			{
				workspaceFactory = standardDataConnection.WorkspaceFactory;
			}
			else if (((IInternalMapMember)layer).DataConnection is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
			{
				workspaceFactory = featureDatasetDataConnection.WorkspaceFactory;
			}
			if (!workspaceFactory.HasValue)
			{
				continue;
			}
			// Layers are awaited one at a time, so activations add up in layer order.
			await SetUtilityNetworkStates(activePane.State, workspaceFactory.Value, layer.UNVersion, layer.URI);
		}
	}

	/// <summary>
	/// Turns on the pane's utility network states for a layer's network: its schema is of version 5
	/// or newer, and it holds a telecom domain network (read from the network's definition on the
	/// worker thread). Neither state depends on the kind of workspace the network is in.
	/// </summary>
	private async Task SetUtilityNetworkStates(ArcGIS.Desktop.Internal.Framework.StateManagement.State paneState, WorkspaceFactory workspaceFactory, int unVersion, string layerURI)
	{
		if (unVersion >= 5)
			paneState.Activate("esri_map_utilityNetworkVersion5OrNewState");
		// If the URI no longer resolves to a utility network layer, only the version state can
		// have been set.
		if (((IInternalMappingModule)this).GetLayer(layerURI) is not UtilityNetworkLayer layer)
			return;
		bool hasTelecomDomainNetwork = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
		{
			using var utilityNetwork = layer.GetUtilityNetwork();
			using var definition = utilityNetwork?.GetDefinition();
			// A null network or definition yields false rather than an exception.
			return definition?.GetDomainNetworks().OfType<ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom.TelecomDomainNetwork>().Any() == true;
		});
		if (hasTelecomDomainNetwork)
			paneState.Activate("esri_map_utilityNetworkHasTelecomDomainNetwork");
	}

	internal enum InfoOptionsEnum
	{
		Topmost = 0,
		AllLayers = 1,
		SelectableLayers = 2,
		SelectedInTOC = 3,
		PickAddressFromMap = 4,
		SelectCandidateFromMap = 5,
		None = 6
	}

	private delegate void importMapCallback(string sourceURI, string id);

	private delegate void syncPortalSourceMap(string path, string id);

	private enum IntegratedMeshModificationType
	{
		Mask,
		Clip,
		Replace
	}

	private enum FSLMaskingType
	{
		Include,
		Exclude
	}
}
