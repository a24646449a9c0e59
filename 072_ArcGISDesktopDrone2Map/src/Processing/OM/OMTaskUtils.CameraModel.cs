using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM
{
    internal partial class OMTaskUtils
    {
        /// <summary>
        /// Clears the residuals that the last adjustment left on the project's control points and
        /// image links.
        /// </summary>
        public void ClearControlResiduals(IDroneProject project)
        {
            foreach (var point in project.ControlPointCollection.Points.OfType<SpatialControlPoint>())
                point.ClearResidual();
            foreach (var link in project.ImageLinksCollection.ImagePoints)
                link.Residual = null;
        }

        /// <summary>
        /// The camera terms that the adjustment calibrates ("CalibrateF true;CalibratePP true;..."),
        /// the terms asked for only; empty when none is.
        /// </summary>
        public string BuildSensorCalibrationOptions(IDroneProject project, SensorCalibrationBaseParameters parameters)
        {
            var options = new List<string>();
            if (parameters.CalibrateF)
                options.Add("CalibrateF true");
            if (parameters.CalibratePP)
                options.Add("CalibratePP true");
            if (parameters.CalibrateK)
                options.Add("CalibrateK true");
            if (parameters.CalibrateP)
                options.Add("CalibrateP true");
            return string.Join(";", options);
        }

        /// <summary>
        /// The positions' accuracy of the used images that carry one ("ImageAccuracyXY x;ImageAccuracyZ z",
        /// the means); empty when no used image carries accuracies.
        /// </summary>
        public string BuildSensorAccuracyOptions(IDroneProject project)
        {
            var images = project.ProjectImages
                .OfType<OMDroneProjectImage>()
                .Where(img => !img.IsDropped && !img.IsDisabledOrFiltered
                    && img.XAccuracy.HasValue && img.YAccuracy.HasValue && img.ZAccuracy.HasValue)
                .ToList();
            if (images.Count == 0)
                return string.Empty;
            var xy = images.Average(img => (img.XAccuracy.Value + img.YAccuracy.Value) / 2d);
            var z = images.Average(img => img.ZAccuracy.Value);
            return string.Format(CultureInfo.InvariantCulture, "ImageAccuracyXY {0};ImageAccuracyZ {1}", xy, z);
        }
    }
}
