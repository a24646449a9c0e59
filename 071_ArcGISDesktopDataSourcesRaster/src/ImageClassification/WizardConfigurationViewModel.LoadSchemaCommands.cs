/*
 * Builds the wizard's menu of ways to load a classification schema and checks whether a typed
 * input path can be used. SetupLoadSchemaCommands creates four options (browse, generate from
 * training samples, generate from a raster, use the default schema) and stores them as one split
 * toggle command on the shared _settings object. IsInputPathValid accepts blank optional input or
 * a CIM layer path at once, and otherwise asks ItemInfoHelper to resolve the path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  // Settings wizard classes
  internal partial class WizardConfigurationViewModel : WizardPageBase
  {
    #region Command Loaders
    // The load schema commands
    private void SetupLoadSchemaCommands()
    {
      // The list, and the collection made from it, keep the options in the order they are added.
      var loadCmdInfos = new List<RasterFunctionEditor.CommandInfo>();
      // The can-execute delegate always returns true, so browsing is never disabled.
      loadCmdInfos.Add(new RasterFunctionEditor.CommandInfo(new ArcGIS.Desktop.Framework.RelayCommand(() => { OnBrowseSchema(); }, () => { return true; }),
         ImageClassificationResources.BrowseExistingSchema, ImageClassificationResources.BrowseExistingSchemaDesc, Application.Current.Resources["FolderOpenState16"] as ImageSource, "_browseSchema"));
      loadCmdInfos.Add(new RasterFunctionEditor.CommandInfo(new RelayCommand(async () => { await OnGenerateFromSamplesAsync(); }, true),
        ImageClassificationResources.GenerateSchemaFromTrainingSamples, ImageClassificationResources.GenerateSchemaFromTrainingSamplesDesc, Application.Current.Resources["ShapeFilePolygon16"] as ImageSource, "_generatefromTS"));
      loadCmdInfos.Add(new RasterFunctionEditor.CommandInfo(new RelayCommand(async () => { await OnGenerateFromRasterAsync(); }, true),
        ImageClassificationResources.GenerateSchemaFromRaster, ImageClassificationResources.GenerateSchemaFromRasterDesc, Application.Current.Resources["RasterFunctionClassify16"] as ImageSource, "_generatefromCR"));
      // This option only sets the flag on _settings and loads nothing here.
      loadCmdInfos.Add(new RasterFunctionEditor.CommandInfo(new RelayCommand(() => { _settings.UseDefaultSchema = true; }, true),
        ImageClassificationResources.UseDefaultSchema, ImageClassificationResources.UseDefaultSchemaDesc, Application.Current.Resources["GenericButtonGreen16"] as ImageSource, "_useDefaultSchema"));
      // The first two constructor arguments are null, and the four entries are wrapped in an
      // ObservableCollection<object>.
      _settings.LoadSchemaCommands = new RasterFunctionEditor.SplitToggleCommandInfo(null, null,
        ImageClassificationResources.ClassificationSchema, ImageClassificationResources.LoadOrGenerateSchemaDesc,
        Application.Current.Resources["FolderOpenState16"] as ImageSource,
        new ObservableCollection<object>(loadCmdInfos), "", "_imgClsLoadSchemaOptions");
    }
    #endregion Command Loaders

    #region Utility

    private bool IsInputPathValid(string input, bool isOpt = true)
    {
      // Null becomes an empty string, so Trim and the checks below never see null.
      input = input ?? string.Empty;
      input = input.Trim();
      // && binds tighter than ||, so a CIM layer path passes even when isOpt is false, while empty
      // input passes only when isOpt is true; "" with isOpt false goes on to the lookup.
      if (isOpt && string.IsNullOrEmpty(input) || RFxEditorUtils.IsCIMLayerPath(input)) 
        return true;
      try
      {
        // Any exception from the lookup is caught, so a path that can't be resolved yields false
        // instead of throwing.
        var itemInfoVal = ItemInfoHelper.GetItemInfoValue(input);
        return itemInfoVal != null;
      }
      catch
      { }
      // Reached only when the lookup threw.
      return false;
    }
    #endregion

  }
}
