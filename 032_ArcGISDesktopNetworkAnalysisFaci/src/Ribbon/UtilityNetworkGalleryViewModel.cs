using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon
{
	/// <summary>
	/// Ribbon gallery for utility networks; each trace item opens the trace tool prefilled with the
	/// layer, trace type, starting points and barriers.
	/// </summary>
	internal class UtilityNetworkGalleryViewModel : NetworkGalleryViewModelBase
	{
		public UtilityNetworkLayer utilityNetworkLayer;

		public UtilityNetworkGalleryViewModel()
			: base("esri_utilitynetwork_gallery_module")
		{
			// Default items hold both Shortest Path and Path; OnActiveMapViewChangedAsync removes
			// whichever one the current service should not show.
			_defaultList = new object[]
			{
				BuildTraceGalleryItem(Properties.Resources.Tracing_Connected, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Subnetwork, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_SubnetworkControllers, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Upstream, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Downstream, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Loops, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_ShortestPath, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Isolation, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Path, Properties.Resources.Tracing_ToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Circuit, Properties.Resources.Tracing_ToolName),
			};

			// The function call would not be awaited, and execution of the current method would continue. 
			// This is the desired behavior until we can restructure this class to asynchronous constructs.
			NAFacilityUtil.NonAwaitCall(Initialize);

			// No item counts as picked until the user selects one.
			_lastSelectedItem = null;

			// when active map view changes, update the available tracing items
			ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChangedAsync);
		}

		/// <summary>
		/// Loads the xml and copied the defaults items
		/// </summary>
		public override async Task Initialize()
		{
			// Guards against a second run, which would attach the event handlers twice.
			if (IsInitialized)
				return;

			Clear();

			// May be null when no utility network layer is active; OpenTool tries again then.
			utilityNetworkLayer = NetworkAnalysisFacilityModule.GetActiveUtilityNetworkLayer();

			NetworkAnalysisFacilityModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayersChanged;

			// Items are copied in only after loading completes.
			object[] items = await LoadXml();
			CopyFrom(items);

			// save all of the current items
			_savedList = CopyToList();

			// flag that we have initialized
			IsInitialized = true;
			// whenever a new item is added, track it by checking if it's new (not saved before)
			PropertyChanged += NetworkGalleryViewModel_NewItemAdded;
		}

		/// <summary>
		/// When the selected layers in the TOC change, refresh the utility network layer and clear the selection
		/// </summary>
		protected override void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Re-reads the layer on every selection change so a later tool launch uses the layer
			// now selected.
			utilityNetworkLayer = NetworkAnalysisFacilityModule.GetActiveUtilityNetworkLayer();
			ClearItemsSelection();
		}

		/// <summary>
		/// Rebuilds the list from the defaults each time, so an item removed for one map view comes
		/// back for another.
		/// </summary>
		private void OnActiveMapViewChangedAsync(ActiveMapViewChangedEventArgs obj)
		{
			// Runs on the queued worker and is not awaited, so the list can update after the view
			// has already switched.
			_ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
			{
				bool supportsPathTrace = await NetworkAnalysisFacilityModule.Singleton.GetIsPathTraceSupportedAsync();

				// Modify List in memory to suppress Shortest Path / Path if PathTrace is supported / not supported on the new feature service
				var updateItems = new List<object>((object[])DefaultItems);
				// Only one of Path and Shortest Path is kept: Path when path trace is supported,
				// Shortest Path otherwise.
				if (supportsPathTrace)
				{
					// Remove Show Shortest Path
					updateItems.RemoveAll(item => ((NetworkGalleryItem)item).Text.Equals(Resources.Tracing_ShortestPath));
				}
				else
				{
					// remove Show Path
					updateItems.RemoveAll(item => ((NetworkGalleryItem)item).Text.Equals(Resources.Tracing_Path));
				}
				// Replaces the whole item list, so any items added since loading are lost until
				// the next reload.
				CopyFrom(updateItems);
			});
		}

		/// <summary>
		/// Runs when an item is picked. Being async void, exceptions after an await are not
		/// returned to the caller.
		/// </summary>
		protected override async void OpenTool()
		{
			if (_lastSelectedItem == null)
				return;

			if (!(_lastSelectedItem is NetworkGalleryItem selectedItem))
				return;

			// Falls back to the active map's utility network layer when the TOC gave none.
			if (utilityNetworkLayer == null)
			{
				var map = NAFacilityUtil.GetMap(NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView);
				utilityNetworkLayer = NetworkAnalysisFacilityModule.Singleton.GetUNLayer(map);
			}

			// Without a layer the tool cannot be prefilled, so the pick is dropped and the
			// selection cleared.
			if (utilityNetworkLayer == null)
			{
				ClearItemsSelection();
				return;
			}

			var toolParameters = new List<string>();

			// trace tools take the network layer, the trace type, the starting locations and the barriers
			if (selectedItem.ToolType == esriUtilityNetworkToolType.esriUNTTTracing)
			{
				// assign first strict parameter
				toolParameters.Add(utilityNetworkLayer.URI);

				// The caption is the only link to the trace type; a caption matching none of these
				// adds no trace type, shifting the point paths one place earlier.
				if (selectedItem.Text.Equals(Resources.Tracing_Connected))
				{
					toolParameters.Add(c_ttConnected);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Subnetwork))
				{
					toolParameters.Add(c_ttSubnetwork);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_SubnetworkControllers))
				{
					toolParameters.Add(c_ttSubnetworkControllers);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Upstream))
				{
					toolParameters.Add(c_ttUpstream);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Downstream))
				{
					toolParameters.Add(c_ttDownstream);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Loops))
				{
					toolParameters.Add(c_ttLoops);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_ShortestPath))
				{
					toolParameters.Add(c_ttShortestPath);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Isolation))
				{
					toolParameters.Add(c_ttIsolation);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Path))
				{
					toolParameters.Add(c_ttPath);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Circuit))
				{
					toolParameters.Add(c_ttCircuit);
				}

				// Get (or create) the temporary layers used for the tracing tools
				await NetworkAnalysisFacilityModule.Singleton.CreateTracingPointsFeatureClassesAsync();
				// Starting points come before barriers because the tool expects them as the third
				// and fourth parameters.
				var startingLocationsPath = await NetworkAnalysisFacilityModule.Singleton.GetTracingPointsFeatureClassPathAsync(esriTracingFlagType.esriTFTStartingLocation);
				var barriersPath = await NetworkAnalysisFacilityModule.Singleton.GetTracingPointsFeatureClassPathAsync(esriTracingFlagType.esriTFTBarrier);

				// Stored on the module so other code reads the same paths the dialog was given.
				NetworkAnalysisFacilityModule.Singleton.StartingLocationsPath = startingLocationsPath;
				NetworkAnalysisFacilityModule.Singleton.BarriersPath = barriersPath;

				// pass the starting locations and barriers to the tool as additional parameters
				toolParameters.Add(NetworkAnalysisFacilityModule.Singleton.StartingLocationsPath); ;
				toolParameters.Add(NetworkAnalysisFacilityModule.Singleton.BarriersPath);

			}

			// Items added through customization are not trace items and open with no parameters.
			Geoprocessing.OpenToolDialog(selectedItem.ToolName, toolParameters.ToArray());
			
			// Clearing lets the same item be picked again to reopen the tool.
			ClearItemsSelection();
		}
	}
}
