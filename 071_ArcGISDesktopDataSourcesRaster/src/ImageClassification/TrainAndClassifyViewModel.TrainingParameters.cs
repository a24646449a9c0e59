/*
 * Holds part of the view model's training state: a run label and loosely typed training parameters
 * settable only inside the class, an object-keyed string cache, and a check for the
 * k-nearest-neighbor trainer.
 */
using System.Collections.Generic;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
    {
        protected string TrainerRunLabel { get; private set; }
        /// <summary>
        /// Typed dynamic, so member lookups on it are resolved only at run time.
        /// </summary>
        protected dynamic TrainingParameters { get; private set; }

        protected Dictionary<object, string> WzECDCache { get; set; }
        #region Training parameter getters

        /// <summary>
        /// False when _settings is null; otherwise the match is exact and case-sensitive.
        /// </summary>
        private bool IsKNNClassifier => _settings != null && _settings.Classifier == "ia.TrainKNearestNeighborClassifier";
        #endregion
    }
}
