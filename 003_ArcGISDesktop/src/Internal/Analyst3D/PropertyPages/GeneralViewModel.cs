/*
 * Backs the General property page of a LAS dataset. It copies the dataset's display properties
 * into bindable values, offers an on-demand calculation of the uncompressed size, and lets the
 * user stage a classification scheme change. Initialization checks the selection, starts loading
 * the stored scheme, fills in the properties, and then waits for the scheme before it shows the
 * view. The open-template and remove commands only record a pending action in memory; CommitAsync
 * writes it to the dataset, and CancelAsync writes it and saves when the property sheet asks to
 * keep data. The extent collection is registered for WPF collection synchronization under a
 * private lock, so it can be filled away from the UI thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.UI.LasClassPickers;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3D.Utils;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors.Core;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  using Core = ArcGIS.Desktop.Core;
  internal class GeneralViewModel : LasDatasetItemPropertyPage
  {
    private Core.Item _projectItem;

    private double _uncompressedDataSize = -1.0;
    /// <summary>
    /// The cached fields remember the values seen by the last CalculateProperties pass that found
    /// compressed files. Because they start at -1, the first such pass finds them unequal to any
    /// non-negative count or size that it reads.
    /// </summary>
    private double _cachedDataSize = -1.0;
    private double _cachedUncompressedDataSize = -1.0;
    private double _cachedLasFilesCount = -1.0;
    private double _cachedZLasFilesCount = -1.0;
    private double _cachedLazFilesCount = -1.0;
    private double _cachedPointsCount = -1.0;

    private string _name;
    private string _lasFiles;
    private string _surfaceConstraintsCount;
    private string _dataSizeString;
    private string _uncompressedDataSizeString;
    private double _pointsCount;

    private long _lasFilesCount;
    private long _zLasFilesCount;
    private double _dataSize;

    private bool _useRelativePath;
    private string _xyLinearUnit;
    private string _zUnit;

    private ObservableCollection<ExtentItem> _extentCollection = new ObservableCollection<ExtentItem>();
    /// <summary>
    /// This is the same lock that WPF uses when it reads ExtentCollection and that
    /// CalculateProperties and LasUtils.LoadExtentStats take when they change it.
    /// </summary>
    private readonly object _extentCollectionLock = new object();
    public ObservableCollection<ExtentItem> ExtentCollection => _extentCollection;

    private bool _isCalculateUncompressedDataSizeEnabled = true;
    private bool _isUnsupportedDataType;

    /// <summary>
    /// Registering the lock lets bindings enumerate ExtentCollection while it is cleared and
    /// refilled under that lock.
    /// </summary>
    private GeneralViewModel()
    {
      BindingOperations.EnableCollectionSynchronization((System.Collections.IEnumerable)ExtentCollection, _extentCollectionLock);
    }
    #region properties
    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value, () => Name);
    }

    public string LASFiles
    {
      get => _lasFiles;
      set => SetProperty(ref _lasFiles, value, () => LASFiles);
    }

    public string SurfaceConstraintsCount
    {
      get => _surfaceConstraintsCount;
      set => SetProperty(ref _surfaceConstraintsCount, value, () => SurfaceConstraintsCount);
    }

    public double PointsCount
    {
      get => _pointsCount;
      set => SetProperty(ref _pointsCount, value, () => PointsCount);
    }

    public string DataSizeString
    {
      get => _dataSizeString;
      set => SetProperty(ref _dataSizeString, value, () => DataSizeString);
    }

    public string UncompressedDataSizeString
    {
      get => _uncompressedDataSizeString;
      set => SetProperty(ref _uncompressedDataSizeString, value, () => UncompressedDataSizeString);
    }

    public bool UseRelativePath
    {
      get => _useRelativePath;
      // Marks the page modified only when the value actually changes. The value is still pushed to
      // the dataset through DatasetInterop on every set, including an unchanged one.
      set
      {
        if(value != _useRelativePath)
          IsModified = true;
        SetProperty(ref _useRelativePath, value, () => UseRelativePath);
        Analyst3DDatasetHelper.UpdateLasDatasetUseRelativePathAsync(DatasetInterop, value);
      }
    }

    public string XYLinearUnit
    {
      get => _xyLinearUnit;
      set => SetProperty(ref _xyLinearUnit, value, () => XYLinearUnit);
    }

    public string ZUnit
    {
      get => _zUnit;
      set => SetProperty(ref _zUnit, value, () => ZUnit);
    }

    private bool _showDatasetOnlyCtrls = false;
    public bool ShowDatasetOnlyCtrls
    {
      get => _showDatasetOnlyCtrls;
      set
      {
        SetProperty(ref _showDatasetOnlyCtrls, value, () => ShowDatasetOnlyCtrls);
      }
    }
    #endregion

    /// <summary>
    /// The early returns leave the method before IsEnabled is set. Only a run that completes, or
    /// one that ends in the catch block, reaches the last line.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          PushErrorMessage(Analyst3DRes.Error_CannotConnectToDatabase, true);
          return;
        }

        if(ProjectItemManager == null || !IsSingleProjectItem)
        {
          System.Diagnostics.Trace.WriteLine("--------> GeneralViewModel : Initialize failed, select one item only");
          return;
        }

        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          System.Diagnostics.Trace.WriteLine("--------> GeneralViewModel : Initialize failed, nothing is selected");
          return;
        }

        // Only the first selected item is used; the checks above have already required a single
        // selected item.
        _projectItem = ProjectItemManager.ProjectItems[0];
        if(_projectItem == null)
        {
          System.Diagnostics.Trace.WriteLine("--------> GeneralViewModel : Initialize failed, selected item is null");
          return;
        }

        // Loading the scheme starts before the properties are read and is awaited afterwards, so
        // the two overlap. A failure in either one lands in the catch block below.
        var initTemplateUiTask = InitializeTemplateUIAsync();

        await CalculateProperties();

        await initTemplateUiTask;

        // CalculateProperties sets this flag when no property set could be read. In that case its
        // error message stays visible in place of the view.
        if (!_isUnsupportedDataType)
          ShowView = true;
      }
      catch (Exception ex)
      {
        ShowView = false;
        PushErrorMessage(Analyst3DRes.Exception_RetrievingProperties, true);
        System.Diagnostics.Trace.WriteLine("--------> GeneralViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
        System.Diagnostics.Trace.WriteLine("--- GeneralViewModel : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- GeneralViewModel : end ---");
      }

      IsEnabled = true;
    }

    protected override void Uninitialize()
    {
      // Releases the command, which is created only on first access, so it may still be null here.
      _calculateUncompressedDataSizeCmd?.Disconnect();
      base.Uninitialize();
    }

    /// <summary>
    /// Writes at most one staged scheme change, either applying the chosen template or removing the
    /// stored scheme. When no action is pending, nothing is written. The base CommitAsync is not
    /// called.
    /// </summary>
    protected override async Task CommitAsync()
    {
      if (_lasSchemeAction == LasSchemeAction.Apply)
        await ApplyTemplateFile();
      else if (_lasSchemeAction == LasSchemeAction.Remove)
        await RemoveSchemaFromDataset();
    }

    /// <summary>
    /// Does nothing when the page is unmodified or has no shared sheet. Otherwise, if the sheet
    /// chooses to keep data on cancel, it commits the staged scheme change and saves the dataset.
    /// In either case the page is then removed from the sheet, and the base CancelAsync is not
    /// called.
    /// </summary>
    protected override async Task CancelAsync()
    {
      if (!IsModified || PropertySheetData == null)
        return;

      if (PropertySheetData.SaveDataOnCancel())
      {
        await this.CommitAsync();
        await Analyst3DDatasetHelper.SaveLasDatasetAsync(DatasetInterop);
      }
      PropertySheetData.RemovePage(this);
    }

    #region calculate uncompressed data size related
    private RelayCommand _calculateUncompressedDataSizeCmd;

    /// <summary>
    /// The command is created once, so Uninitialize disconnects the same instance on which the
    /// enabled setter raises CanExecuteChanged.
    /// </summary>
    public ICommand CalculateUncompressedDataSizeCmd
    {
      get
      {
        if (_calculateUncompressedDataSizeCmd == null)
        {
          //pass in a lambda to wire the execute and canexecute
          _calculateUncompressedDataSizeCmd = new RelayCommand(() => CalculateUncompressedDataSize(), () => IsCalculateUncompressedDataSizeEnabled);
        }
        return _calculateUncompressedDataSizeCmd;
      }
    }
    public bool IsCalculateUncompressedDataSizeEnabled
    {
      get => _isCalculateUncompressedDataSizeEnabled;
      set
      {
        // CanExecuteChanged is raised only when the value really changes, which makes the button
        // re-query its enabled state.
        if (SetProperty(ref _isCalculateUncompressedDataSizeEnabled, value, () => IsCalculateUncompressedDataSizeEnabled))
        {
          _calculateUncompressedDataSizeCmd?.RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Runs the size calculation behind a cancelable progress dialog. On a non-null result it shows
    /// the formatted size from Item2 and disables the button so the size is not computed again.
    /// Exceptions are only written to the trace.
    /// </summary>
    internal async Task CalculateUncompressedDataSize()
    {
      try
      {
        CancelableProgressorSource cps = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.CalculateDatasetSize, LASPropertyPagesRes.CancelCalculation, false));
        var result = await Analyst3DDatasetHelper.CalculateLasDatasetUncompressedSizeAsync(DatasetInterop, cps.Progressor);

        if(result != null)
        {
          UncompressedDataSizeString = result.Item2;
          IsCalculateUncompressedDataSizeEnabled = false;
        }
      }
      catch(Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--------> GeneralViewModel : Failed when calculating uncompressed las dataset data size: \n" + ex);
      }
    }
    #endregion
    /// <summary>
    /// Reads the display property set and copies each key that is present into its property or
    /// field. Missing keys leave the previous values in place. A read that fails or returns null
    /// marks the data type as unsupported, hides the view and pushes an error.
    /// </summary>
    internal async Task CalculateProperties()
    {
      INativePropertySet lasPropSet;
      try
      {
        lasPropSet = await Analyst3DDatasetHelper.GetLasDatasetDisplayPropertiesAsync(DatasetInterop);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--------> GeneralViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n" + ex);
        lasPropSet = null;
      }

      _isUnsupportedDataType = lasPropSet == null;
      if (lasPropSet == null)
      {
        ShowView = false;
        PushErrorMessage(Analyst3DRes.Error_UnsupportedDataType, true);
        return;
      }

      // Dataset-only controls appear only while the application state reports a selected LAS
      // dataset.
      ShowDatasetOnlyCtrls = FrameworkApplication.State.Contains("esri_project_lasDatasetSelected");

      if (lasPropSet.ContainsKey("NAME"))
        Name = Convert.ToString(lasPropSet.GetValue("NAME"));

      //File
      if(lasPropSet.ContainsKey("LAS_FILES"))
        LASFiles = Convert.ToString(lasPropSet.GetValue("LAS_FILES"));
      if (lasPropSet.ContainsKey("NUM_LAS_FILES"))
        _lasFilesCount = Convert.ToInt64(lasPropSet.GetValue("NUM_LAS_FILES"));

      //Constraints
      if (lasPropSet.ContainsKey("CONSTRAINTS"))
        SurfaceConstraintsCount = Convert.ToString(lasPropSet.GetValue("CONSTRAINTS"));

      //Statistics
      if (lasPropSet.ContainsKey("NUM_POINTS"))
        PointsCount = Convert.ToDouble(lasPropSet.GetValue("NUM_POINTS"));
      if (lasPropSet.ContainsKey("DATASIZE"))
        DataSizeString = Convert.ToString(lasPropSet.GetValue("DATASIZE"));
      if (lasPropSet.ContainsKey("NUM_DATASIZE"))
        _dataSize = Convert.ToDouble(lasPropSet.GetValue("NUM_DATASIZE"));
      if (lasPropSet.ContainsKey("NUM_UNCOMPRESSED_DATASIZE"))
        _uncompressedDataSize = Convert.ToDouble(lasPropSet.GetValue("NUM_UNCOMPRESSED_DATASIZE"));

      if (lasPropSet.ContainsKey("NUM_ZLAS_FILES"))
        _zLasFilesCount = Convert.ToInt64(lasPropSet.GetValue("NUM_ZLAS_FILES"));

      // Kept local and reset to 0 on each pass, so a missing key counts as no LAZ files.
      long lazFilesCount = 0;
      if (lasPropSet.ContainsKey("NUM_LAZ_FILES"))
        lazFilesCount = Convert.ToInt64(lasPropSet.GetValue("NUM_LAZ_FILES"));

      // When zLAS or LAZ files exist, the uncompressed size is not taken from the property set.
      // The user has to calculate it with the command.
      if(_zLasFilesCount > 0 || lazFilesCount > 0)
      {
        // A change in point count, data size or any file count since the last pass makes an
        // earlier calculated size stale, so the text is cleared and the button is enabled. For
        // example, a first pass with 3 zLAS files finds the cached -1, stores 3 and enables the
        // button. A later pass with identical values skips this branch.
        if(_cachedPointsCount != PointsCount ||
           _cachedDataSize != _dataSize ||
           _cachedLasFilesCount != _lasFilesCount ||
           _cachedZLasFilesCount != _zLasFilesCount ||
           _cachedLazFilesCount != lazFilesCount)
        {
          _cachedDataSize = _dataSize;
          _cachedPointsCount = PointsCount;
          _cachedLasFilesCount = _lasFilesCount;
          _cachedZLasFilesCount = _zLasFilesCount;
          _cachedLazFilesCount = lazFilesCount;

          UncompressedDataSizeString = string.Empty;
          IsCalculateUncompressedDataSizeEnabled = true;
        }
        else if(_cachedUncompressedDataSize > 0)
        {
          IsCalculateUncompressedDataSizeEnabled = false;
        }
      }
      else
      {
        if (lasPropSet.ContainsKey("UNCOMPRESSED_DATASIZE"))
          UncompressedDataSizeString = Convert.ToString(lasPropSet.GetValue("UNCOMPRESSED_DATASIZE"));
        IsCalculateUncompressedDataSizeEnabled = false;
      }

      if (lasPropSet.ContainsKey("RELATIVE_PATH"))
      {
        // The field is set directly and the notification raised by hand. Loading the stored value
        // this way neither marks the page modified nor writes the value back through the setter.
        _useRelativePath = Convert.ToBoolean(lasPropSet.GetValue("RELATIVE_PATH"));
        NotifyPropertyChanged("UseRelativePath");
      }

      //Extent and XY/Z units
      lock (_extentCollectionLock)
      {
        // The collection is cleared under the binding lock. LasUtils then refills it with the same
        // lock and returns the XY and Z unit names through out parameters into the backing fields.
        ExtentCollection.Clear();
      }
      LasUtils.LoadExtentStats(lasPropSet, ExtentCollection, _extentCollectionLock, out _xyLinearUnit, out _zUnit);

      // Raised by hand because the out parameters bypass the XYLinearUnit and ZUnit setters.
      NotifyPropertyChanged("XYLinearUnit");
      NotifyPropertyChanged("ZUnit");

    }

    internal void SetIsModified(bool modified)
    {
      IsModified = modified;
    }

    #region Las File Schema
    private LasSchema _selectedSchema;

    public LasSchema SelectedSchema
    {
      get => _selectedSchema;
      // The dependent names, the remove command's enabled state and SelectedSchemaChanged are
      // updated only when SetProperty reports a change. Assigning the same schema again has no
      // further effect.
      private set
      {
        if (SetProperty(ref _selectedSchema, value, nameof(SelectedSchema)))
        {
          NotifyPropertyChanged(nameof(HasSelectedSchema));
          NotifyPropertyChanged(nameof(SelectedSchemaName));
          this.RemoveAppliedSchemaCommand.RaiseCanExecuteChanged();
          this.SelectedSchemaChanged?.Invoke(this, _selectedSchema);
        }
      }
    }

    public event EventHandler<LasSchema> SelectedSchemaChanged;

    public bool HasSelectedSchema => SelectedSchema != null;

    /// <summary>
    /// A non-empty name is shown as it is, and an empty name shows the unnamed label. A null name,
    /// whether because no schema is selected or the schema has no name, shows the none label.
    /// </summary>
    public string SelectedSchemaName => SelectedSchema?.Name switch
    {
      { Length: > 0 } t => SelectedSchema.Name,
      { } t => LASPropertyPagesRes.LASClassScheme_UnnamedScheme,
      _ => LASPropertyPagesRes.LASClassScheme_None,
    };

    /// <summary>
    /// The scheme stored in the dataset. RemoveAppliedSchemaCommand checks it to decide whether a
    /// removal has anything to remove.
    /// </summary>
    private LasSchema _originalSchema;

    /// <summary>
    /// Loads the scheme stored for the item's path and clears any staged action and template, so
    /// the page starts by showing the stored state.
    /// </summary>
    private async Task InitializeTemplateUIAsync()
    {
      var schema = await LasSchemaService.Manager
        .GetSchemaProvider(_projectItem.Path)
        .LoadSchemaAsync(loadClassObject: true);

      _originalSchema = schema;
      _lasSchemeAction = LasSchemeAction.None;
      _templateFileToApply = null;
      SelectedSchema = schema;
    }

    /// <summary>
    /// A new command is built on every read of this property. It opens a dialog in the user's
    /// template folder and loads the chosen file. A valid template is only staged: it replaces the
    /// scheme preview and marks the page modified, and nothing is written until commit. An
    /// unreadable template shows an error and stages nothing; other exceptions are logged and
    /// reported.
    /// </summary>
    public ICommand OpenTemplateFileCommand
    {
      get
      {
        return new ActionCommand(async () =>
        {
          try
          {
            var rootFolder = TemplateLibrary.CreateAndGetUserDocumentsLasTemplatesDirectory();
            var filePathDlg = new OpenFileDialog()
            {
              Title = LASPropertyPagesRes.LASClassScheme_OpenTemplateFileDialog_FilterName,
              Filter = $"{LASPropertyPagesRes.LASClassScheme_OpenTemplateFileDialog_FilterName} (*.lasTemplate)|*.lasTemplate|{LASPropertyPagesRes.LASClassScheme_AllFilesFilter} (*.*)|*.*",
              Multiselect = false,
              CheckFileExists = true,
              DefaultDirectory = rootFolder?.FullName,
            };

            // A cancelled dialog, or one that returns a blank file name, stages nothing.
            if (filePathDlg.ShowDialog() != true || string.IsNullOrWhiteSpace(filePathDlg.FileName))
              return;

            var filePath = filePathDlg.FileName;
            var loadedTemplate = await TemplateLibrary.LoadTemplateFromFileAsync(filePath);

            if (loadedTemplate is null)
            {
              MessageBox.Show(string.Format(LASPropertyPagesRes.LASClassScheme_InvalidErrorMsg, filePath), LASPropertyPagesRes.LASClassScheme_InvalidErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
              return;
            }

            _lasSchemeAction = LasSchemeAction.Apply;
            _templateFileToApply = new TemplateFile(new FileInfo(filePath), loadedTemplate);

            SelectedSchema = TemplateLibrary.CreateLasSchemaFromTemplate(_templateFileToApply);
            IsModified = true;
          }
          catch (Exception ex)
          {
            ExceptionLoggingUtility.LogExceptionToTrace(ex, nameof(GeneralViewModel), nameof(OpenTemplateFileCommand));
            MessageBox.Show(LASPropertyPagesRes.LASClassScheme_ErrorMsg, LASPropertyPagesRes.LASClassScheme_InvalidErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
          }
          
        });
      }
    }

    /// <summary>
    /// If applying fails, an error is shown and the template stays pending. If it succeeds, the
    /// scheme returned by the apply becomes both the original and the selected scheme, and the
    /// pending action is cleared.
    /// </summary>
    private async Task ApplyTemplateFile()
    {
      if (_templateFileToApply is null || _lasSchemeAction != LasSchemeAction.Apply)
        return;

      var (success, loadedSchema) = await TemplateLibrary.ApplyTemplateToLasDataset(_templateFileToApply, _projectItem.Path);
      if (!success)
      {
        MessageBox.Show(LASPropertyPagesRes.LASClassScheme_ApplyErrorMsg, LASPropertyPagesRes.LASClassScheme_ApplyErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        return;
      }

      _lasSchemeAction = LasSchemeAction.None;
      _templateFileToApply = null;
      _originalSchema = loadedSchema;
      SelectedSchema = loadedSchema;
    }

    private enum LasSchemeAction
    {
      None,
      Remove,
      Apply,
    }

    /// <summary>
    /// The scheme change that CommitAsync will write; None means the dataset is left as it is.
    /// </summary>
    private LasSchemeAction _lasSchemeAction;
    private TemplateFile _templateFileToApply;
    private RelayCommand _removeAppliedSchemaCommand;

    /// <summary>
    /// Stages a removal and is enabled only while a scheme is selected. When the dataset had no
    /// stored scheme, clearing the selection only discards a staged template, so the action becomes
    /// None. For example, opening a template (Apply) and then removing it on a dataset without a
    /// scheme leaves nothing for commit to write.
    /// </summary>
    public RelayCommand RemoveAppliedSchemaCommand => _removeAppliedSchemaCommand ?? (_removeAppliedSchemaCommand = new RelayCommand(() =>
    {
      _lasSchemeAction = _originalSchema is null
        ? LasSchemeAction.None
        : LasSchemeAction.Remove;

      _templateFileToApply = null;
      SelectedSchema = null;
      IsModified = true;
    }, () => SelectedSchema != null));

    /// <summary>
    /// Deletes the stored scheme through the schema provider for the item's path and then clears
    /// all schema state. Exceptions from the provider reach the caller.
    /// </summary>
    private async Task RemoveSchemaFromDataset()
    {
      if (_lasSchemeAction != LasSchemeAction.Remove)
        return;

      await LasSchemaService.Manager
        .GetSchemaProvider(_projectItem.Path)
        .RemoveSchemaAsync();

      _lasSchemeAction = LasSchemeAction.None;
      _templateFileToApply = null;
      _originalSchema = null;
      SelectedSchema = null;
    }
    #endregion //Las File Schema
  }//GeneralViewModel
}
