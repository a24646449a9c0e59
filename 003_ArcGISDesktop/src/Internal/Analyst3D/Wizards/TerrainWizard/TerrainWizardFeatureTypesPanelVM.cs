/*
 * Declares two choice enums, TerrainSurfaceFeatureType and TriangulationMethod, whose values are
 * explicit and contiguous from 0. Each member carries a Display attribute naming a resource key
 * and LocalResources.TerrainWizardDisplayNames as its ResourceType. DisplayAttribute.GetName then
 * returns the localized string from that type's property of the same name, so UI code reading the
 * attribute can show a label instead of the member name.
 */
using System.ComponentModel.DataAnnotations;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
    /// <summary>
    /// After MassPoints, members come in hard and soft pairs for line, clip, erase, replace and
    /// value fill, with each hard member odd and each soft member even.
    /// </summary>
    internal enum TerrainSurfaceFeatureType
    {
        /// <summary>
        /// Each key has the form TypeName_MemberName. Renaming a member leaves its key unchanged,
        /// so the key and the resource property must be kept in step by hand.
        /// </summary>
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_MassPoints")]
        MassPoints = 0,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_HardLine")]
        HardLine = 1,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_SoftLine")]
        SoftLine = 2,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_HardClip")]
        HardClip = 3,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_SoftClip")]
        SoftClip = 4,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_HardErase")]
        HardErase = 5,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_SoftErase")]
        SoftErase = 6,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_HardReplace")]
        HardReplace = 7,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_SoftReplace")]
        SoftReplace = 8,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_HardValueFill")]
        HardValueFill = 9,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TerrainSurfaceFeatureType_SoftValueFill")]
        SoftValueFill = 10
    }

    /// <summary>
    /// ConstrainedDelaunay is 1. The trailing comma and the semicolon after the brace are accepted
    /// by C# and change nothing.
    /// </summary>
    internal enum TriangulationMethod
    {
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TriangulationMethod_Delaunay")]
        Delaunay = 0,
        [Display(ResourceType = typeof(LocalResources.TerrainWizardDisplayNames), Name = "TriangulationMethod_ConstrainedDelaunay")]
        ConstrainedDelaunay = 1,
    };
}
