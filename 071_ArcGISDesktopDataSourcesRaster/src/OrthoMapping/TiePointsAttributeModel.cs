/*
 * Holds two plain data classes for image tie points, plus an empty partial part of
 * TiePointManagerViewModel. Each record is keyed by point ID, image ID and OID. Both constructors
 * turn the integer status into a localized label (0 gives Unused, any other value gives Used) and
 * turn the type into "TP" for 1 or "MTP" otherwise. ImageTiePoint1 also carries the tie point,
 * solution point and multipoint geometries. ImageTiePointInfo instead carries separate x and y
 * residuals and boolean flags derived from status and type.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class TiePointManagerViewModel : ViewModelBase
    {
    }

    internal class ImageTiePoint1
    {
        public int PointID { get; set; }
        public int ImageID { get; set; }
        public MapPoint TiePoint;
        public MapPoint SlnPoint;
        public Multipoint Mtps;
        public int Type { get; set; }
        public double Score { get; set; }
        public double Residual { get; set; }
        public string Status { get; set; }
        public string TypeStr { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The -1 initializer is always replaced, because the only constructor assigns the oid
        /// argument.
        /// </summary>
        public int OID = -1;

        /// <summary>
        /// With only the IDs passed, the defaults (type 4, status 1) give TypeStr "MTP" and Status
        /// Used. The three geometries stay null unless supplied.
        /// </summary>
        public ImageTiePoint1(int pointID, int imageID, int oid, MapPoint tp = null, MapPoint sp = null, Multipoint mtps = null, int type = 4, double score = 0.0, double residual = 0.0, int status = 1, string name = "unknown")
        {
            this.PointID = pointID;
            this.ImageID = imageID;
            this.OID = oid;
            this.TiePoint = tp;
            this.SlnPoint = sp;
            this.Mtps = mtps;
            this.Type = type;
            this.Score = score;
            this.Residual = residual;
            // Only status 0 maps to Unused, so a status of 2 or -1 is also shown as Used.
            this.Status = status == 0 ? OrthoMappingResources.Unused : OrthoMappingResources.Used;
            // The default type 4, like any value except 1, is labelled "MTP".
            this.TypeStr = type == 1 ? "TP" : "MTP";
            this.Name = name;
        }
    }

    internal class ImageTiePointInfo
    {
        public int PointID { get; set; }
        public int ImageID { get; set; }
        public int Type { get; set; }
        public double Score { get; set; }
        public double Residual { get; set; }
        public double Residualx { get; set; }
        public double Residualy { get; set; }
        public string Status { get; set; }
        public string TypeStr { get; set; }
        public string Name { get; set; }
        public bool IsMTP { get; set; }
        public bool IsUsed { get; set; }
        public int OID = -1;

        /// <summary>
        /// The defaults match ImageTiePoint1. Residualx and Residualy are stored as given and are
        /// not derived from Residual.
        /// </summary>
        public ImageTiePointInfo(int pointID, int imageID, int oid, int type = 4, double score = 0.0, double residual = 0.0, double residualx = 0.0, double residualy = 0.0, int status = 1, string name = "unknown")
        {
            this.PointID = pointID;
            this.ImageID = imageID;
            this.OID = oid;
            this.Type = type;
            this.Score = score;
            this.Residual = residual;
            this.Residualx = residualx;
            this.Residualy = residualy;
            this.Status = status == 0 ? OrthoMappingResources.Unused : OrthoMappingResources.Used;
            this.TypeStr = type == 1 ? "TP" : "MTP";
            this.Name = name;
            // IsUsed needs status to be exactly 1, while Status shows Used for any nonzero value,
            // so a status of 2 gives Status Used but IsUsed false.
            IsUsed = status == 1;
            // IsMTP is true for every type other than 1, matching the values TypeStr labels
            // "MTP".
            IsMTP = type != 1;
        }
    }
}
