/*
 * Keeps the image-classification settings in step as the user edits them, responding to property
 * changes on the settings object or on its per-classifier parameter objects. For a KNN classifier,
 * any host refreshes the dimension field names from the numeric fields of the training samples.
 * Outside the wizard, the handler trims the input paths, derives the object-based flag and
 * recomputes readiness. Inside the wizard, it looks on a background task for a cached
 * class-definition file whose training parameters match the current ones, and sets IsValid from
 * the result.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
  {
    #region Private Methods

    private async void OnSettingPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Field names are refreshed only when the classifier or the training samples change and the
      // samples are not blank; an empty or null query result leaves the existing names in place.
      if (sender == _settings && (e.PropertyName == "Classifier" || e.PropertyName == "TrainingSamples") && IsKNNClassifier &&
          !string.IsNullOrWhiteSpace(_settings.TrainingSamples))
      {
        string[] numericFieldNames = await DataSourcesRasterModule.QueryNumericFieldNamesFromTrainingSamplesAsync(ArcGIS.Desktop.Core.Project.Current.GetID(), _settings.TrainingSamples as string);
        if (numericFieldNames != null && numericFieldNames.Length != 0)
        {
          _settings.KNNParameters.DimensionValueFieldNames = numericFieldNames;
        }
      }

      if (sender == _settings && !HostIsWizard)
      {
        if (!string.IsNullOrWhiteSpace(_settings.SegmentedRaster))
        {
          _settings.SegmentedRaster = _settings.SegmentedRaster.Trim();
        }
        if (!string.IsNullOrWhiteSpace(_settings.TrainingSamples))
        {
          _settings.TrainingSamples = _settings.TrainingSamples.Trim();
        }

        // The ISO cluster classifier needs more than one class, a class definition and an output
        // location to be ready; every other classifier needs only training samples. For example,
        // ISO with MaximumNumberOfClasses 1 is never ready.
        bool isNotISO = !(_settings.Classifier == "TrainIsoClusterClassifier_sa");
        // The flag is left alone when the operational layer is already a segmented raster.
        if (!ActiveViewLayerListBuilder.IsRealSegmentedRasterLayer(OperationalLayer))
        {
          _settings.IsObjectBased = !string.IsNullOrWhiteSpace(_settings.SegmentedRaster);
        }

        // Check for IsReady
        _settings.IsReady = (isNotISO && !string.IsNullOrWhiteSpace(_settings.TrainingSamples)) ||
                            (!isNotISO && _settings.ISOParameters.MaximumNumberOfClasses > 1 &&
                             !string.IsNullOrWhiteSpace(_settings.OutputClassDefinition) &&
                             !string.IsNullOrWhiteSpace(_settings.OutputLocation));
      }
      else if (HostIsWizard && WzECDCache != null && _settings != null &&
               (sender == _settings.VectorMachineParameters ||
                sender == _settings.RandomTreesParameters ||
                sender == _settings.MLCParameters ||
                sender == _settings.ISOParameters ||
                sender == _settings.KNNParameters ||
                (_attributeList != null && _attributeList.Contains(sender)) ||
                (sender == _settings && e.PropertyName == "Classifier")))
      {
        // IsValid becomes true only when some cached parameter set matches.
        IsValid = await Task.Run<bool>(() =>
        {
          SyncTrainerParameters();
          ObservableDynamicObject trainingParameters = TrainingParameters as ObservableDynamicObject;
          foreach (KeyValuePair<object, string> cachedEntry in WzECDCache)
          {
            ObservableDynamicObject cachedParameters = cachedEntry.Key as ObservableDynamicObject;
            // Keys in s_CachedECDParamsCmpIgnoreKeys are skipped in the comparison, and the first
            // matching entry wins.
            if (cachedParameters != null && cachedParameters.IsEqual(trainingParameters, s_CachedECDParamsCmpIgnoreKeys))
            {
              _settings.OutputClassDefinition = cachedEntry.Value;
              ICWizardData.FinalECDFile = cachedEntry.Value;
              // OR-ing keeps any update flags already set.
              ICWizardData.UpdatedWizardData |= UpdatedWizardData.ECD;
              return true;
            }
          }
          return false;
        });
      }
    }

    #endregion Private Methods
  }
}
