/*
 * Describes what each ortho mapping template gives a project and applies it to that project. A
 * parameters object lists the product types and the point cloud density. ApplyToProjectAsync
 * clones the project's processing options and lets ApplyOptionsToProjectAsync change the clone. It
 * then enables each product type the workspace engine can create, saves the options and saves the
 * project file, in that order. The rapid, 2D and 3D templates are single instances made on first
 * use, each with a private parameters class filled in its constructor and its own pick of shown
 * outputs from TemplateOutputInfo.OutputInfos.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates.OM
{
    /// <summary>
    /// What a template of the ortho mapping engine gives a project: the product types it makes and
    /// the density of its point clouds.
    /// </summary>
    internal class OMTemplateParameters
    {
        /// <summary>
        /// Starts empty, so a subclass that sets nothing, like the inspection parameters, enables
        /// no products. The protected setter lets only subclass constructors fill it.
        /// </summary>
        public IReadOnlyList<Product.ProjectProductTypeEnum> ProductTypes { get; protected set; } = new List<Product.ProjectProductTypeEnum>();

        /// <summary>
        /// Stays MEDIUM unless a subclass sets another value; the thermal and multispectral
        /// parameters keep it.
        /// </summary>
        public DenseMatchingQualityEnum PointCloudDensity { get; protected set; } = DenseMatchingQualityEnum.MEDIUM;
    }

    /// <summary>
    /// The inspection template's: no products (its projects view and annotate their images).
    /// </summary>
    internal class OMInspectionTemplateParameters : OMTemplateParameters
    {
    }

    /// <summary>
    /// The thermal and multispectral templates': an orthomosaic.
    /// </summary>
    internal class OMThermalTemplateParameters : OMTemplateParameters
    {
        public OMThermalTemplateParameters() => ProductTypes = new[] { Product.ProjectProductTypeEnum.Orthomosaic };
    }

    /// <summary>
    /// Runs the thermal constructor, so it also gives one orthomosaic at MEDIUM density.
    /// </summary>
    internal class OMMulispectralTemplateParameters : OMThermalTemplateParameters
    {
    }

    /// <summary>
    /// A template of the ortho mapping engine: it enables its product types in a project and sets
    /// the project's processing options.
    /// </summary>
    internal abstract class OMTemplate : Drone2MapTemplate
    {
        /// <summary>
        /// Used when the caller names no option kinds, so every kind is applied.
        /// </summary>
        private static readonly IReadOnlyList<TemplateOptionsTypeEnum> AllOptionTypes = new[]
        {
            TemplateOptionsTypeEnum.General, TemplateOptionsTypeEnum.AdjustImages, TemplateOptionsTypeEnum.Products2D, TemplateOptionsTypeEnum.Products3D
        };

        /// <summary>
        /// Each concrete template returns one parameters object, created together with the
        /// template.
        /// </summary>
        public abstract OMTemplateParameters Parameters { get; }

        /// <summary>
        /// Gives the project the template's products and options (those of the kinds given, else all).
        /// </summary>
        public async Task<bool> ApplyToProjectAsync(IOMDroneProject project, IReadOnlyList<TemplateOptionsTypeEnum> optionTypesToSet = null)
        {
            if (project == null)
                return false;
            // Only null means all four kinds. An empty list is kept, so no option kind is set, but
            // products are still enabled.
            optionTypesToSet ??= AllOptionTypes;
            // Changes go to a clone. The project's own options change only through
            // SaveProcessingOptionsAsync below, so a refusal leaves them as they were.
            var options = project.ProcessingOptions.Clone();
            // Returning false here stops before any product is enabled or anything is saved.
            if (!await ApplyOptionsToProjectAsync(project, options, optionTypesToSet))
                return false;
            // Products are added whatever option kinds were chosen. For example, with only
            // Products2D requested, the 2D template still enables orthomosaic, DSM and DTM but
            // leaves the density unchanged.
            foreach (var type in Parameters.ProductTypes)
            {
                var output = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(type);
                // A type the engine cannot create is skipped without failing the whole apply.
                if (output != null)
                    project.AddEnabledOutputProductType(output.AsInfo());
            }
            await project.SaveProcessingOptionsAsync(options);
            // The project file is saved last, after both the products and the options have
            // changed.
            project.SaveProjectFile();
            return true;
        }

        /// <summary>
        /// A derived template can override this to set more options. The base sets only the point
        /// cloud density, and only when General is requested.
        /// </summary>
        protected virtual Task<bool> ApplyOptionsToProjectAsync(IOMDroneProject project, OMProcessingOptions options, IReadOnlyList<TemplateOptionsTypeEnum> optionTypesToSet)
        {
            if (options == null || project == null)
                return Task.FromResult(false);
            if (optionTypesToSet.Contains(TemplateOptionsTypeEnum.General))
                SetPointCloudDensity(options, Parameters.PointCloudDensity);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Does nothing when options is null.
        /// </summary>
        protected static void SetPointCloudDensity(OMProcessingOptions options, DenseMatchingQualityEnum density)
        {
            if (options != null)
                options.PointCloudDensity = density;
        }
    }

    /// <summary>
    /// The rapid template: a quick orthomosaic and surface model.
    /// </summary>
    internal class OMRapidTemplate : OMTemplate
    {
        private static OMRapidTemplate _instance;

        private OMRapidTemplate()
        {
            Id = "Rapid";
            Label = Properties.Strings.RapidTemplate;
            TemplateType = Drone2MapTemplateEnum.Rapid;
        }

        /// <summary>
        /// Created on first access and then reused, so its Parameters and outputs belong to that
        /// one instance.
        /// </summary>
        public static OMRapidTemplate Instance => _instance ??= new OMRapidTemplate();

        public override OMTemplateParameters Parameters { get; } = new RapidParameters();

        private class RapidParameters : OMTemplateParameters
        {
            public RapidParameters()
            {
                // Orthomosaic and DSM at MEDIUM, the same density as the base default.
                ProductTypes = new[] { Product.ProjectProductTypeEnum.Orthomosaic, Product.ProjectProductTypeEnum.Dsm };
                PointCloudDensity = DenseMatchingQualityEnum.MEDIUM;
            }
        }

        /// <summary>
        /// Shows orthomosaics and elevation models, the same outputs the 2D template shows,
        /// although its products differ.
        /// </summary>
        protected override void LoadOutputs() =>
            _outputs.AddRange(TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.Orthomosaics || x.Type == TemplateOutputInfoEnum.DigitalElevationModels));
    }

    /// <summary>
    /// The 2D products template: orthomosaic, surface and terrain models.
    /// </summary>
    internal class OM2DProductsTemplate : OMTemplate
    {
        private static OM2DProductsTemplate _instance;

        private OM2DProductsTemplate()
        {
            // The same id as FullTemplate in the new project templates.
            Id = "2D";
            Label = Properties.Strings.Products2DTemplate;
            TemplateType = Drone2MapTemplateEnum.Mapping2d;
        }

        public static OM2DProductsTemplate Instance => _instance ??= new OM2DProductsTemplate();

        public override OMTemplateParameters Parameters { get; } = new Products2DParameters();

        private class Products2DParameters : OMTemplateParameters
        {
            public Products2DParameters()
            {
                ProductTypes = new[] { Product.ProjectProductTypeEnum.Orthomosaic, Product.ProjectProductTypeEnum.Dsm, Product.ProjectProductTypeEnum.Dtm };
                // Compared with the rapid template, this adds a DTM and raises the density to
                // HIGH.
                PointCloudDensity = DenseMatchingQualityEnum.HIGH;
            }
        }

        protected override void LoadOutputs() =>
            _outputs.AddRange(TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.Orthomosaics || x.Type == TemplateOutputInfoEnum.DigitalElevationModels));
    }

    /// <summary>
    /// The 3D products template: point clouds and textured meshes.
    /// </summary>
    internal class OM3DProductsTemplate : OMTemplate
    {
        private static OM3DProductsTemplate _instance;

        private OM3DProductsTemplate()
        {
            Id = "3D";
            Label = Properties.Strings.Products3DTemplate;
            TemplateType = Drone2MapTemplateEnum.Mapping3d;
        }

        public static OM3DProductsTemplate Instance => _instance ??= new OM3DProductsTemplate();

        public override OMTemplateParameters Parameters { get; } = new Products3DParameters();

        private class Products3DParameters : OMTemplateParameters
        {
            public Products3DParameters()
            {
                // Only 3D products, an LAS point cloud plus SLPK point cloud and mesh, at HIGH
                // density.
                ProductTypes = new[] { Product.ProjectProductTypeEnum.LasPointCloud, Product.ProjectProductTypeEnum.SlpkPointCloud, Product.ProjectProductTypeEnum.SlpkMesh3D };
                PointCloudDensity = DenseMatchingQualityEnum.HIGH;
            }
        }

        /// <summary>
        /// Shows the point cloud and textured mesh outputs only.
        /// </summary>
        protected override void LoadOutputs() =>
            _outputs.AddRange(TemplateOutputInfo.OutputInfos.Where(x => x.Type == TemplateOutputInfoEnum.PointCloud3D || x.Type == TemplateOutputInfoEnum.TexturedMesh3D));
    }
}
