/*
 * Base class for products shown as scene layers, adding one rule for the disabled tooltip on top
 * of the map-addable base.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model.Product
{
    internal abstract class SceneLayerProductModel : MapAddableProductModel
    {
        #region Constructor
        protected SceneLayerProductModel(IDroneProject project) : base(project)
        {

        }
        #endregion

        public override bool ShowDisabledTooltip
        {
            // The tooltip shows only for an RGB, non-fisheye project without the advanced license;
            // a null project or any other case returns false.
            get
            {
                //only update the ShowDisabledTooltip for projects that need it
                if (Project != null && 
                    !Drone2MapModule.Instance.D2MService.IsDrone2MapAdvancedLicensed &&
                    Project.IsRGBProject && !Project.IsFishEyeProject)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
