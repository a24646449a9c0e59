/*
 * Runs a suitability model as a web service job and adds its result to the local map. It checks
 * the criteria rows, recalculates dirty ones, and builds a native property set of data
 * connections, weights and transform settings. The geoprocessing service turns that set into a
 * raster function chain. A web output item is then created, a tool job is submitted and polled,
 * and the outcome is written to the status fields that the panel binds through
 * NotifyPropertyChanged. When called from a full run, it can go on to build the locate regions
 * result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityParameters : SuitabilityPanel, IDisposable
	{
    /// <summary>
    /// fromFullRun only decides whether the locate step at the end runs; every check and the
    /// service run itself are the same either way.
    /// </summary>
    public async Task RunSuitability(bool fromFullRun)
    {
      var samUtil = new SAModelsUtil();
      var pm = samUtil.GetPanelParameters("Control") as ControlParameters;
      var suitabilityPaneVM = samUtil.GetSuitabilityPaneVM();
      // A missing control panel, a missing pane view model or no portal sign-in ends the call
      // silently, before any dialog or state change.
      if (pm == null || suitabilityPaneVM == null || !suitabilityPaneVM.IsSignedOnToPortal)
        return;
      // Only rows with a non-negative transform category that are dirty trigger Calculate, so the
      // transform values sent later are current.
      var hasRows = _suitRows.Any(x => x.TransformCategory >= 0 && x.IsDirty);
      if (hasRows == true)
      {
        var suitabilityVM = samUtil.GetSuitabilityPaneVM();
        if (suitabilityVM != null)
          await suitabilityVM.Calculate();
      }
      var transformParameters = samUtil.GetPanelParameters("Transform") as SuitabilityTransformPanelViewModel;
      var critLyrCount = 0;
      // An empty row list starts as false, so it always reaches the warning below.
      bool allCriteriaAreServices = _suitRows.Count() == 0 ? false : true;
      foreach (var row in _suitRows)
      {
        // The first criterion layer that is not an image service clears the flag and leaves the
        // loop, and the warning below is then shown.
        if (!await samUtil.IsImageService(row.CriterionLayer))
        {
          allCriteriaAreServices = false;
          break;
        }
        if (row.IsSubmodel == false)
        {
          // A continuous transform whose parameters are flagged as erroneous aborts the whole run
          // with an error box, before RunButtonClicked or any status is touched.
          if (transformParameters != null && row.TransformCategory == 2 &&
            transformParameters.ContinuousTransform.ShowXfmError == true)
          {
            string errmsg = SaModelsResources.InvalidTransformParam;
            DialogManager.ShowMessageBox(errmsg, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
          }
          // Criteria rows with a negative category are not counted, but submodel rows always are;
          // three criteria rows, one at -1, give critLyrCount 2.
          if (row.TransformCategory < 0)
            continue;
        }
        critLyrCount++;
      }
      if ((allCriteriaAreServices == false) || critLyrCount == 0)
      {
        string message = SaModelsResources.CritNotService;
        DialogManager.ShowMessageBox(message, SaModelsResources.WarningTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }
      Map localMap = samUtil.GetLocalMap();
      if (localMap == null)
        return;

      // A null property set ends the run quietly, after validation but before RunButtonClicked is
      // set.
      var nativeProperties = GeoprocessingModule.SAService.CreateNativePropertySet(); ;
      if (nativeProperties == null)
        return;
      // Set only once every check has passed, just before the inputs are gathered.
      RunButtonClicked = true;
      List<int> LstXfmCategory = new List<int>();
      List<string> LstXmlDataConn = new List<string>();
      List<double> LstWeightByCriteria = new List<double>();
      List<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet> transformProps = new List<ArcGIS.Desktop.Internal.DesktopService.INativePropertySet>();

      foreach (var suitRow in _suitRows)
      {
        // In criteria mode (index 0) a row contributes only with a transform category of 0 or more
        // and a non-empty transform connection; otherwise it is skipped.
        if (pm.SuitabilityModelInputIndex == 0 && suitRow.TransformCategory >= 0 && !string.IsNullOrEmpty(suitRow.XmlXfmConn))
        {
          ArcGIS.Desktop.Internal.DesktopService.INativePropertySet dataTransformProperties = null;
          if (suitRow.TransformCategory == 0 || suitRow.TransformCategory == 1)   // Discrete
            dataTransformProperties = await samUtil.GetDiscreteTransformProps(suitRow);
          else if (suitRow.TransformCategory == 2)  // Continuous (exc for Stand-Alone)
            dataTransformProperties = await samUtil.GetContinuousTransformProps(suitRow);
          // A row whose transform properties come back null is dropped whole, so the connection,
          // weight, category and transform lists stay the same length and aligned by index.
          if (dataTransformProperties != null)
          {
            LstXfmCategory.Add(suitRow.TransformCategory);
            transformProps.Add(dataTransformProperties);
          }
          else
            continue;
        }
        else if (pm.SuitabilityModelInputIndex == 0)
          continue;
        // In submodel mode every row reaches here, and the transform lists stay empty.
        LstXmlDataConn.Add(suitRow.XmlDataConn);
        // WeightByIndex 0 sends the weight as entered; any other value treats it as a percentage,
        // so 40 becomes 0.4.
        double weight = pm.WeightByIndex == 0 ? suitRow.WeightValue : suitRow.WeightValue / 100;
        LstWeightByCriteria.Add(weight);
      }
      nativeProperties.AddKeyValue("ModelName", pm.ModelName);
      nativeProperties.AddKeyValue("LayerProjectID", Project.Current.GetID());
      nativeProperties.AddKeyValue("DataConnections", LstXmlDataConn.ToArray());
      nativeProperties.AddKeyValue("Weights", LstWeightByCriteria.ToArray());
      nativeProperties.AddKeyValue("ModelInputs", pm.SuitabilityModelInputIndex == 0 ? "Criteria" : "Submodels");
      // Transform keys are sent only for criteria input; submodel runs omit them entirely.
      if (pm.SuitabilityModelInputIndex == 0)
      {   // Criteria only
        nativeProperties.AddKeyValue("TransformCategories", LstXfmCategory.ToArray());
        nativeProperties.AddKeyValue("TransformProperties", transformProps.ToArray());
      }
      nativeProperties.AddKeyValue("UseRestrictedAreas", pm.UseRestrictedAreas);
      nativeProperties.AddKeyValue("RestrictedAppliedMapConnect", pm.RestrictedAppliedMapConnect);
      nativeProperties.AddKeyValue("RestrictedDatasetPath", pm.RestrictedDatasetPath);

      // Hiding the old status and resetting the run status to 0 keeps a previous result from
      // showing while this run is in progress.
      _showSuitStatus = false;
      NotifyPropertyChanged("ShowSuitStatus");

      _suitabilityRunStatus = 0;
      NotifyPropertyChanged("SuitabilityRunStatus");

      await samUtil.DisconnectEvaluateSuitabilityReferences(); // Just in case we still have value tables
      // The using block disposes the dialog on every exit, including the early return when the
      // service item cannot be created.
      using (var progDlg = new ProgressDialog(SaModelsResources.PrepSuitServ, SaModelsResources.ProgressCancelMsg, false))
      {
        var cancelableProgressSource = new CancelableProgressorSource(progDlg);
        // show progress window
        cancelableProgressSource.Status = SaModelsResources.ComputeFunChain;
        progDlg.Show();

        var startTime = DateTime.Now;
        try
        {
          // Function chain creation
          var fxchainString = await QueuedTask.Run<string>(() =>
          {
            // Runs on the QueuedTask thread and returns the function chain text that is later sent
            // as the rasterFunction tool parameter.
            return ArcGIS.Desktop.Internal.Core.GeoprocessingService.RunSuitability(nativeProperties);
          });

          string outNameWithoutExt = _suitabilityMapLayerName;
          // The raster view file name replaces the layer name only when no layer name is set.
          if (string.IsNullOrEmpty(_suitabilityMapLayerName))
            outNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(pm.OutSuitabilityRasterView);
          // The timestamp suffix keeps repeated runs from reusing one item name. It includes
          // seconds and tenths of a second.
          string outName = outNameWithoutExt.Replace(' ', '_') + startTime.ToString("_yyyyMMddHHmmssf");

          // Every character in this set becomes an underscore, along with the spaces already
          // replaced, so a layer named "Roads-2 (new)" becomes "Roads_2__new_" before the suffix.
          string strInvalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()) + "[{(#@^&$~`:-,;)}]";
          foreach (char c in strInvalidChars)
            outName = outName.Replace(c, '_');

          // outputWebItemInfo is the same object passed to CreateOutputServiceItemAsync, read for
          // ItemID and handed to PerformToolExecute.
          dynamic serviceItem = new ObservableDynamicObject();
          dynamic outputWebItemInfo = new ObservableDynamicObject();
          outputWebItemInfo.IsRegistered = false;
          outputWebItemInfo.URI = outName;
          outputWebItemInfo.TagsText = "Add Tag(s)";
          outputWebItemInfo.Tags = new ObservableCollection<string>();
          outputWebItemInfo.Description = string.Empty;
          outputWebItemInfo.SharingInfoJSON = string.Empty;
          outputWebItemInfo.TilesOnly = false;
          // Create save and publish suitability map service
          cancelableProgressSource.Status = SaModelsResources.CreateServiceItm;
          serviceItem.OutputWebItemInfo = outputWebItemInfo;
          serviceItem.SettingsJSON = string.Empty;
          // On failure the dialog is hidden and the method returns, which also skips the locate
          // step.
          if (!await samUtil.CreateOutputServiceItemAsync(serviceItem.OutputWebItemInfo))
          {
            string message = SaModelsResources.CreateServiceFail;
            DialogManager.ShowMessageBox(message, SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            progDlg.Hide();
            return;
          }
          dynamic properties = new ExpandoObject();
          properties.ProcessingTemplateName = _suitabilityMapLayerName;
          var CustomPath = @"Custom/Custom";
          var timestamp = System.DateTime.Now;
          // This second DateTime.Now reading can differ from startTime, so the category suffix
          // need not match the item name suffix.
          properties.ProcessingTemplateCategory = CustomPath + timestamp.ToString("_yyyyMMddHHmmssf");
          properties.RFTXML = fxchainString;
          properties.SettingsJSON = serviceItem.SettingsJSON;
          properties.OutputWebItemInfo = serviceItem.OutputWebItemInfo;

          var toolParams = new Dictionary<string, string>();
          toolParams.Add("rasterFunction", properties.RFTXML);
          // ItemID is not set anywhere in this method, so its value comes from the create call
          // above; it is concatenated into JSON of the form {"itemId" : "<id>"}.
          toolParams.Add("outputName", "{\"itemId\" : \"" + properties.OutputWebItemInfo.ItemID + "\"}");
          toolParams.Add("rasterArguments", string.Empty);
          toolParams.Add("rasterProperties", string.Empty);
          // context carries SettingsJSON, which is the empty string assigned above.
          toolParams.Add("context", properties.SettingsJSON);
          cancelableProgressSource.Status = _suitabilityMapLayerName + SaModelsResources.ServiceSubmit;
          string fxName = properties.ProcessingTemplateName;
          string fxCategoryID = properties.ProcessingTemplateCategory;

          // Function chain execution --geoprocessing tool
          var analysisTask = BackgroundTask.Run<SAMJob>(TaskPriority.normal,
                         () => PerformToolExecute(progDlg, toolParams, fxName, fxCategoryID, outputWebItemInfo),
                         ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None, TaskContinuationOptions.None);
          // Awaiting the task lets PerformToolExecute return the job first, so the polling below
          // always works on a submitted job.
          var jobId = (await analysisTask).ID;

          cancelableProgressSource.Status = SaModelsResources.WaitFor + _suitabilityMapLayerName + SaModelsResources.ServiceToComp;
          esriOnlineSAMJobStatus status;
          // This loop polls with no delay and stops on any final state: succeeded, timed out,
          // cancelling, cancelled, deleting, deleted or failed.
          do
          {
            // Each pass reads the job from the finished analysis task and queries its status
            // again.
            status = await analysisTask.Result.GetStatusAsync();
          }
          while (status != esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded &&
                 status != esriOnlineSAMJobStatus.esriOnlineSAMJobCancelling && status != esriOnlineSAMJobStatus.esriOnlineSAMJobFailed &&
                 status != esriOnlineSAMJobStatus.esriOnlineSAMJobTimedOut && status != esriOnlineSAMJobStatus.esriOnlineSAMJobCancelled &&
                 status != esriOnlineSAMJobStatus.esriOnlineSAMJobDeleting && status != esriOnlineSAMJobStatus.esriOnlineSAMJobDeleted);
          // A job that ends in any state but succeeded shows an error dialog but leaves the status
          // properties as they were reset above.
          if (status == esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded)
          {
            cancelableProgressSource.Status = SaModelsResources.UpdService + _suitabilityMapLayerName;
            // The result is added to the map captured before the run, using the existing
            // suitability layer field.
            await analysisTask.Result.AddFinalResultToViewerAsync(localMap, _suitabilityMapLayer, 1);

            // A successful run marks the model as changed since the last save.
            SAModelsModule.Current.ModelSaved = false;
            _showSuitOk = true;
            NotifyPropertyChanged("ShowSuitOk");
            _showSuitError = false;
            NotifyPropertyChanged("ShowSuitError");
            _showSuitStatus = true;
            NotifyPropertyChanged("ShowSuitStatus");
            string timeMessage = "\n" + SaModelsResources.SuitServStart + startTime.ToLocalTime().ToString() + "\n" +
              SaModelsResources.ServiceComplete + DateTime.Now.ToLocalTime().ToString() + "\n";
            _suitabilityStatusMessage = timeMessage;
            NotifyPropertyChanged("SuitabilityStatusMessage");
            // Run status 1 marks success, 2 marks a COM failure, and 0 is the reset value set
            // before the run.
            _suitabilityRunStatus = 1;
            NotifyPropertyChanged("SuitabilityRunStatus");
          }
          else
            DialogManager.ShowMessageBox(SaModelsResources.SuitWebFail, SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
          // Only COMException is handled here; any other exception leaves the method, and the
          // using block still disposes the dialog.
          _showSuitOk = false;
          NotifyPropertyChanged("ShowSuitOk");
          _showSuitError = true;
          NotifyPropertyChanged("ShowSuitError");
          _showSuitStatus = true;
          NotifyPropertyChanged("ShowSuitStatus");
          string timeMessage = "\n" + SaModelsResources.SuitServStart + startTime.ToLocalTime().ToString() + "\n" +
            SaModelsResources.ServiceFail + DateTime.Now.ToLocalTime().ToString() + "\n";
          _suitabilityStatusMessage = timeMessage;
          NotifyPropertyChanged("SuitabilityStatusMessage");
          _suitabilityRunStatus = 2;
          NotifyPropertyChanged("SuitabilityRunStatus");
        }
        // Reached after success, after a job ending in any other final state, and after a COM
        // failure.
        progDlg.Hide();
      }
      // This step runs whenever the using block finished without returning, whatever the job
      // status was.
      if (fromFullRun)
      {
        if (samUtil.GetPanelParameters("Locate") is LocateParameters locateParams)
        {
          // Only output index 1 switches the locate panel to output index 1 and builds its web
          // result; any other value leaves the locate panel untouched.
          if (_suitabilityOutputIndex == 1)
          {
            locateParams.LocateOutputIndex = 1;
            locateParams.CreateLocateRegionsResultForWeb();
          }
        }
      }
    }
  }
}
