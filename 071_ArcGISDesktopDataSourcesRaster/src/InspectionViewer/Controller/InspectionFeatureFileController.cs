using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Controller
{
    /// <summary>
    /// Keeps the inspection feature file in step with the image collection it was made from.
    /// 072's project sync calls it after the project's images were repathed.
    /// </summary>
    internal sealed class InspectionFeatureFileController
    {
        private static readonly InspectionFeatureFileController _instance = new InspectionFeatureFileController();

        public static InspectionFeatureFileController Instance => _instance;

        private InspectionFeatureFileController()
        {
        }

        /// <summary>
        /// Synchronizes the inspection features with the given image collection (null: the open project's).
        /// Nothing in this part's build opens an inspection yet (its features' store is not in), so no
        /// inspection is ever open and there is nothing to bring in step; the call completes.
        /// </summary>
        public Task SynchronizeImageCollectionWithInspectionAsync(string imageCollectionPath)
        {
            return Task.CompletedTask;
        }
    }
}
