/*
 * Parses a tool name and a parameter name out of the result description, then expands that
 * parameter's metadata in the web tool sharing page. The description must read as a leading word,
 * a space, a "tool/param" token and another space. The lookups then go from the sharing pane to
 * its web tool view model, to the added tool with that name, and to its parameter with that name.
 * True is returned only when every step succeeds.
 */
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowWebToolMetadataSolution : SolutionBase
    {
        public ShowWebToolMetadataSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.GPShowWebtoolMetadataPane;
        }

        /// <summary>
        /// Solution to solve the current issue
        /// </summary>
        public override Task<bool> RunSolution()
        {
            if (ResultItem.objectInfo.numObjects < 1)
            {
                return Task.FromResult(false);
            }
            string description = ResultItem.strDescription;

            //Parse the result item description.
            if (string.IsNullOrEmpty(description))
            {
                return Task.FromResult(false);
            }

            // Example: "Issue Buffer/distance more" gives index 5 and shortDescription
            // "Buffer/distance more", then spaceIndex 15 and toolParamStr "Buffer/distance", then
            // slashIndex 6, giving toolName "Buffer" and param "distance".
            int index = description.IndexOf(' ');
            string shortDescription = description.Substring(index + 1, description.Length - index - 1);
            // If the token is not followed by a space, or has no slash, IndexOf returns -1, and
            // Substring throws ArgumentOutOfRangeException for that length.
            int spaceIndex = shortDescription.IndexOf(' ');
            string toolParamStr = shortDescription.Substring(0, spaceIndex);
            int slashIndex = toolParamStr.IndexOf('/');
            string toolName = toolParamStr.Substring(0, slashIndex);
            string param = toolParamStr.Substring(slashIndex + 1);

            var pane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (pane == null)
            {
                return Task.FromResult(false);
            }

            var taskVM = pane.CurrentViewModel as GPSharingWebToolViewModel;
            if (taskVM == null)
            {
                return Task.FromResult(false);
            }

            var selected = taskVM.AddedTaskVMs?.Where(a => a.Name == toolName)?.FirstOrDefault();
            if (selected == null)
            {
                return Task.FromResult(false);
            }

            // The tool is selected before the parameter is looked up, so it stays selected even
            // when the parameter is missing and false is returned.
            taskVM.CurrentToolItem = selected;

            var taskMetadataVM = selected.Parameters?.Where(a => a.Name == param)?.FirstOrDefault();
            if (taskMetadataVM == null)
            {
                return Task.FromResult(false);
            }

            taskVM.SelectedIndex = 2; //ImportWebTool pages' index.
            taskMetadataVM.IsExpanded = true;
            taskMetadataVM.ScrollIntoView = true;

            return Task.FromResult(true);
        }
    }
}
