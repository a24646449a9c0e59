using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ProProgressor = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Module entry point for Knowledge Graph module.
  /// </summary>
  public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeLinkChartServiceSync, IKnowledgeGraphSync
  {
    internal static void OpenFilteredFindPathsFromConfiguration()
    {
      ArcGIS.Desktop.Core.ItemBaseVM itemToLoad = CoreModule.Current.GetSelectedItem(false, true);
      if (itemToLoad == null)
      {
        return;
      }

      ArcGIS.Desktop.Core.ItemBaseVM investigationItem = FindInvestigationParent(itemToLoad);
      if (investigationItem != null &&
          investigationItem.ProjectItem is KnowledgeGraphInvestigationProjectItem investigation)
      {
        // An already open view of the same investigation, matched by investigation path, is
        // reused. A new pane is created only when none matches.
        var ivPane = FrameworkApplication.Panes.Find(KnowledgeGraphConstants.KnowledgeGraphViewID).Select(inv => inv as KnowledgeGraphViewVM).
          FirstOrDefault(inv => inv.InvestigationCimPath == investigation.InvestigationCimPath);
        if (ivPane == null)
        {
          // create a new pane with no query
          ivPane = KnowledgeGraphViewVM.CreatePane(null, null, null, RunTOCQueryOnInitialization.Yes);
        }

        // Creating the pane can fail, in which case nothing is opened.
        if (ivPane == null)
          return;

        ivPane.Activate();
        var dockPane = FrameworkApplication.DockPaneManager.Find("esri_knowledgeGraph_filteredFindPathsPane");
        if (dockPane != null)
        {
          if (dockPane is FilteredFindPathsPaneViewModel ffp)
          {
            dockPane.Activate();
            // The configuration is requested by the selected item's name only.
            ffp.RequestedConfigurationToLoad = itemToLoad.Name;
          }
        }
      }
    }
  }
}
