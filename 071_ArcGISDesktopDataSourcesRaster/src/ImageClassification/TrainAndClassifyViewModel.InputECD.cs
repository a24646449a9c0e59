/*
 * Fills a classify job's parameter dictionary from a training output ECD file. The segmented
 * raster setting is resolved to a layer, a classified preview template is built from it, and the
 * template and the ECD file's text replace entries in the dictionary. Only keys already present
 * are overwritten; none are added.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;



namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
  {
    async Task PopulateInputECDAsync(string trainingOpEcdFile, IDictionary<string, string> classifyJobParams)
    {
      if (string.IsNullOrEmpty(trainingOpEcdFile) || classifyJobParams == null)
        return;

      try
      {
        var inFile = this.Settings.SegmentedRaster;

        // An empty setting skips path resolution and goes unchanged to the layer lookup and
        // template call.
        if (!string.IsNullOrEmpty(inFile))
        {
          // resolve the input to a fully qualified path
          inFile = ImageClassificationUtils.ConvertToFullyQualifiedPath(inFile);
        }

        var lyr = ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.RFxEditorUtils.GetLayer<Layer>(inFile);

        var result = await DataSourcesRasterModule.CreateClassifiedPreviewTemplateAsync(this.OperationalLayer, lyr, inFile, trainingOpEcdFile);

        // An empty template result keeps the existing inputRaster value.
        if (!string.IsNullOrEmpty(result) && classifyJobParams.ContainsKey("inputRaster"))
        {
          classifyJobParams["inputRaster"] = result;
        }

        if (System.IO.File.Exists(trainingOpEcdFile) && classifyJobParams.ContainsKey(c_input_ECD_ParamName))
        {
          // The ECD parameter gets the file's full text, not its path; a missing file keeps the
          // old value.
          classifyJobParams[c_input_ECD_ParamName] = System.IO.File.ReadAllText(trainingOpEcdFile);
        }
      }
      catch (Exception exc)
      {
        // Failures are handed to ProcessException instead of propagating, and any parameter
        // replaced before the failure stays replaced.
        DataSourcesRasterUtils.ProcessException("TrainAndClassifyViewModel", "PopulateInputECDAsync", exc, "");
      }

    }
  }
}
