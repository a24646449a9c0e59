/*
 * Context-menu button that sends the clicked items to a link chart. OnUpdate enables it from the
 * context menu's data context, and OnClick tells the module whether the click came from a
 * knowledge graph view details control.
 */
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal class AddToNewLinkChart : Button
	{
		protected async override void OnClick()
		{
			bool kgView = false;
			if (FrameworkApplication.ContextMenuDataContext is KnowledgeGraphViewDetailsControlVM)
				kgView = true;
			await KnowledgeGraphModule.Current.AddToLinkChart(ClickedFrom.ContextMenu, null, kgView, "");
		}

		protected override void OnUpdate()
		{
			object context = FrameworkApplication.ContextMenuDataContext;

			if (context is KnowledgeGraphViewDetailsControlVM)
			{
				Enabled = true;
			}
			else if (context is HistogramItem)
			{
				// For a histogram item, the button is enabled only if the search-and-filter dock
				// pane is found and its CanUse returns true; a missing pane or a null result
				// disables it.
				Enabled = (FrameworkApplication.DockPaneManager.Find(KnowledgeGraphConstants.KnowledgeGraphSearchAndFilterPaneID) as SearchAndFilterPaneVM)?.CanUse()?? false;
				return;
			}
			else
				Enabled = KnowledgeGraphModule.IsContextButtonEnabled();
		}
	}
}
