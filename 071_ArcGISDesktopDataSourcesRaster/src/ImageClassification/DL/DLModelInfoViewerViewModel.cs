/*
 * Builds a blank deep-learning model info record as an ObservableDynamicObject: the caller
 * supplies the folder name, HTML path and wizard flag, and every other property starts as false,
 * zero, null or an empty string or collection until later code fills it in.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal partial class DLModelInfoViewerViewModel: ViewModelBase
    {
        /// <summary>
        /// The record is returned as object, so callers reach its properties only through dynamic
        /// access or data binding.
        /// </summary>
        private object CreateDefaultModelInfoObject(string name, string htmlPath, bool isWzResult)
        {
            dynamic modelInfoObject = new ObservableDynamicObject();
            modelInfoObject.FolderName = name;
            modelInfoObject.HtmlPath = htmlPath;
            modelInfoObject.IsWizardResult = isWzResult;
            modelInfoObject.IsLossGraphGenerated = false;
            // The cast only states the intended type; at run time the stored value is still null.
            modelInfoObject.LossGraphImage = (BitmapImage)null;
            modelInfoObject.Height = 0;
            modelInfoObject.Width = 0;
            modelInfoObject.ImagesInfo = (List<JToken>)null;
            // Both collections start empty rather than null, so items can be added without
            // creating the collection first.
            modelInfoObject.ImageCollection = new ObservableCollection<object>();
            modelInfoObject.TrainValidLoss = new ObservableCollection<object>(new List<object>());
            modelInfoObject.TotalTrainingTime = string.Empty;
            modelInfoObject.IsTrainValidLossExist = false;
            modelInfoObject.BackBone = string.Empty;
            modelInfoObject.ModelName = string.Empty;
            modelInfoObject.ModelType = string.Empty;
            modelInfoObject.LearningRate = string.Empty;
            modelInfoObject.TileSizeHeight = 0;
            modelInfoObject.TileSizeWidth = 0;
            modelInfoObject.MetaDataFormat = string.Empty;
            modelInfoObject.Classes = (List<Dictionary<string, object>>)null;
            modelInfoObject.Accuracy = string.Empty;
            modelInfoObject.AveragePrecisionScore = string.Empty;
            modelInfoObject.AnalysisModel = string.Empty;
            return modelInfoObject;
        }
    }
}
