using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;
using ServiceContracts;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon
{
	/// <summary>
	/// Ribbon gallery for trace networks; each item opens the trace network trace tool with the
	/// active layer, trace type, starting points and barriers prefilled.
	/// </summary>
	internal class TraceNetworkGalleryViewModel : NetworkGalleryViewModelBase
	{
		public TraceNetworkLayer TraceNetworkLayer;

		public TraceNetworkGalleryViewModel()
			: base("esri_tracenetwork_gallery_module")
		{
			// The four built-in trace items; all share the same tool and differ only by caption,
			// which OpenTool maps back to a trace type.
			_defaultList = new object[]
			{
				BuildTraceGalleryItem(Properties.Resources.Tracing_Connected, Properties.Resources.TraceNetworkTraceToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Upstream, Properties.Resources.TraceNetworkTraceToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_Downstream, Properties.Resources.TraceNetworkTraceToolName),
				BuildTraceGalleryItem(Properties.Resources.Tracing_ShortestPath, Properties.Resources.TraceNetworkTraceToolName)
			};

			// The function call would not be awaited, and execution of the current method would continue. 
			// This is the desired behavior until we can restructure this class to asynchronous constructs.
			NAFacilityUtil.NonAwaitCall(Initialize);

			// No item counts as picked until the user selects one, so OpenTool does nothing before
			// then.
			_lastSelectedItem = null;
		}

		/// <summary>
		/// Loads the xml and copied the defaults items
		/// </summary>
		public override async Task Initialize()
		{
			// Guards against a second run, which would attach the TOC and PropertyChanged handlers
			// twice.
			if (IsInitialized)
				return;

			// Starts from an empty list so loaded items are not appended to earlier ones.
			Clear();

			// Update pointer to TNLayer because it sometimes can't pointer to the correct TN service layer. - BUG-000129888
			TraceNetworkLayer = NetworkAnalysisFacilityModule.GetActiveTraceNetworkLayer();

			// Keeps TraceNetworkLayer in step with the TOC selection after initialization.
			NetworkAnalysisFacilityModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayersChanged;

			// Items are copied in only after loading completes; until then the gallery stays
			// empty.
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
		/// When the selected layers in the TOC change, refresh the trace network layer and clear the selection
		/// </summary>
		protected override void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Re-reads the layer on every selection change so a later tool launch uses the layer
			// now selected.
			TraceNetworkLayer = NetworkAnalysisFacilityModule.GetActiveTraceNetworkLayer();
			ClearItemsSelection();
		}

		/// <summary>
		/// Runs when an item is picked. Being async void, exceptions after an await are not
		/// returned to the caller.
		/// </summary>
		protected override async void OpenTool()
		{
			if (_lastSelectedItem == null)
				return;

			// Items that are not NetworkGalleryItem carry no tool name, so nothing is opened.
			if (!(_lastSelectedItem is NetworkGalleryItem selectedItem))
				return;

			// Falls back to the active map's trace network layer when the TOC gave none.
			if (TraceNetworkLayer == null)
			{
				var map = NAFacilityUtil.GetMap(NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView);
				TraceNetworkLayer = NetworkAnalysisFacilityModule.Singleton.GetTNLayer(map);
			}

			// Without a layer the tool cannot be prefilled, so the pick is dropped and the
			// selection cleared.
			if (TraceNetworkLayer == null)
			{
				ClearItemsSelection();
				return;
			}

			var toolParameters = new List<string>();

			// trace tools take the network layer, the trace type, the starting locations and the barriers
			if (selectedItem.ToolType == esriUtilityNetworkToolType.esriUNTTTracing)
			{
				// assign first strict parameter
				toolParameters.Add(TraceNetworkLayer.URI);

				// The caption is the only link to the trace type; a caption matching none of these
				// adds no trace type and shifts the point paths one place earlier.
				if (selectedItem.Text.Equals(Resources.Tracing_Connected))
				{
					toolParameters.Add(c_ttConnected);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Upstream))
				{
					toolParameters.Add(c_ttUpstream);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_Downstream))
				{
					toolParameters.Add(c_ttDownstream);
				}
				else if (selectedItem.Text.Equals(Resources.Tracing_ShortestPath))
				{
					toolParameters.Add(c_ttShortestPath);
				}

				// Get (or create) the temporary layers used for the tracing tools
				await NetworkAnalysisFacilityModule.Singleton.CreateTracingPointsFeatureClassesAsync();
				// Starting points and barriers come in this order because the tool expects them as
				// the third and fourth parameters.
				var startingLocationsPath = await NetworkAnalysisFacilityModule.Singleton.GetTracingPointsFeatureClassPathAsync(esriTracingFlagType.esriTFTStartingLocation);
				var barriersPath = await NetworkAnalysisFacilityModule.Singleton.GetTracingPointsFeatureClassPathAsync(esriTracingFlagType.esriTFTBarrier);

				// Stored on the module so other code reads the same paths the dialog was given.
				NetworkAnalysisFacilityModule.Singleton.StartingLocationsPath = startingLocationsPath;
				NetworkAnalysisFacilityModule.Singleton.BarriersPath = barriersPath;

				// pass the starting locations and barriers to the tool as additional parameters
				toolParameters.Add(NetworkAnalysisFacilityModule.Singleton.StartingLocationsPath); ;
				toolParameters.Add(NetworkAnalysisFacilityModule.Singleton.BarriersPath);

			}

			// Non-trace items open with no prefilled parameters.
			Geoprocessing.OpenToolDialog(selectedItem.ToolName, toolParameters.ToArray());
			
			// Clearing lets the same item be picked again to reopen the tool.
			ClearItemsSelection();
		}
	}
}
