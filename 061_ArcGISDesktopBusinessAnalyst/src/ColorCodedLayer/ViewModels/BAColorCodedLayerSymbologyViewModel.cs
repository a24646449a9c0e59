/*
 * Refreshes symbology by running the CIM color ramp update, then the CIM symbology update, on the
 * ArcGIS Pro queued thread.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
    internal partial class BAColorCodedLayerSymbologyViewModel : DefaultViewModelBase, ArcGIS.Desktop.BusinessAnalyst.Results.Common.IResultsPaneSync
    {
        #region Public Methods

        public async void UpdateSymbology()
        {
            // CIM access must happen on this thread; because the method is async void, callers
            // return before the work finishes.
            await QueuedTask.Run(() =>
            {
                bool updatedColorRamp = UpdateColorRamp_CIM();
                UpdateSymbologyImpl_CIM();
            });
        }

        #endregion
    }
}
