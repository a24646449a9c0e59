/*
 * Quality report output that adds the TaskDerivedOutput flag to whatever flags the base
 * constructor set.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMQualityReportOutput : QualityReportOutput
    {
        internal OMQualityReportOutput() : base()
        {
            Flags |= ProjectOutputFlags.TaskDerivedOutput;
        }
    }
}
