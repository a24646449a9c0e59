/*
 * Checks the ortho mapping processing options and the task factory. The options round-trip through
 * Json.NET with their nested DSM point cloud settings. The DSM-to-mosaic-dataset task takes
 * parameters of the same runtime type as the options' DSM parameters. The remove-rasters task
 * lists its outputs as the factory's mosaic dataset cloud, camera model and dense product lists,
 * concatenated in that order.
 */
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products.DenseMatching;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Drone2Map
{
    public class ProcessingOptionsTests
    {
        [Fact]
        public void The_elevation_options_are_saved_and_read_back_with_their_point_cloud_settings()
        {
            var options = new OMProcessingOptions();
            // The values set here must survive serialization and deserialization unchanged.
            options.GenerateDsmParameters.SparsePointCloudParameters.InterpolationMethod = DEMInterpolationMethodEnum.TRIANGULATION;
            options.GenerateDsmParameters.DensePointCloudParameters.ForceGeneration = true;

            var read = JsonConvert.DeserializeObject<OMProcessingOptions>(JsonConvert.SerializeObject(options));

            Assert.Equal(DEMInterpolationMethodEnum.TRIANGULATION, read.GenerateDsmParameters.SparsePointCloudParameters.InterpolationMethod);
            Assert.True(read.GenerateDsmParameters.DensePointCloudParameters.ForceGeneration);
            // SurfaceType is never set in this test, so "DTM" comes from the options as
            // constructed or read.
            Assert.Equal("DTM", read.GenerateDtmParameters.SparsePointCloudParameters.SurfaceType);
            // The typed settings are the ones the tasks read through the product parameters' interface.
            IGenerateProductParameters dsm = read.GenerateDsmParameters;
            Assert.Same(read.GenerateDsmParameters.DensePointCloudParameters, dsm.DensePointCloudParameters);
        }

        [Fact]
        public void The_task_factory_finds_the_dsm_applied_to_the_image_collection()
        {
            var task = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.GenerateAndApplyDSMToMosaicDataset);

            Assert.IsType<GenerateAndApplyDSMToMosaicDatasetTask>(task);
            // Each type has a single Type object, so Assert.Same on the two Type objects checks
            // for equal types.
            Assert.Same(new OMProcessingOptions().GenerateDsmParameters.GetType(), task.GetParametersFromOptions(new OMProcessingOptions()).GetType());
        }

        [Fact]
        public void Removing_images_removes_every_product_made_from_the_image_collection_in_order()
        {
            var task = new RemoveRastersTask();
            var expected = OMTaskUtils.Instance.MosaicDatasetCloudProducts
                .Concat(OMTaskUtils.Instance.ComputeCameraModelProducts)
                .Concat(OMTaskUtils.Instance.DenseProducts);

            // Assert.Equal on sequences compares them element by element, so order matters as well
            // as content.
            Assert.Equal(expected, task.RemoveOutputs);
        }
    }
}
