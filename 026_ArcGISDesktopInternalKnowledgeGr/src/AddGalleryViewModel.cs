/*
 * When the drop-down opens, this view model rebuilds the gallery list. It finds the knowledge
 * graph service URIs, gathers the sorted displayed maps and the open link charts tied to those
 * URIs, and lets a subclass insert its own entries first. It then appends four create-new entries,
 * the link charts, the maps, the local scenes and the global scenes, each with a numbered
 * automation name, and finalizes the list. Any failure sets HasFailedToLoadItems instead of
 * throwing.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class AddGalleryViewModel : MapGalleryViewModel
	{
		private string _automationPrefix;
		public AddGalleryViewModel(string automationPrefix)
		{
			_automationPrefix = automationPrefix;
		}

		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();
			InitializeDropDown();
		}

		//We are not handling the refresh in the case the view gallery has been opened and then the active Knowledge Graph changes
		//if this becomes a problem, we can add something similar to the hover enter/exit behavior that the open view gallery already has
		protected virtual Task AddItemsAboveFirstEntryAsync(IReadOnlyList<LinkChart> associatedLinkCharts)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// This is async void, so OnDropDownOpened does not wait for it. It returns at the first
		/// await, and the rest of the list fills in later.
		/// </summary>
		private async void InitializeDropDown()
		{
			try
			{
				this.ResetGalleryItems();

				// The negated flag is passed to both the map query and the link chart query.
				var isInvestigation = selType == MapGalleryType.AddFromKGIV || selType == MapGalleryType.AddFromKGIVContextMenu;

				var maps = KnowledgeGraphModule.GetSortedDisplayedMaps(_supportedMapTypes, !isInvestigation);
				HashSet<string> kgServiceURIs;
				// When opened from a map, the URIs come from the selected KGLs and may number
				// several. Otherwise the set holds only the active graph's URI.
				if (selType == MapGalleryType.AddFromKGMap)
				{
					kgServiceURIs = await KnowledgeGraphModule.GetKGServiceURIsForSelectedKGLs();
				}
				else
				{
					kgServiceURIs = [];
					kgServiceURIs.Add(await KnowledgeGraphModule.GetActiveKnowledgeGraphServiceURI(selType.GetClickedFromMapGalleryType()));
				}
				var linkCharts = KnowledgeGraphModule.GetAssociatedLinkCharts(kgServiceURIs, !isInvestigation, ItemState.Open);

				await this.AddItemsAboveFirstEntryAsync(linkCharts);

				// The index is pre-incremented, so with prefix "X" the create-new items get X_1
				// through X_4 and the first link chart gets X_5.
				long index = 0;
				string automationName;
				automationName = $"{_automationPrefix}_{++index}";
				this.Add(new MapGalleryItem(MapGalleryItem.Kind.CreateNewItem, MapGalleryItem.IconType.NewLinkChart, LocalResources.MapGalleryRes.NewLinkChart, automationName));
				automationName = $"{_automationPrefix}_{++index}";
				this.Add(new MapGalleryItem(MapGalleryItem.Kind.CreateNewItem, MapGalleryItem.IconType.NewMap, LocalResources.MapGalleryRes.NewMap, automationName));

				automationName = $"{_automationPrefix}_{++index}";
				this.Add(new MapGalleryItem(MapGalleryItem.Kind.CreateNewItem, MapGalleryItem.IconType.NewGlobalScene, LocalResources.MapGalleryRes.NewGlobalScene, automationName));
				automationName = $"{_automationPrefix}_{++index}";
				this.Add(new MapGalleryItem(MapGalleryItem.Kind.CreateNewItem, MapGalleryItem.IconType.NewLocalScene, LocalResources.MapGalleryRes.NewLocalScene, automationName));

				foreach (var lc in linkCharts)
				{
					automationName = $"{_automationPrefix}_{++index}";
					this.Add(new MapGalleryItem(lc, automationName));
				}

				// Each pass filters the same sorted list, so the sort order holds within each
				// group. The groups are added as maps, then local scenes, then global scenes.
				foreach (var map in maps.Where(m => m.MapType == MapType.Map))
				{
					automationName = $"{_automationPrefix}_{++index}";
					this.Add(new MapGalleryItem(map, automationName));
				}
				foreach (var map in maps.Where(m => m.MapType == MapType.Scene && m.ViewingMode == MapViewingMode.SceneLocal))
				{
					automationName = $"{_automationPrefix}_{++index}";
					this.Add(new MapGalleryItem(map, automationName));
				}
				foreach (var map in maps.Where(m => m.MapType == MapType.Scene && m.ViewingMode == MapViewingMode.SceneGlobal))
				{
					automationName = $"{_automationPrefix}_{++index}";
					this.Add(new MapGalleryItem(map, automationName));
				}
				this.FinalizeDropDown(ItemKind.LinkChart, _automationPrefix);
			}
			catch (Exception ex)
			{
				this.HasFailedToLoadItems = true;
			}
		}

		/// <summary>
		/// Passed to GetSortedDisplayedMaps so that only Map and Scene items are considered.
		/// </summary>
		private static HashSet<MapType> _supportedMapTypes = new HashSet<MapType>() { MapType.Map, MapType.Scene };
	}
}
