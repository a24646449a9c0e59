/*
 * When the drop-down opens, this view model rebuilds the gallery with a default link chart
 * template entry. After it come the closed link charts associated with the knowledge graph, listed
 * only when exactly one service URI is resolved. Entries get numbered automation names, and any
 * failure sets HasFailedToLoadItems.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class CreateLCUsingTemplateGalleryViewModel : MapGalleryViewModel
	{
		private string _automationPrefix;
		public CreateLCUsingTemplateGalleryViewModel(string automationPrefix)
		{
			_automationPrefix = automationPrefix;
		}


		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();
			InitializeDropDown();
		}

		/// <summary>
		/// This is async void, so OnDropDownOpened does not await it and exceptions cannot escape
		/// to the caller.
		/// </summary>
		private async void InitializeDropDown()
		{
			try
			{
				this.ResetGalleryItems();

				HashSet<string> kgServiceURIs;
				if (selType == MapGalleryType.CreateLCUsingTemplateFromKGMap)
				{
					kgServiceURIs = await KnowledgeGraphModule.GetKGServiceURIsForSelectedKGLs();
				}
				else
				{
					kgServiceURIs = [];
					kgServiceURIs.Add(await KnowledgeGraphModule.GetActiveKnowledgeGraphServiceURI(selType.GetClickedFromMapGalleryType()));
				}

				List<LinkChart> linkCharts;
				// With zero URIs or several (for example, two selected KGLs from different
				// graphs), no link charts are listed and only the default template entry appears.
				if (kgServiceURIs.Count == 1)
				{
					linkCharts = KnowledgeGraphModule.GetAssociatedLinkCharts(kgServiceURIs, false, ArcGIS.Desktop.Internal.Mapping.ItemState.Closed);
				}
				else
				{
					linkCharts = [];
				}

				long index = 0;
				string automationName;
				// The default template entry always gets "<prefix>_1", and the link charts follow
				// from "_2".
				automationName = $"{_automationPrefix}_{++index}";
				this.Add(new MapGalleryItem(MapGalleryItem.Kind.CreateNewItem, MapGalleryItem.IconType.DefaultLinkChartTemplate, LocalResources.MapGalleryRes.DefaultLinkChartTemplate, automationName));

				foreach (var lc in linkCharts)
				{
					automationName = $"{_automationPrefix}_{++index}";
					this.Add(new MapGalleryItem(lc, automationName));
				}
				this.FinalizeDropDown(ItemKind.LinkChart, _automationPrefix);
			}
			catch (Exception ex)
			{
				this.HasFailedToLoadItems = true;
			}
		}
	}
}
