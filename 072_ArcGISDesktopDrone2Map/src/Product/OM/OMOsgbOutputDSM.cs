/*
 * OSGB folder output variant tagged with the OsgbDSM product type, otherwise unchanged.
 */
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMOsgbOutputDSM : OMOsgbOutput
    {
        internal OMOsgbOutputDSM()
        {
            Type = ProjectProductTypeEnum.OsgbDSM;
        }
    }
}
