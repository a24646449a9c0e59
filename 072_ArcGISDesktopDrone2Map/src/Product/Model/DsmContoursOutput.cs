namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// Contour lines of the digital surface model, backed up beside the surface's results.
    /// </summary>
    internal abstract class DsmContoursOutput : ContourOutput
    {
        protected DsmContoursOutput()
        {
            Type = ProjectProductTypeEnum.DsmContours;
            Label = Properties.OutputProductNames.DsmContours;
        }

        protected override string DEMFolder => Constants.c_FolderDsm;
    }
}
