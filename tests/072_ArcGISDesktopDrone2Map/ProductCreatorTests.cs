/*
 * Covers three helpers used around product creation. The task factory hands out a new task object
 * on each call with an id. The image utilities group images by camera identifier, with an option
 * to drop disabled images. The tile package view model proposes a default output path from a
 * products folder, a source name and a package kind.
 */
using ArcGIS.Desktop.Drone2Map.Image;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product.View;
using Xunit;

namespace Tests.Drone2Map
{
    public class ProductCreatorTests
    {
        [Fact]
        public void The_task_factory_makes_a_new_task_of_the_id()
        {
            var task = OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.FilterImages);

            Assert.NotNull(task);
            Assert.Equal(OMProcessingTaskId.FilterImages, task.TaskId);
            // Each call returns a fresh object, so two callers never share one task's state.
            Assert.NotSame(task, OMTaskUtils.Instance.FromTaskId(OMProcessingTaskId.FilterImages));
        }

        [Fact]
        public void The_report_groups_images_by_camera_and_leaves_disabled_ones_out_only_when_asked()
        {
            var images = new ProjectImageInfo[]
            {
                new OMDroneProjectImage { Path = "a.jpg", CameraIdentifier = "cam1" },
                new OMDroneProjectImage { Path = "b.jpg", CameraIdentifier = "cam1", Status = ImageStatusEnum.Disabled },
                new OMDroneProjectImage { Path = "c.jpg", CameraIdentifier = "cam2" },
            };

            var all = ImageUtils.Instance.SeparateImagesByCamID(images, false);
            // Passing true drops the disabled b.jpg, which leaves cam1 with one image; passing
            // false keeps all three images.
            var enabled = ImageUtils.Instance.SeparateImagesByCamID(images, true);

            Assert.Equal(2, all["cam1"].Count);
            Assert.Single(all["cam2"]);
            Assert.Single(enabled["cam1"]);
        }

        [Fact]
        public void A_tile_package_is_proposed_in_the_products_folder_under_the_sources_name_with_the_kinds_extension()
        {
            var path = CreateTilePackageViewModel.GetDefaultOutputPath("/products", "Clipped Ortho/1", CreateTilePackageViewModel.TilePackageType);

            // "Clipped Ortho/1" becomes "Clipped_Ortho_1.tpk": the space and the slash each turn
            // into an underscore, and the kind supplies the extension.
            Assert.Equal(System.IO.Path.Combine("/products", "Clipped_Ortho_1.tpk"), path);
            Assert.EndsWith(".tpkx", CreateTilePackageViewModel.GetDefaultOutputPath("/products", "Ortho", CreateTilePackageViewModel.TilePackageXType));
            // Without a products folder, no path is proposed.
            Assert.Null(CreateTilePackageViewModel.GetDefaultOutputPath(null, "Ortho", CreateTilePackageViewModel.TilePackageType));
        }
    }
}
