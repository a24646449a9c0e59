/*
 * Applies escape sequences to invalid characters in an OGC service setting. It opens the result
 * map, finds the sharing pane, and passes the pane's web layer view model to SharingUtilities
 * along with a connection property name. That name defaults to the WFS server extension and is
 * replaced by the third type ID when the result reports at least three objects. Any failed step
 * returns false.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class ReplaceOGCInvalidCharacters : SolutionBase
    {
        public ReplaceOGCInvalidCharacters(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.ApplyEscapeSequence;
        }

        /// <summary>
        /// Solution to solve the current issue
        /// </summary>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
            {
                return false;
            }

            var pane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (pane == null)
            {
                return false;
            }

            string connectionProperty = WebLayerViewModel.WFSServerExtension;
            // Index 2 of typeIDs is read only when numObjects is at least 3.
            if (this.ResultItem.objectInfo.numObjects >= 3)
            {
                connectionProperty = this.ResultItem.objectInfo.typeIDs[2];
            }

            var viewModel = pane.CurrentViewModel as WebLayerViewModel;

            if (viewModel == null)
            {
                return false;
            }
            // The result of the SharingUtilities call becomes the solution's result.
            return SharingUtilities.ApplyEscapeSequenceToInvalidCharacters(viewModel, connectionProperty);
        }
    }
}
