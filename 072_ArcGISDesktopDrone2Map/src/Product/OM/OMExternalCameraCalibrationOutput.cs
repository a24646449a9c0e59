/*
 * Declares the external camera calibration file as a managed internal project output labeled as
 * the camera table. Only the name, label, type and file data type are set; ProjectOutput supplies
 * the rest.
 */
using System;
using System.IO;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using MapView = ArcGIS.Desktop.Mapping.MapView;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMExternalCameraCalibrationOutput : ProjectOutput
    {
        /// <summary>
        /// Lower-casing gives "external camera calibration".
        /// </summary>
        public override string OutputName => "External Camera Calibration".ToLower();

        public OMExternalCameraCalibrationOutput()
        {
            Flags |= ProjectOutputFlags.ManagedInternalOutput;
            Label = OutputProductNames.CameraTable;
            Type = ProjectProductTypeEnum.ExternalCameraCalibration;
            DataType = ProjectProductDataTypeEnum.File;
        }
    }
}
