/*
 * Locates the project style whose path matches the third type ID, selects it in the catalog window
 * and shows it in the catalog. The order matters: the project dock pane is activated on the UI
 * thread before the active catalog window is read. The selection is cleared and the style is found
 * in the project's Style container and selected. The sharing pane is then brought back before the
 * style is shown. Every path returns false, including a successful one.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;
using System.Windows;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
    internal class SelectStyleSolution : SolutionBase
    {
        public SelectStyleSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.SelectStyle;
        }

        /// <summary>
        /// Solution to solve the current issue
        /// </summary>
        public override async Task<bool> RunSolution()
        {
            string stylePath = string.Empty;
            // With fewer than three type IDs the path stays empty and the solution stops.
            if (ResultItem.objectInfo.typeIDs.Count<string>() >= 3)
            {
                stylePath = ResultItem.objectInfo.typeIDs[2];
            }
            if (string.IsNullOrEmpty(stylePath))
            {
                return false;
            }

            //Access project dockpane programmatically is required because
            //automation is not load yet when this code is executed.
            Application.Current.Dispatcher.Invoke(delegate
            {
                var dockPane = FrameworkApplication.DockPaneManager.Find("esri_core_projectDockPane");
                if (dockPane != null)
                {
                    dockPane.Activate();
                }
            }
            );

            var container = Project.GetActiveCatalogWindow();
            if (container == null)
            {
                return false;
            }

            container.ClearSelection();

            var projectStyles = Project.Current.GetProjectItemContainer("Style") as StyleContainer;
            if (projectStyles == null)
            {
                return false;
            }
            // Matching uses exact, case-sensitive path equality, and the first match wins.
            var findStyleItem = projectStyles.Where(x => x.Path == stylePath).FirstOrDefault();
            if (findStyleItem == null)
            {
                return false;
            }

            await container.SelectItemAsync(findStyleItem, true, true, projectStyles);

            // Reactivating the sharing pane after selection returns focus from the project pane
            // opened above.
            Application.Current.Dispatcher.Invoke(delegate
            {
                var dockPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane");
                if (dockPane != null)
                {
                    dockPane.Activate();
                }
            }
            );

            projectStyles.ShowStyleInCatalog(findStyleItem as StyleProjectItem, true);

            // False is returned even after the style has been shown.
            return false;
        }
    }
}
