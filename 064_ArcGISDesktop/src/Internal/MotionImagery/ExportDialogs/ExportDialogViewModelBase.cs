/*
 * Base view model for motion-imagery export dialogs, holding the target path, product prefix and
 * export frequency that a subclass's dialog edits. GetParams copies an ExportParams into these
 * properties, shows the dialog, and copies the edited values back only when OK has set
 * DialogResult to true. Changes to TargetPath and ProductPrefix start background validators, whose
 * error lists feed the INotifyDataErrorInfoImpl members. The browse filter passed to the
 * constructor decides both what Browse offers and which item types the path validator accepts.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Threading;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;

using CoreThreading = ArcGIS.Core.Threading.Tasks;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Catalog;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.MotionImagery.ExportDialogs
{
  internal abstract class ExportDialogViewModelBase : ViewModelBase, INotifyDataErrorInfoImpl, IDisposable
  {
    private bool _isValid;
    private bool? _dialogResult;
    private string _template;
    private string _location;
    private int _exportFrequency;
    private PulseType _exportFrequencyUnit;

    private readonly bool _isGDBPrefix;
    private readonly string _browseEnvFilter;

    private readonly Validator _vTargetPath;
    private readonly Validator _vProductPrefix;

    /// <summary>
    /// browseEnvFilter is the browse filter of the target (Folders or Geodatabases); isGDBPrefix
    /// checks the prefix by the feature-name rules.
    /// </summary>
    protected ExportDialogViewModelBase(string browseEnvFilter, bool isGDBPrefix)
    {
      _browseEnvFilter = browseEnvFilter;
      _isGDBPrefix = isGDBPrefix;
      _vTargetPath = new Validator(ValidateTargetPathAsync);
      _vProductPrefix = new Validator(ValidateProductPrefixAsync);
      // Maps each PulseType to its enum name as display text; for example, PulseType.Time maps to
      // "Time".
      ExportFrequencyUnits = new Dictionary<PulseType, string>()
      {
        [PulseType.Data] = nameof(PulseType.Data),
        [PulseType.Time] = nameof(PulseType.Time),
      };
      // OK is enabled only while IsValid is true, and Browse is always enabled.
      OkCmd = new RelayCommand(OK, CanOK);
      BrowseCmd = new RelayCommand(Browse, () => true);
    }

    public bool IsValid
    {
      get => _isValid;
      set => SetProperty(ref _isValid, value, () => IsValid);
    }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value, () => DialogResult);
    }

    public string TargetPath
    {
      get => _location;
      set
      {
        // Validation runs only when SetProperty reports a change, so assigning the same path again
        // does not revalidate.
        if (SetProperty(ref _location, value, () => TargetPath))
          this.ValidateAsync(_vTargetPath);
      }
    }

    public string ProductPrefix
    {
      get => _template;
      set
      {
        if (SetProperty(ref _template, value, () => ProductPrefix))
          this.ValidateAsync(_vProductPrefix);
      }
    }

    public int ExportFrequencyInterval
    {
      get => _exportFrequency;
      set => SetProperty(ref _exportFrequency, value, () => ExportFrequencyInterval);
    }

    public PulseType ExportFrequencyUnit
    {
      get => _exportFrequencyUnit;
      set => SetProperty(ref _exportFrequencyUnit, value, () => ExportFrequencyUnit);
    }

    public abstract string ProductPrefixLabel { get; }
    public abstract string ProductPrefixError { get; }
    public abstract string ProductPrefixDescription { get; }
    public abstract string TargetPathLabel { get; }
    public abstract string TargetPathError { get; }

    public Dictionary<PulseType, string> ExportFrequencyUnits { get; }

    #region Validation

    /// <summary>
    /// Returns null when the path passes and a one-item error list otherwise, so null means no
    /// errors.
    /// </summary>
    private Task<List<string>> ValidateTargetPathAsync(CancellationToken token)
      => CoreThreading.BackgroundTask.Run<List<string>>(() =>
        {
          // Reads the property once into a local, so every check below uses the same snapshot.
          var targetPath = TargetPath;
          token.ThrowIfCancellationRequested();

          if (string.IsNullOrWhiteSpace(targetPath)) //Not Intialized Value
            return ["Empty TargetPath"];

          var info = ItemInfoHelper.GetValidatedItemInfoValue(targetPath, "");
          // The path passes only when its item type matches the constructor's filter:
          // "folder_general" under the Folders filter, or a type in ValidGDBTypes under the
          // Geodatabases filter. With any other filter string, every non-empty path fails. For
          // example, a folder path under the Geodatabases filter returns "Invalid TargetPath".
          if (info != null
            && ((_browseEnvFilter == ItemFilters.Folders
                && info.Value.typeID == "folder_general")
              || (_browseEnvFilter == ItemFilters.Geodatabases
                && Array.IndexOf(ValidGDBTypes, info.Value.typeID) > -1)))
            return null;

          return ["Invalid TargetPath"];
        });

    private Task<List<string>> ValidateProductPrefixAsync(CancellationToken token)
      => CoreThreading.BackgroundTask.Run<List<string>>(() =>
        {
          var productPrefix = ProductPrefix;
          token.ThrowIfCancellationRequested();

          if (string.IsNullOrWhiteSpace(productPrefix)) //Not Intialized Value
            return ["Empty ProductPrefix"];

          // The constructor flag picks the rule: feature-name rules when it is set, otherwise the
          // general name rule with its flag set to true.
          if (_isGDBPrefix
            ? Utilities.IsValidFeatureName(productPrefix)
            : Utilities.IsValidName(productPrefix, true))
            return null;

          return ["Invalid ProductPrefix"];
        });

    #endregion

    #region Parameters

    /// <summary>
    /// Resets IsValid and clears DialogResult so the dialog starts with no answer. The setters
    /// below then validate the incoming prefix and path.
    /// </summary>
    protected virtual void SetDialogDefaultValues(ExportParams @params)
    {
      IsValid = true;
      DialogResult = null;

      ProductPrefix = @params.ProductPrefix;
      TargetPath = @params.TargetPath;

      ExportFrequencyInterval = @params.FrequencyInterval;
      ExportFrequencyUnit = @params.FrequencyUnit;
    }

    /// <summary>
    /// Writes back through ref, so the caller's ExportParams variable receives the edited values.
    /// </summary>
    protected virtual void UpdateConfigurationValues(ref ExportParams @params)
    {
      @params.ProductPrefix = ProductPrefix;
      @params.TargetPath = TargetPath;

      @params.FrequencyInterval = ExportFrequencyInterval;
      @params.FrequencyUnit = ExportFrequencyUnit;
    }

    /// <summary>
    /// Every default uses an interval of 15 in PulseType.Data units; only the type, prefix and
    /// location vary.
    /// </summary>
    protected static ExportParams GetDefaultParameters(
      ExportType type,
      string prefix,
      string location)
      => new ExportParams()
      {
        ExportType = type,
        ProductPrefix = prefix,
        TargetPath = location,
        FrequencyInterval = 15,
        FrequencyUnit = PulseType.Data
      };

    protected static bool GetParams(ExportDialogViewModelBase vm, ref ExportParams p)
    {
      vm.SetDialogDefaultValues(p);
      DialogManager.ShowDialog(vm);
      // A dialog closed with DialogResult null or false counts as cancel and leaves p unchanged.
      if (vm.DialogResult.HasValue && vm.DialogResult.Value)
      {
        vm.UpdateConfigurationValues(ref p);
        return true;
      }
      return false;
    }

    #endregion

    #region OkCommand

    public RelayCommand OkCmd { get; private init; }

    private void OK()
      => DialogResult = true;

    private bool CanOK()
      => IsValid;

    #endregion

    #region BrowseCommand

    public RelayCommand BrowseCmd { get; private init; }

    /// <summary>
    /// The chosen path goes through the TargetPath setter, so it is validated like a typed value.
    /// </summary>
    private void Browse()
      => TargetPath = Utilities.Browse(
            TargetPathLabel,
            TargetPath,
            _browseEnvFilter,
            "");

    #endregion

    #region INotifyDataErrorInfo

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;


    bool INotifyDataErrorInfoImpl.IsValidating { get; set; }

    Dictionary<string, List<string>> INotifyDataErrorInfoImpl.Errors { get; } = [];

    Dictionary<string, Validation> INotifyDataErrorInfoImpl.Validations { get; } = [];

    void INotifyDataErrorInfoImpl.InvokeErrorsChanged(string propertyName)
      => ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));

    #endregion

    #region Disposable

    /// <summary>
    /// The finalizer passes false, so the commands are disconnected only by an explicit Dispose.
    /// </summary>
    ~ExportDialogViewModelBase()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected bool _disposed;

    protected virtual void Dispose(bool disposing)
    {
      // Repeated Dispose calls return here, so the commands are disconnected at most once.
      if (_disposed) return;

      if (disposing)
      {
        OkCmd.Disconnect();
        BrowseCmd.Disconnect();
      }

      _disposed = true;
    }

    #endregion

    #region Fields

    /// <summary>
    /// These are the item type IDs that the target-path check accepts under the Geodatabases
    /// filter.
    /// </summary>
    private static readonly string[] ValidGDBTypes = ["database_egdb", "database_fgdb"];

    #endregion
  }
}
