/*
 * Builds a deep learning package from a .emd model definition file and the files it references,
 * and reads an existing package back for editing or for running inference. Setting ModelDefinition
 * parses the file's JSON and fills InputsList, whose keys are the names shown to the user and
 * whose values are the paths packaged, and also stores the model type and name. Share checks the
 * pane, asks before overwriting, then runs Analyze with _isPackaging set, so Share keeps control
 * of the busy state, and finally starts packaging on the QueuedTask. UpdateSharingInfo turns the
 * pane state into a fresh SharingInfo for the active sharing session. InitAsync resets the pane
 * and, when given a package path, unpacks it through PopulateUI; PerformInference uses that to
 * choose a geoprocessing tool from the model name or type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Sharing.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;


namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Pane view model for the deep learning package type; it relies on PackageViewModelBase for the
  /// shared sharing state, such as LocalFile, DisplayName, UploadOnline and DockPaneVM.
  /// </summary>
  internal class DeepLearningPackageViewModel : PackageViewModelBase
  {
    /// <summary>
    /// True once Analyze has added the Messages panel header, so the header is added only once;
    /// InitAsync clears the headers and resets this flag together.
    /// </summary>
    private bool _showMessages;

    // Pane properties
    private string _modelDefinition = string.Empty;
    private string _selectedInput = string.Empty;
    private double _packagePanelHeight;
    private string _modelType = string.Empty;
    private string _modelName = string.Empty;
    /// <summary>
    /// True while Share is driving Analyze; in that case Analyze leaves IsBusy alone and skips
    /// UpdateSharingInfo and the panel switch, because Share has already done both.
    /// </summary>
    private bool _isPackaging;
    private RelayCommand _analyzeCmd;
    private RelayCommand _packageCmd;
    private ObservableCollection<PanelHeader> _panelHeader;
    private RelayCommand _browseCmd;
    private RelayCommand _deleteCmd;
    private BrowseEnvironment _modelDefBrowseEnv;
    private BrowseEnvironment _inputBrowseEnv;

    /// <summary>
    /// Top-level .emd keys that are never scanned for referenced files; ModelType is still read
    /// directly at the end of DecodeModelDefinition.
    /// </summary>
    private List<string> _ignoredParameters;

    public DeepLearningPackageViewModel() : base()
    {
      // Fixes the package type so that the base class uses the deep learning package settings,
      // including PackageExt.
      SetPackageType(esriPackageType.esriPackageType_DeepLearningPackage);

      _panelHeader = new ObservableCollection<PanelHeader>();

      _modelDefBrowseEnv = new BrowseEnvironment("esri_browseDialogFilters_browseFiles");
      _modelDefBrowseEnv.IsMultipleSelect = false;
      _modelDefBrowseEnv.IsSaveMode = false;
      _modelDefBrowseEnv.SaveLocation = true;

      _inputBrowseEnv = new BrowseEnvironment("esri_browseDialogFilters_browseFiles");
      _inputBrowseEnv.IsMultipleSelect = false;
      _inputBrowseEnv.IsSaveMode = false;
      _inputBrowseEnv.SaveLocation = true;

      InputsList = new ObservableDictionary<string, string>();

      _ignoredParameters = new List<string>();
      _ignoredParameters.Add("Framework");
      _ignoredParameters.Add("ModelType");
      _ignoredParameters.Add("Description");
    }



    #region Properties

    public double PakcagePanelHeight
    {
      get { return _packagePanelHeight; }
      set
      {
        // Heights at or below 0.1 are dropped and the last stored height is kept, so a collapsed
        // layout that reports zero does not overwrite a real height.
        if (value > 0.1)
          SetProperty(ref _packagePanelHeight, value, () => PakcagePanelHeight);
      }
    }

    public ObservableCollection<PanelHeader> DLPKPanelHeader
    {
      get
      {
        // The constructor already creates the list, so this branch runs only if the field is null
        // later; it then starts with the Package header.
        if (_panelHeader == null)
        {
          _panelHeader = new ObservableCollection<PanelHeader>();
          _panelHeader.Add(new PanelHeader() { Text = Resources.Package });
        }
        return _panelHeader;
      }
    }

    public string FinishMessage
    {
      get { return Resources.FinishPackageMessage; }
    }

    public string PackageBtnCaption
    {
      get
      {
        return Resources.Package;
      }
    }

    public string ModelDefinition
    {
      get { return _modelDefinition; }
      set
      {
        // The follow-up work runs only when SetProperty reports a change, so assigning the same
        // path again does not decode the file a second time.
        if (SetProperty(ref _modelDefinition, value, () => ModelDefinition))
        {
          NotifyPropertyChanged(() => IsModelDefinitionEmpty);

          // Update sharing info
          UpdateShareStatus();

          // decode model defintion & update inputs
          DecodeModelDefinition();
        }
      }
    }

    public bool IsModelDefinitionEmpty
    {
      get { return string.IsNullOrEmpty(ModelDefinition); }
    }

    public ObservableDictionary<string, string> InputsList { get; set; }

    public string SelectedInput
    {
      get { return _selectedInput; }
      set
      {
        _selectedInput = value;
        // Delete is enabled only while a non-empty input is selected.
        IsDeleteEnabled = !String.IsNullOrEmpty(_selectedInput);
        NotifyPropertyChanged(() => IsDeleteEnabled);
      }
    }

    public bool IsDeleteEnabled { get; set; }

    /// <summary>
    /// Top-level object of the model definition as parsed by Newtonsoft, so nested objects arrive
    /// as JObject values and need converting before they can be scanned.
    /// </summary>
    public Dictionary<string, object> emdJSON { get; set; }

    /// <summary>
    /// Folder that PopulateUI unpacked an existing package into; paths under it are turned into
    /// relative keys, and the value is passed to packaging as unpackLocation.
    /// </summary>
    public string UnpackLocation { get; set; }

    public bool IsInPropertiesMode { get; set; }

    public bool InputExpanded { get; set; }

    public bool ModelExpanded { get; set; }

    #endregion

    /// <summary>
    /// With no dataPath the package is named "Default" and goes under MyDocuments\ArcGIS; otherwise
    /// the file name is used, e.g. C:\m\roads.dlpk gives the name "roads" and LocalFile stays at
    /// C:\m\roads.dlpk.
    /// </summary>
    public async Task InitAsync(string dataPath)
    {
      Reset();
      string defaultName = "Default";
      if (!String.IsNullOrEmpty(dataPath))
      {
        defaultName = Path.GetFileNameWithoutExtension(dataPath);
      }

      DisplayName = SharingUtilities.UpdateFileName(defaultName, false);
      Title = Resources.DeepLearningPackageTitle;
      if (String.IsNullOrEmpty(dataPath))
      {
        LocalFile = String.Format(@"{0}\ArcGIS\{1}{2}", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), SharingUtilities.UpdateFileName(defaultName, false), PackageExt);
      }
      else
      {
        LocalFile = dataPath;
      }

      // Online upload is switched to a local save when the user is not signed in or the portal is
      // not supported, so the share never starts without a target.
      if ((!DockPaneVM.IsSignedIn || !SupportedPortal) && UploadOnline)
      {
        UploadOnline = false;
        SaveLocal = true;
      }

      Summary = "";
      NewTags.Clear();

      // Clearing the path here makes the later assignment in PopulateUI count as a change, so that
      // assignment decodes the new file.
      ModelDefinition = "";
      InputsList = new ObservableDictionary<string, string>();
      SelectedIndex = 0;
      ShowSuccess = Visibility.Collapsed;
      ShowError = Visibility.Collapsed;

      _isPackaging = false;
      _showMessages = false;

      // Only the Package header is put back here; Analyze adds Messages again on its first run.
      _panelHeader.Clear();
      // To fix issue with DevCon
      if (!FrameworkApplication.TestMode)
        _panelHeader.Add(new PanelHeader() { Text = Resources.Package });


      if (!String.IsNullOrEmpty(dataPath))
      {
        // PopulateUI replaces InputsList with the unpacked files after the model definition has
        // been set, so decoding again here either merges those files (properties mode) or rebuilds
        // the list from the .emd references alone.
        await PopulateUI(dataPath);
        DecodeModelDefinition();
      }

      // Filling the fields from the package should not count as a user edit.
      IsModified = false;
      IsBusy = false;
    }

    /// <summary>
    /// Clears the job state and opens both the Input and Model sections.
    /// </summary>
    public override void ResetEx()
    {
      CurrentJobID = 0;
      IsExternalSharingProcess = SharingModule.RunningExternalSharingProcess;
      IsSharingProcessRunning = false;
      InputExpanded = true;
      ModelExpanded = true;
    }

    /// <summary>
    /// Analysis stops early on an invalid name length, an invalid path or a missing sharing
    /// session; the path checked is DisplayName when uploading and LocalFile when saving locally.
    /// </summary>
    public async Task Analyze()
    {
      if (!ValidateNameLength()) return;

      if (!_isPackaging)
        IsBusy = true;
      ShowSuccess = Visibility.Collapsed;
      ShowError = Visibility.Collapsed;

      if (!SharingUtilities.IsValidFilePath(UploadOnline ? DisplayName : LocalFile, UploadOnline, false, false, true, true, false, false))
      {
        ErrorMessage = Resources.InvalidPathErrorMsg;
        ShowError = Visibility.Visible;
        if (!_isPackaging)
          IsBusy = false;
        return;
      }

      var activeSharingSession = SharingModule.GetActiveSharingSession();
      if (activeSharingSession == null)
      {
        if (!_isPackaging)
          IsBusy = false;
        return;
      }

      // Earlier results are cleared so the count reflects this run only; Share reads that count
      // right after this method returns.
      if (activeSharingSession.AnalyzeSession.AnalyzerResultsCollection.Count > 0)
        activeSharingSession.AnalyzeSession.AnalyzerResultsCollection.Clear();
      DockPaneVM.AnalyzerResultsVM.UpdateAnalyzeSession();

      // The Messages header is added once, and not in test mode, which matches how InitAsync
      // builds the headers.
      if (!_showMessages && !FrameworkApplication.TestMode)
      {
        DLPKPanelHeader.Add(new PanelHeader() { Text = Resources.Messages });
        _showMessages = true;
      }

      var pd = new ProgressDialog(Resources.AnalyzingProgress);
      var progSource = new ProgressorSource(pd);
      // The new progress source is registered on SharingModule as the active one before the dialog
      // is shown.
      SharingModule.ActiveProgressSource = progSource;
      pd.Show();
      try
      {
        // A standalone analysis builds SharingInfo with analyzeOnly, which skips creating an
        // online folder and fetching a staging folder, then selects the second panel, the Messages
        // header added above.
        if (!_isPackaging)
        {
          if (!await UpdateSharingInfo(true))
          {
            IsBusy = false;
            return;
          }

          SelectedIndex = 1;
          DockPaneVM.AnalyzerResultsVM.IsAnalyzing = true;
          await activeSharingSession.Analyze(true, false, progSource.Progressor);
          DockPaneVM.AnalyzerResultsVM.IsAnalyzing = false;
        }
        else
        {
          // When packaging, Share has already stored the full SharingInfo, so only the analysis
          // runs.
          DockPaneVM.AnalyzerResultsVM.IsAnalyzing = true;
          await activeSharingSession.Analyze(true, false, progSource.Progressor);
          DockPaneVM.AnalyzerResultsVM.IsAnalyzing = false;
        }
      }
      catch (Exception ex)
      {
        // Failures are reported through ShowError, which Share checks to decide whether to stop.
        DockPaneVM.AnalyzerResultsVM.IsAnalyzing = false;
        ErrorMessage = ex.Message;
        ShowError = Visibility.Visible;
      }
      finally
      {
        pd.Hide();
      }

      if (!_isPackaging)
        IsBusy = false;
    }

    public override async Task Share()
    {
      // Properties mode skips the ValidToShare check and goes straight on to validation.
      if (!IsInPropertiesMode && !ValidToShare) return;

      if (!ValidateNameLength()) return;

      var sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return;

      IsBusy = true;
      ShowSuccess = Visibility.Collapsed;
      ShowError = Visibility.Collapsed;

      // Unsaved edits are handled first; the share stops if SuppressUnsavedEdit returns false.
      var isSaved = await SuppressUnsavedEdit();
      if (!isSaved)
      {
        IsBusy = false;
        return;
      }

      if (!await UpdateSharingInfo())
      {
        IsBusy = false;
        return;
      }

      var webItemExists = false;
      try
      {
        // For a local save webItemName holds the full output path built by UpdateSharingInfo, so
        // FileInfo can test whether it exists; online, the title is used only to get a name for
        // the prompt.
        var file = new FileInfo(SaveLocal ? sharingSession.SharingInfo.webItemName : sharingSession.SharingInfo.webItemTitle);
        if (SaveLocal)
          webItemExists = file.Exists ? true : false;
        else
          webItemExists = await SharingModule.DoesWebItemExistAsync(Name, Folder, "Deep Learning Package");

        // The overwrite prompt is skipped in properties mode and in test mode; any answer other
        // than Yes cancels.
        if (!IsInPropertiesMode && webItemExists && !FrameworkApplication.TestMode)
        {
          var result = DialogManager.ShowMessageBox(
         String.Format(Resources.ConfirmOverwriteFormat, file.Name),
         Resources.ConfirmSaveAsTitle, MessageBoxButton.YesNo, MessageBoxImage.Question);

          if (result != MessageBoxResult.Yes)
          {
            IsBusy = false;
            return;
          }
        }
      }
      catch (Exception ex)
      {
        ErrorMessage = ex.Message;
        ShowError = Visibility.Visible;
        _isPackaging = false;
        IsBusy = false;
        return;
      }

      // Analyze runs in packaging mode, so IsBusy stays true until this method clears it.
      _isPackaging = true;
      await Analyze();

      if (ShowError == Visibility.Visible)
      {
        _isPackaging = false;
        IsBusy = false;
        return;
      }

      // Any entry in the results collection, and not only a counted error, blocks packaging and
      // switches to the Messages panel.
      if (DockPaneVM.AnalyzerResultsVM.ErrorNum > 0 || sharingSession.AnalyzeSession.AnalyzerResultsCollection.Count > 0)
      {
        SelectedIndex = 1;
        ErrorMessage = Resources.ErrorPKGMessage;
        ShowError = Visibility.Visible;
        _isPackaging = false;
        IsBusy = false;
        return;
      }

      var pd = new ProgressDialog(Resources.DLUpdatePackagePropertiesStatusMessage);
      var progSource = new ProgressorSource(pd);
      // StartPackage runs on the QueuedTask; a progress dialog is shown only in properties mode,
      // where external processing is also turned off, matching UpdateSharingInfo.
      await QueuedTask.Run(async () =>
      {
        if (IsInPropertiesMode)
          IsExternalSharingProcess = false;

        await StartPackage();
      }, IsInPropertiesMode ? progSource.Progressor : Progressor.None);
      _isPackaging = false;
    }

    /// <summary>
    /// InitAsync unpacks the package and decodes its .emd, which sets _modelName and _modelType;
    /// the unpacked folder is then deleted, because only those two values and dataPath are needed
    /// to open the tool.
    /// </summary>
    public async Task PerformInference(string dataPath)
    {
      await DockPaneVM.InitializeAsyncInternal();
      var pd = new ProgressDialog(Resources.DLReading);
      var progSource = new ProgressorSource(pd);
      await QueuedTask.Run(async () =>
      {
        await InitAsync(dataPath);
      }, progSource.Progressor);
      DeletePackage();

      // Tool parameters are filled by position; the first slot is always an empty string, and
      // empty strings leave the other slots unset before the package path.
      List<string> toolParameters = new List<string>();
      // First one is PrefixCombo - remove since we don't need that anymore
      toolParameters.Add("");

      bool success = false;
      var geoaiTool = string.Empty;
      // Model names are checked before model types, so a text model is matched by its name
      // whatever its ModelType says.
      if (this._modelName == "ZeroShotClassifier" || this._modelName == "TextClassifier")
      {
        geoaiTool = "geoai.ClassifyTextUsingDeepLearning";
        // Second one is LabelFeatures
        toolParameters.Add("");
        toolParameters.Add(dataPath);
        success = true;
      }
      else if (this._modelName == "TransformerEntityRecognizer" || this._modelName == "_TransformerEntityRecognizer" || this._modelName == "_LlmEntityRecognizer")
      {
        geoaiTool = "geoai.ExtractEntitiesUsingDeepLearning";
        // Second one is LabelFeatures
        toolParameters.Add("");
        // Third one is Entities
        toolParameters.Add("");
        // Fourth one is Input features
        toolParameters.Add(dataPath);
        success = true;
      }
      else if (this._modelName == "SequenceToSequence")
      {
        geoaiTool = "geoai.TransformTextUsingDeepLearning";
        // Second one is LabelFeatures
        toolParameters.Add("");
        // Third one is Input Text Field
        toolParameters.Add("");
        // Fourth one is Input features
        toolParameters.Add(dataPath);
        success = true;
      }
      else
      {
        // Example: ModelType "ObjectDetection" with no matching name gives
        // ia.DetectObjectsUsingDeepLearning with the parameters "", "", dataPath.
        if (this._modelType == "ObjectDetection" || this._modelType == "PanopticSegmenter" || this._modelType == "InstanceDetection")
        {
          geoaiTool = "ia.DetectObjectsUsingDeepLearning";
          toolParameters.Add("");
          toolParameters.Add(dataPath);
          success = true;
        }
        // This does not have a label feature class parameter
        else if (this._modelType == "ImageClassification" || this._modelType == "CycleGAN" || this._modelType == "Pix2PixHD" || this._modelType == "SuperResolution" || this._modelType == "WNet_cGAN" || this._modelType == "Pix2Pix")
        {
          geoaiTool = "ia.ClassifyPixelsUsingDeepLearning";
          // Here the package path takes the second slot, because this tool has no label features
          // slot before it.
          toolParameters.Add(dataPath);
          success = true;
        }
        else
        {
          if (this._modelType == "ObjectClassification" || this._modelType == "ImageCaptioner")
          {
            geoaiTool = "ia.ClassifyObjectsUsingDeepLearning";
            toolParameters.Add("");
            toolParameters.Add(dataPath);
            success = true;
          }
          else if (this._modelType == "TimeSeriesModel")
          {
            geoaiTool = "geoai.ForecastUsingTimeSeriesModel";
            toolParameters.Add("");
            // Third one is Input Feature
            toolParameters.Add(dataPath);
            success = true;
          }
          else if (this._modelType == "PointCloudClassification")
          {
            geoaiTool = "ddd.ClassifyPointCloudUsingTrainedModel";
            toolParameters.Add("");
            toolParameters.Add(dataPath);
            success = true;
          }
          else if (this._modelType == "PointCloudDetection")
          {
            geoaiTool = "ddd.DetectObjectsFromPointCloudUsingTrainedModel";
            toolParameters.Add("");
            toolParameters.Add(dataPath);
            success = true;
          }
        }
      }
      // Only a matched model opens a tool dialog; anything else shows the inference error message.
      if (success)
      {
        await Geoprocessing.OpenToolDialogAsync(geoaiTool, Geoprocessing.MakeValueArray(toolParameters.ToArray()), null, null, GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems, GPToolDialogFlags.AllowPlugInResults);
      }
      else
      {
        DialogManager.ShowMessageBox(Resources.DLInferenceError, Resources.DLInferenceErrorCaption, MessageBoxButton.OK, MessageBoxImage.Information);
      }
    }

    public override string GetShareTooltip()
    {
      return Resources.PackageDeepLearningModelTooltip;
    }

    public override string GetSuccessMessage()
    {
      return String.Format(Resources.ShowMessageFormat, Resources.SuccessDLPKMessage, DateTime.Now);
    }

    /// <summary>
    /// Builds a new SharingInfo from the pane each time and assigns it to the session only at the
    /// end, so every early false return leaves the previous SharingInfo in place.
    /// </summary>
    private async Task<bool> UpdateSharingInfo(bool analyzeOnly = false)
    {
      var sharingSession = SharingModule.GetActiveSharingSession();
      if (sharingSession == null)
        return false;

      SharingInfo deepLearningPackageInfo = new SharingInfo();

      deepLearningPackageInfo.summary = Summary;

      deepLearningPackageInfo.tags = GetTags();

      deepLearningPackageInfo.externalProcessing = RunningExternalProcess();

      if (IsInPropertiesMode)
        deepLearningPackageInfo.externalProcessing = false;

      // The model definition is always the first additional file, and inputs equal to it are
      // skipped so it is not listed twice.
      var additionalFiles = new List<string> { ModelDefinition };
      if (InputsList != null)
      {
        foreach (var inputItem in InputsList.Values)
        {
          if (inputItem == ModelDefinition)
            continue;

          // This is a temp fix for textclassifier having the input folder set in emd
          if (String.IsNullOrEmpty(Path.GetExtension(inputItem)))
          {
            List<string> folderFiles = new List<string>();
            RecurseDirectories(folderFiles, inputItem);
            foreach (var file in folderFiles)
            {
              // Files already present as individual inputs are skipped, because the outer loop
              // adds them itself.
              if (!InputsList.Values.Contains(file))
                additionalFiles.Add(file.Replace(Path.GetDirectoryName(ModelDefinition) + "\\", ""));
            }
            continue;
          }

          // Paths under the .emd folder become relative, e.g. C:\m\model.emd with
          // C:\m\weights\w.pth gives weights\w.pth; keys that are already relative from an
          // unpacked package pass through unchanged.
          additionalFiles.Add(inputItem.Replace(Path.GetDirectoryName(ModelDefinition) + "\\", ""));
        }
      }
      PackageProperties packageProps = new PackageProperties();
      packageProps.supportArcGISPlatform = true;
      packageProps.supportRuntime = true;
      packageProps.additionalFiles = additionalFiles;
      packageProps.modelType = _modelType;
      packageProps.unpackLocation = UnpackLocation;
      if (UploadOnline)
      {
        deepLearningPackageInfo.shareWithEveryone = DockPaneVM.Everyone;
        deepLearningPackageInfo.shareWithMyOrganization = DockPaneVM.MyOrganization;

        string sharedWithGroups = "";
        // Selected groups are joined with commas, e.g. groups A and C give "A,C".
        foreach (GroupItem gi in DockPaneVM.GroupItems)
        {
          if (gi.Selected)
          {
            if (sharedWithGroups != "")
              sharedWithGroups += ",";
            sharedWithGroups += gi.GroupID;
          }
        }
        deepLearningPackageInfo.sharedGroupIDs = sharedWithGroups;
      }
      var fileName = "";
      var filePath = "";
      if (UploadOnline)
      {
        deepLearningPackageInfo.selectedCategories = MyCategories.ToArray();
        deepLearningPackageInfo.sharingOperation = eSharingOperation.ePublishMap;
        if (DisplayName.Length > 0)
        {
          fileName = Name;
          filePath = Folder;
          try
          {
            if (filePath.Length > 0)
            {
              // A missing online folder is created only on a real share; in analyze-only mode an
              // empty ID is stored instead, and any exception returns false with no message.
              var folderID = await SharingUtilities.GetOnlineFolderIDAsync(filePath, DockPaneVM);
              if (folderID.Length <= 0 && !analyzeOnly)
                folderID = await SharingModule.CreateFolderAsync(filePath);
              if (folderID.Length <= 0 && !analyzeOnly)
              {
                ErrorMessage = string.Format(Resources.FailedToCreateFolder, filePath);
                ShowError = Visibility.Visible;
                return false;
              }

              packageProps.folderID = folderID;
            }
          }
          catch
          {
            return false;
          }
        }
      }
      else
      {
        deepLearningPackageInfo.sharingOperation = eSharingOperation.ePackage;
        if (LocalFile.Length > 0)
        {
          fileName = Path.GetFileName(LocalFile.Trim());
          filePath = Path.GetDirectoryName(LocalFile.Trim());
        }
      }

      // An empty name becomes DefaultDLPK, and the package extension is appended unless it is
      // already there in any letter case.
      if (fileName.Length < 1)
        fileName = "DefaultDLPK";
      if (!Path.HasExtension(fileName) || Path.GetExtension(fileName).ToLower() != PackageExt)
        fileName += PackageExt;

      if (UploadOnline)
      {
        deepLearningPackageInfo.webItemName = fileName;
      }
      else
      {
        // A local file with no folder goes under MyDocuments\ArcGIS.
        if (filePath.Length < 1)
          filePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + @"\ArcGIS\";
        deepLearningPackageInfo.webItemName = Path.Combine(filePath, fileName);
      }

      // Set package specific properties
      var jsonString = JsonSerializer.Serialize<PackageProperties>(packageProps);
      // Settings specific to the package, such as the additional files, model type, unpack
      // location and online folder ID, travel as one JSON string serialized with System.Text.Json.
      deepLearningPackageInfo.packagingProps = jsonString;

      if (UploadOnline)
      {
        SetTitle(ref deepLearningPackageInfo);
      }
      else
      {
        // For a local save the title is the full output path, which Share uses for its existence
        // check.
        deepLearningPackageInfo.webItemTitle = deepLearningPackageInfo.webItemName;
      }

      if (!analyzeOnly && UploadOnline)
      {
        // A staging folder is fetched only for a real online share; if it cannot be obtained,
        // SharingInfo is left unchanged.
        var noError = LocationOptionsManager.GetStagingLocation(ref deepLearningPackageInfo.stagingFolder, true, true);
        if (!noError)
          return false;
      }

      sharingSession.SharingInfo = deepLearningPackageInfo;
      return true;
    }

    /// <summary>
    /// Lets the user pick a single .emd file and makes it the model definition.
    /// </summary>
    private void OnBrowseModelDefinition()
    {
      var filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      filter.Name = Resources.DeepLearningPackageModelDefinitionFilter;
      filter.FileExtension = "*.emd";
      filter.BrowsingFilesMode = true;

      _modelDefBrowseEnv.Filter = filter;
      _modelDefBrowseEnv.Title = Resources.SelectModelDefinition;

      var result = BrowseDialog.ShowDialog(_modelDefBrowseEnv);
      if (result == false)
        return;

      var selectedItem = _modelDefBrowseEnv.SelectedItems.FirstOrDefault();
      if (selectedItem == null)
        return;

      ModelDefinition = selectedItem.Path;
      DecodeModelDefinition();
    }

    /// <summary>
    /// Unpacks an existing package and loads its item information, model definition and files into
    /// the pane; it returns quietly if the file or the unpack location is missing, and any later
    /// exception ends it with the fields filled so far.
    /// </summary>
    private async Task PopulateUI(string dataPath)
    {
      if (String.IsNullOrEmpty(dataPath))
        return;
      if (!File.Exists(dataPath))
        return;

      try
      {
        string unpackLoc = string.Empty;
        LocationOptionsManager.GetUnpackingLocation(ref unpackLoc, true, false, true);
        if (String.IsNullOrEmpty(unpackLoc))
          return;

        // Each package unpacks into its own subfolder named after the package, e.g. roads.dlpk
        // goes to <unpack location>\roads.
        UnpackLocation = Path.Combine(unpackLoc, Path.GetFileNameWithoutExtension(dataPath));

        await QueuedTask.Run(() =>
        {
          try
          {
            // Extraction errors are ignored; the reads below then fail or find nothing.
            SharingModule.SharingService.DecompressArchive(dataPath, UnpackLocation);
          }
          catch (Exception)
          { }
        });

        try
        {
          // Title and summary are optional in iteminfo.xml, but a missing tags node throws and
          // lands in the catch, which then sets Summary to the unknown text even if a summary was
          // read.
          string idinfoPath = System.IO.Path.Combine(UnpackLocation, "esriinfo", "iteminfo.xml");
          XmlDocument doc = new XmlDocument();
          doc.Load(idinfoPath);
          XmlNode itemInformation = doc.SelectSingleNode("ESRI_ItemInformation");
          XmlNode node = itemInformation.SelectSingleNode("title");
          if (node != null)
          {
            DisplayName = node.InnerText;
          }
          node = itemInformation.SelectSingleNode("summary");
          if (node != null)
          {
            Summary = node.InnerText;
          }
          node = itemInformation.SelectSingleNode("tags");
          var tags = node.InnerText.Split(',');
          foreach (string tag in tags)
          {
            NewTags.Add(tag);
          }
        }
        catch (Exception)
        {
          Summary = Resources.DLUnkown;
          if (NewTags.Count == 0)
            NewTags.Add(Resources.DLUnkown);
        }
        // Find the model definition and inputs
        var filesAndFolders = new List<string>();
        RecurseDirectories(filesAndFolders, UnpackLocation);


        // The first .emd found becomes the model definition and is decoded at once; outside
        // properties mode it is removed from the list so it does not also appear as an input.
        ModelDefinition = filesAndFolders.Where(it => Path.GetExtension(it) == ".emd").FirstOrDefault();
        if (!IsInPropertiesMode)
          filesAndFolders.Remove(ModelDefinition);
        // For properties maintain the item info
        InputsList = new ObservableDictionary<string, string>();

        // Every path here comes from enumerating UnpackLocation, so each one takes the first
        // branch and uses its relative path as both key and value.
        foreach (var file in filesAndFolders)
        {
          // It is a file in the tree
          if (file.Contains(UnpackLocation))
          {
            var key = file.Replace(UnpackLocation + "\\", "");
            InputsList.Add(key, key);
          }
          else // it is been added by the user
          {
            InputsList.Add(Path.GetFileName(file), file);
          }
        }
        NotifyPropertyChanged(() => InputsList);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Collects the files that the .emd references: each top-level string value, and each string
    /// one level down in a nested object, is resolved by GetFilename and keyed by its relative
    /// name. In properties mode the current InputsList is kept and added to; otherwise the list
    /// starts empty. Afterwards ModelType and ModelName are read, and each becomes null when it is
    /// missing or not a string.
    /// </summary>
    private void DecodeModelDefinition()
    {
      if (string.IsNullOrEmpty(ModelDefinition))
        return;
      ObservableDictionary<string, string> oldInputs = new ObservableDictionary<string, string>();


      // Preserve unzipped data - ie properties mode as well as when missing files
      // are added to input for resubmit
      if (IsInPropertiesMode && InputsList != null)
      {
        oldInputs = new ObservableDictionary<string, string>(InputsList);
      }

      InputsList = new ObservableDictionary<string, string>();
      NotifyPropertyChanged(() => InputsList);

      // The type is cleared before parsing, so an unreadable file leaves it empty together with an
      // empty input list.
      _modelType = string.Empty;

      var folder = string.Empty;
      try
      {
        emdJSON = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(ModelDefinition));
        NotifyPropertyChanged(() => emdJSON);
        folder = Path.GetDirectoryName(ModelDefinition);
      }
      catch (Exception)
      {
      }

      // A failed read leaves folder empty and ends here, even if emdJSON still holds an earlier
      // file's contents.
      if (emdJSON == null || String.IsNullOrEmpty(folder))
        return;

      foreach (KeyValuePair<string, object> pair in emdJSON)
      {
        var key = pair.Key;

        if (String.IsNullOrEmpty(key) || _ignoredParameters.Contains(key))
          continue;
        // A failure on one key, such as a missing subfolder in GetFilename, skips only that key.
        try
        {
          string file = GetFilename(pair.Value as string);

          // could just be a value and not a file
          if (!String.IsNullOrEmpty(file) && !File.Exists(Path.Combine(folder, file)))
            continue;

          //  These could be string or dictionary
          if (!String.IsNullOrEmpty(file))
          {
            if (!oldInputs.ContainsKey(file))
            {
              // When the .emd sits in the unpack folder, the relative name serves as both key and
              // value; otherwise the value is the full path beside the .emd.
              if (!String.IsNullOrEmpty(UnpackLocation) && UnpackLocation == folder)
              {
                oldInputs.Add(file, file);
              }
              else
              {
                oldInputs.Add(file, Path.Combine(folder, file));
              }
            }

          }
          else
          {
            // uh oh, it is a dictionary
            var nested = pair.Value is Newtonsoft.Json.Linq.JObject jObject ? jObject.ToObject<Dictionary<string, object>>() : pair.Value as Dictionary<string, object>;
            if (nested != null)
            {
              foreach (KeyValuePair<string, object> d in nested)
              {
                file = GetFilename(d.Value as string);
                if (!String.IsNullOrEmpty(file))
                {
                  if (!oldInputs.ContainsKey(file))
                  {
                    if (!String.IsNullOrEmpty(UnpackLocation) && UnpackLocation == folder)
                    {
                      oldInputs.Add(file, file);
                    }
                    else
                    {
                      oldInputs.Add(file, Path.Combine(folder, file));
                    }
                  }

                }
              }
            }
          }
        }
        catch { }
      }
      // A new instance is assigned so that bindings see the change.
      InputsList = new ObservableDictionary<string, string>(oldInputs);
      NotifyPropertyChanged(() => InputsList);

      object mtypeObject = null;
      emdJSON.TryGetValue("ModelType", out mtypeObject);
      _modelType = mtypeObject as string;

      object mnameObject = null;
      emdJSON.TryGetValue("ModelName", out mnameObject);
      _modelName = mnameObject as string;
    }

    /// <summary>
    /// Returns a relative file name only for values that have an extension or start with ".\", and
    /// returns an empty string for anything else. A leading ".\" is removed, and a name with no
    /// extension takes the extension of the matching file in that subfolder of the .emd folder,
    /// e.g. ".\weights\model" with weights\model.pth present gives weights\model.pth; with no match
    /// the name comes back without an extension.
    /// </summary>
    private string GetFilename(string fileName)
    {
      if (String.IsNullOrEmpty(fileName))
        return String.Empty;

      if (!String.IsNullOrEmpty(fileName) &&
         (!String.IsNullOrEmpty(Path.GetExtension(fileName))
         || fileName.StartsWith(@".\")))
      {
        if (fileName.StartsWith(@".\"))
        {
          fileName = fileName.Replace(@".\", "");
        }

        if (String.IsNullOrEmpty(Path.GetExtension(fileName)))
        {
          string[] entries = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(ModelDefinition), Path.GetDirectoryName(fileName))).ToList().ToArray();
          var addedEntry = entries.Where(it => Path.GetFileNameWithoutExtension(it) ==
          Path.GetFileName(fileName)).FirstOrDefault();
          fileName = Path.ChangeExtension(fileName, Path.GetExtension(addedEntry));

        }
        return fileName;
      }
      return String.Empty;
    }

    /// <summary>
    /// Depth-first walk that appends only files, so empty folders add nothing; the esriinfo
    /// metadata folder directly under UnpackLocation is left out by an exact path match.
    /// </summary>
    private void RecurseDirectories(List<string> files, string directory)
    {
      var filesAndFolders = Directory.EnumerateFileSystemEntries(directory).ToList();
      if (!String.IsNullOrEmpty(UnpackLocation))
        filesAndFolders.Remove(Path.Combine(UnpackLocation, "esriinfo"));

      foreach (var file in filesAndFolders)
      {
        if (Directory.Exists(file))
        {
          RecurseDirectories(files, file);
        }
        else
        {
          files.Add(file);
        }
      }
    }

    /// <summary>
    /// Lets the user add one file or folder as an input. The package file itself is ignored,
    /// compared case-insensitively. A .emd replaces the model definition only in properties mode
    /// and is otherwise ignored. Keys are unique, so a second file with the same name from another
    /// folder is not added.
    /// </summary>
    private void BrowseInput()
    {
      var folderFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      folderFilter.FileExtension = "*.*";

      var anyFileFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_folders");

      var filter = new BrowseProjectFilter();
      filter.BrowsingFilesMode = true;
      filter.Filters.Add(folderFilter);
      filter.Filters.Add(anyFileFilter);

      _inputBrowseEnv.Filter = filter;
      _inputBrowseEnv.Title = Resources.SelectInput;

      var result = BrowseDialog.ShowDialog(_inputBrowseEnv);
      if (result == false)
        return;

      var selectedItem = _inputBrowseEnv.SelectedItems.FirstOrDefault();
      if (selectedItem == null)
        return;
      if (!String.IsNullOrEmpty(LocalFile) && String.Compare(selectedItem.Path, LocalFile, true) == 0)
        return;
      if (Path.GetExtension(selectedItem.Path) == ".emd")
      {
        if (IsInPropertiesMode)
        {
          // The setter decodes once, merging the old inputs; the list is then reset to hold only
          // this .emd, and decoding again leaves just the .emd plus the files it references.
          ModelDefinition = selectedItem.Path;
          InputsList = new ObservableDictionary<string, string>();
          if (ModelDefinition.Contains(UnpackLocation))
          {
            var key = ModelDefinition.Replace(UnpackLocation + "\\", "");
            InputsList.Add(key, key);
          }
          else
          {
            InputsList.Add(Path.GetFileName(ModelDefinition), ModelDefinition);
          }
          DecodeModelDefinition();
        }
        return;
      }
      var added = false;
      var key1 = selectedItem.Path;
      if (!String.IsNullOrEmpty(UnpackLocation) && key1.Contains(UnpackLocation))
      {
        key1 = key1.Replace(UnpackLocation + "\\", "");
        added = true;
      }
      // Keep a list of the unpacked input or the dialog resets

      InputsList = new ObservableDictionary<string, string>(InputsList);
      if (added)
      {
        if (!InputsList.ContainsKey(key1))
          InputsList.Add(key1, key1);
      }
      else
      {
        if (!InputsList.ContainsKey(Path.GetFileName(key1)))
          InputsList.Add(Path.GetFileName(key1), key1);
      }

      NotifyPropertyChanged(() => InputsList);

    }

    /// <summary>
    /// Removes the unpacked folder and its contents; a failure is only written to the trace output.
    /// </summary>
    private void DeletePackage()
    {
      try
      {
        if (Directory.Exists(UnpackLocation))
        {
          Directory.Delete(UnpackLocation, true);
        }
      }
      catch { Trace.WriteLine(String.Format("Failed to delete {0}", UnpackLocation)); }
    }

    #region Command Properties

    /// <summary>
    /// Each command is created on first access and then reused.
    /// </summary>
    public override ICommand AnalyzeCmd
    {
      get
      {
        return _analyzeCmd ?? (_analyzeCmd = new RelayCommand(() =>
        {
          return Analyze();
        }, true));
      }
    }

    public ICommand PackageCmd
    {
      get
      {
        return _packageCmd ?? (_packageCmd = new RelayCommand(() =>
        {

          return Share();

        }, true));
      }
    }

    public ICommand BrowseCmd
    {
      get
      {
        return _browseCmd ?? (_browseCmd = new RelayCommand(() =>
        {
          BrowseInput();
        }, true));
      }
    }

    public ICommand DeleteCmd
    {
      get
      {
        return _deleteCmd ?? (_deleteCmd = new RelayCommand(() =>
        {

          // Example: "[weights\w.pth, C:\m\weights\w.pth]" splits into "", "weights\w.pth", "
          // C:\m\weights\w.pth" and "", so element 1 is the key that gets removed.
          InputsList = new ObservableDictionary<string, string>(InputsList);
          // The selected input is shown as "[key, value]"; the key is taken out of that text and removed
          List<char> charList = new List<char>();
          charList.Add('[');
          charList.Add(',');
          charList.Add(']');
          InputsList.Remove((SelectedInput.Split(charList.ToArray()).GetValue(1) as string));
          NotifyPropertyChanged(() => InputsList);
        }, true));
      }
    }

    #endregion
  }
}
