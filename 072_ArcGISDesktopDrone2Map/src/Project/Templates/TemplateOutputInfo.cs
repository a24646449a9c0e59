/*
 * Holds one shared list of ten output kinds that the templates filter to choose what each one
 * shows. Every template adds these same instances, not copies of them.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
    /// <summary>
    /// A kind of output that a template page shows for a template.
    /// </summary>
    internal class TemplateOutputInfo
    {
        /// <summary>
        /// Built once when the class is first used. Where keeps this order, so a template lists its
        /// outputs in it, with orthomosaics before elevation models.
        /// </summary>
        public static IReadOnlyList<TemplateOutputInfo> OutputInfos { get; } = new List<TemplateOutputInfo>()
        {
            new TemplateOutputInfo(TemplateOutputInfoEnum.Orthomosaics),
            new TemplateOutputInfo(TemplateOutputInfoEnum.DigitalElevationModels),
            new TemplateOutputInfo(TemplateOutputInfoEnum.Multispectral),
            new TemplateOutputInfo(TemplateOutputInfoEnum.Pdf3D),
            new TemplateOutputInfo(TemplateOutputInfoEnum.PointCloud3D),
            new TemplateOutputInfo(TemplateOutputInfoEnum.TexturedMesh3D),
            new TemplateOutputInfo(TemplateOutputInfoEnum.ImageViewer),
            new TemplateOutputInfo(TemplateOutputInfoEnum.AnnotateImages),
            new TemplateOutputInfo(TemplateOutputInfoEnum.WorkflowArrow),
            new TemplateOutputInfo(TemplateOutputInfoEnum.Empty)
        };

        public TemplateOutputInfo(TemplateOutputInfoEnum type)
        {
            Type = type;
        }

        /// <summary>
        /// Set only by the constructor, so a shared instance cannot change its kind.
        /// </summary>
        public TemplateOutputInfoEnum Type { get; }
    }
}
