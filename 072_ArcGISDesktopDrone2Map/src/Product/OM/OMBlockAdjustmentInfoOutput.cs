/*
 * Describes the block adjustment info file as a project output. It is hidden in the viewer,
 * flagged as a system task output, and named without the project name prefix. Only the constructor
 * and OutputName are set here, and all handling comes from ProjectOutput.
 */
using System;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMBlockAdjustmentInfoOutput : ProjectOutput
    {
        /// <summary>
        /// Lower-casing gives "block adjustment info", with the spaces kept.
        /// </summary>
        public override string OutputName => "Block Adjustment Info".ToLower();

        public OMBlockAdjustmentInfoOutput()
        {
            Flags |= ProjectOutputFlags.HideInViewer | ProjectOutputFlags.IsSystemTaskOutput;

            Label = OutputProductNames.BlockAdjustmentInfo; 

            Type = ProjectProductTypeEnum.OMBlockAdjustmentInfoOutput;

            PrependProjectNameToOutput = false;

            DataType = ProjectProductDataTypeEnum.File;
        }
    }
}
