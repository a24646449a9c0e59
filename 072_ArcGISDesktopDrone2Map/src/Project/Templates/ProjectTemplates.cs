/*
 * Declares the four templates offered for a new project. Each is a lazily made single instance
 * with an id, a label and a template type. All but batch also pick the outputs they show from
 * TemplateOutputInfo.OutputInfos.
 */
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
    /// <summary>
    /// The templates that the new project options offer; a project is made with the engine's
    /// registered template of the same id.
    /// </summary>
    internal class RapidTemplate : Drone2MapTemplate
    {
        private static RapidTemplate _instance;

        private RapidTemplate()
        {
            // The ids "Rapid", "2D" and "3D" equal those of the ortho mapping templates, so
            // changing one side alone breaks the match by id.
            Id = "Rapid";
            Label = Strings.RapidTemplate;
            TemplateType = Drone2MapTemplateEnum.Rapid;
        }

        /// <summary>
        /// The private constructor and this property keep one instance, made on first access.
        /// </summary>
        public static RapidTemplate Instance => _instance ??= new RapidTemplate();

        protected override void LoadOutputs() =>
            _outputs.AddRange(TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.Orthomosaics || x.Type == TemplateOutputInfoEnum.DigitalElevationModels));
    }

    internal class FullTemplate : Drone2MapTemplate
    {
        private static FullTemplate _instance;

        private FullTemplate()
        {
            // Its id, label and template type are the 2D products ones, matching
            // OM2DProductsTemplate.
            Id = "2D";
            Label = Strings.Products2DTemplate;
            TemplateType = Drone2MapTemplateEnum.Mapping2d;
        }

        public static FullTemplate Instance => _instance ??= new FullTemplate();

        /// <summary>
        /// Uses the same filter as RapidTemplate, so both show orthomosaics and elevation models.
        /// </summary>
        protected override void LoadOutputs() =>
            _outputs.AddRange(TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.Orthomosaics || x.Type == TemplateOutputInfoEnum.DigitalElevationModels));
    }

    internal class Mapping3DTemplate : Drone2MapTemplate
    {
        private static Mapping3DTemplate _instance;

        private Mapping3DTemplate()
        {
            Id = "3D";
            Label = Strings.Products3DTemplate;
            TemplateType = Drone2MapTemplateEnum.Mapping3d;
        }

        public static Mapping3DTemplate Instance => _instance ??= new Mapping3DTemplate();

        /// <summary>
        /// Shows point cloud and textured mesh outputs, like OM3DProductsTemplate.
        /// </summary>
        protected override void LoadOutputs() =>
            _outputs.AddRange(TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.PointCloud3D || x.Type == TemplateOutputInfoEnum.TexturedMesh3D));
    }

    internal class BatchProcessingTemplate : Drone2MapTemplate
    {
        private static BatchProcessingTemplate _instance;

        /// <summary>
        /// It does not override LoadOutputs, and its id "Batch" matches none of OMTemplate's
        /// subclasses.
        /// </summary>
        private BatchProcessingTemplate()
        {
            Id = "Batch";
            Label = Strings.BatchTemplate;
            TemplateType = Drone2MapTemplateEnum.Batch;
        }

        public static BatchProcessingTemplate Instance => _instance ??= new BatchProcessingTemplate();
    }
}
