/*
 * OSGB folder output tagged with the Osgb3D product type.
 */
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMOsgbOutput3D : OMOsgbOutput
    {
        internal OMOsgbOutput3D()
        {
            Type = ProjectProductTypeEnum.Osgb3D;
        }
    }
}
