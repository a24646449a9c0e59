/*
 * Quality report contents output that adds the TaskDerivedOutput flag on top of the base class's
 * flags.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMQualityReportContentsOutput : QualityReportContentsOutput
    {
        internal OMQualityReportContentsOutput() : base()
        {
            Flags |= ProjectOutputFlags.TaskDerivedOutput;
        }
    }
}
