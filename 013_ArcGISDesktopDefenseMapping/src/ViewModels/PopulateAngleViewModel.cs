using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DefenseMapping.Internal.Models;
using ArcGIS.Desktop.DefenseMapping.Internal.Core;
using ArcGIS.Desktop.DefenseMapping.Internal.ViewModels;
using ArcGIS.Desktop.DefenseMapping.Internal.Tools;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
  using Resources = ArcGIS.Desktop.DefenseMapping.Internal.Resources;
  /// <summary>
  /// View model for the populate angle tool.
  /// </summary>
  internal class PopulateAngleViewModel : BaseSelectToolViewModel
  {
    #region Fields
    private PopulateAngleSettings _populateAngleModel = new PopulateAngleSettings();
    private const string strConstIconUrl = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Populate_Angle32.png";
    private Envelope _originalExtent;
    private bool _hasCompleted;
    private bool _isExecuting;
    private bool _hasAtLeastOneSelectedAngleFeature;
    private ICommand _executePopulateAngleCommand;
    /// <summary>
    /// Starts true so a message banner shows until the first state update decides otherwise.
    /// </summary>
    private bool _hasWarning = true;

    private string _populateAngleErrorMessage = string.Empty;
    private MessageType _errorMessageType = MessageType.Information;

    /// <summary>
    /// Enumerable representing all possible errors shown in the dialog.
    /// </summary>
    private enum EnumError
    {
      eOk = 0,
      eOperationFailed = 1,
      eTuneSelection = 2,
      eWarning = 3,
      eValidationError = 4,
      eInfo = 5,
    }

    #endregion

    /// <summary>
    /// Constructor for our <see cref="PopulateAngleViewModel"/>. The settings based on the previous/current user settings is retrieved in this constructor.
    /// </summary> 
    public PopulateAngleViewModel(XElement options, bool canChangeOptions)
      : base(options, canChangeOptions)
    {
      PopulateAngleSettings.Load(); // Calls custom on app load load methods in settings
    }

    /// <summary>
    /// Handlers are attached before the first state update so a settings change during it still
    /// refreshes the banner.
    /// </summary>
    public override async Task OpenAsync()
    {
      // Assign our property change events, our view model, not the PopulateAngleSettings class.
      PopulateAngleSettings.ErrorsChanged += PopulateAngleSettings_ErrorsChanged;
      PopulateAngleSettings.PropertyChanged += PopulateAngleSettings_PropertyChanged;

      await UpdateToolState();

      // Initially switch to the map explore tool when the dialog loads since we shouldn't be in edit tool options when in this dialog
      // Using an immediate task instead of await, as we don't want this to
      // hold our placement in open any longer.  It should be sufficient to just fire and forget.
      _ = QueuedTask.Run(() => FrameworkApplication.SetCurrentToolAsync(@"esri_mapping_exploreTool"));
      await base.OpenAsync();
    }

    public override async Task CloseAsync()
    {
      // unsubscribe property change event handlers
      PopulateAngleSettings.ErrorsChanged -= PopulateAngleSettings_ErrorsChanged;
      PopulateAngleSettings.PropertyChanged -= PopulateAngleSettings_PropertyChanged;

      // reset the mapView to the original extent.
      MapView view = MapView.Active;

      // The zoom runs on the map thread. It is skipped when nothing cached an extent, meaning the
      // tool never executed, or when no map view is active.
      await QueuedTask.Run(async () =>
      {
        if (null != _originalExtent && null != view)
          await view.ZoomToAsync(_originalExtent);
      });

      await base.CloseAsync();
    }

    /// <summary>
    /// Override to detect selection changes while we're in our Angle executing state.
    /// We can't have selection whilst in the tool.
    /// </summary>
    /// <param name="args"></param>
    protected override async Task OnSelectionChanged(MapSelectionChangedEventArgs args)
    {
      // The base runs first so the tree reflects the new selection before the message text, which
      // depends on tree item count, is chosen.
      await base.OnSelectionChanged(args);

      // Test selection while tool is active and return immediately.  We no longer longer have a selection
      if (IsExecuting)
      {
        // While executing, any selection change only shows the sketch guidance. Enablement flags
        // are left as they were.
        SetError(EnumError.eTuneSelection);
        return;
      }

      await UpdateToolState();
    }

    protected override async Task OnSelectCommandClicked()
    {
      // While our tool (when active) is executing.  If the user clicks the select command button we can't support that, return.
      if (IsExecuting)
      {
        // Command can only be restarted by executing the command on a valid selected feature.  Set state off even though IsExecuting is true.
        HasAtLeastOneSelectedAngleFeature = false;
        var map = MapView.Active?.Map;
        // An empty dictionary with the New method clears the whole map selection, which fires a
        // selection change while IsExecuting is still true.
        await QueuedTask.Run(() => map?.SetSelection(SelectionSet.FromDictionary(new Dictionary<MapMember, List<long>>()), SelectionCombinationMethod.New));
        // Cleared only after the selection reset, so the resulting selection event takes the
        // executing branch instead of recomputing state.
        IsExecuting = false;
      }

      // Restore tree view command state.
      await base.OnSelectCommandClicked();
    }

    /// <summary>
    /// Override to detect active map changes. Add integration code appropriate to tool.
    /// </summary>
    protected override async Task OnActiveMapChanged(ActiveMapViewChangedEventArgs args)
    {
      // State is refreshed before the base handles the new map, so the banner reflects the new
      // map's selection count.
      await UpdateToolState();
      await base.OnActiveMapChanged(args);
    }

    #region Properties
    /// <summary>
    /// This property represents our class <see cref="PopulateAngleSettings"/>, which is the data model representing our PopulateAngle data model
    /// </summary>
    public PopulateAngleSettings PopulateAngleSettings => _populateAngleModel;

    /// <summary>
    /// A flag whether a warning should be shown to the user or not
    /// </summary>
    public bool HasWarning
    {
      get { return _hasWarning; }
      set { SetProperty(ref _hasWarning, value, () => HasWarning); }
    }

    /// <summary>
    /// Error message that is shown
    /// </summary>
    public string PopulateAngleErrorMessage
    {
      get { return _populateAngleErrorMessage; }
      set { SetProperty(ref _populateAngleErrorMessage, value, () => PopulateAngleErrorMessage); }
    }

    public MessageType ErrorMessageType
    {
      get { return _errorMessageType; }
      set { SetProperty(ref _errorMessageType, value, () => ErrorMessageType); }
    }

    /// <summary>
    /// Set for the visibility property on the "finished" page
    /// </summary>
    public bool HasCompleted
    {
      get { return _hasCompleted; }
      set
      {
        // Setting true also resets the message, stops executing and returns to the explore tool.
        // Setting false has no side effects.
        SetProperty(ref _hasCompleted, value, () => HasCompleted);
        if (_hasCompleted)
        {
          SetError(EnumError.eOk);
          IsExecuting = false;
          _ = FrameworkApplication.SetCurrentToolAsync(@"esri_mapping_exploreTool");
        }
      }
    }

    /// <summary>
    /// Extra state used in conjunction HasAtLeastOneSelectedFeatureWithTarget for command enablement.
    /// One or more valid features should be selected whilst the tool is executing
    /// </summary>
    public bool CanExecute
    {
      get
      {
        // All three must hold: settings valid, an angle layer selected, and no sketch already in
        // progress.
        if (!PopulateAngleSettings.HasErrors && HasAtLeastOneSelectedAngleFeature && !IsExecuting)
          return true;
        else
          return false;
      }
    }

    /// <summary>
    /// Flag showing whether the tool is executing or not
    /// </summary>
    public bool IsExecuting
    {
      get { return _isExecuting; }
      set
      {
        // CanExecute is derived and has no backing field, so it must be re-raised whenever an
        // input changes.
        SetProperty(ref _isExecuting, value, () => IsExecuting);
        // notify to update the value whether we can execute the command
        NotifyPropertyChanged(() => CanExecute);
      }
    }

    /// <summary>
    /// Flag showing if the selection list has at least one feature with the target defined
    /// </summary>
    public bool HasAtLeastOneSelectedAngleFeature
    {
      get { return _hasAtLeastOneSelectedAngleFeature; }
      set
      {
        SetProperty(ref _hasAtLeastOneSelectedAngleFeature, value, () => HasAtLeastOneSelectedAngleFeature);
        // notify to update the value whether we can execute the command
        NotifyPropertyChanged(() => CanExecute);
      }
    }

    /// <summary>
    /// Command booked to the Populate Angle Command button
    /// </summary>
    public ICommand ExecutePopulateAngleCommand
    {
      get
      {
        // Created once on first access and reused afterwards.
        return _executePopulateAngleCommand ?? (_executePopulateAngleCommand = new RelayCommand(()
                         => OnExecutePopulateAngleCommand(), true));
      }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Implementation to support [ExecutePopulateAngleCommand]
    /// </summary>
    internal async Task OnExecutePopulateAngleCommand()
    {
      // Detect our tool is still active
      if (!@"esri_defensemapping_populateangle".Equals(FrameworkApplication.CurrentTool, StringComparison.OrdinalIgnoreCase))
        await FrameworkApplication.SetCurrentToolAsync(@"esri_defensemapping_populateangle");

      // located the mapTool embedded and use it to drive the tool.  
      if (FrameworkApplication.ActiveTool is not MapPopulateAngleTool tool)
        return;

      // Cache our original extent coming into the tool and zoom back to it upon Close();
      _originalExtent = MapView.Active?.Extent;

      // Set before the sketch starts so selection changes made during it show the sketch guidance.
      IsExecuting = true;
      await tool.Execute();
    }

    /// <summary>
    /// Async void is required by the event signature. Exceptions here are not observed by any
    /// caller.
    /// </summary>
    private async void PopulateAngleSettings_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
    {
      await UpdateToolState();
    }

    private async void PopulateAngleSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      await UpdateToolState();
    }

    private async Task UpdateToolState()
    {
      // The map is captured on the calling thread. A null map counts as zero selected features.
      var map = MapView.Active?.Map;
      // Establish our tool UI thread state banner ui message.  Do as little as possible to make sure we produce something that visually looks correct.
      await QueuedTask.Run(() =>
      {
        // Confirm there is at least one selected feature else escape and return
        if ((map?.SelectionCount ?? 0) < 1)
        {
          HasAtLeastOneSelectedAngleFeature = false;
          SetError(EnumError.eTuneSelection);
          return;
        }

        // Test if the PopulateAngleTarget property is established and there is at least one selected feature in those layers with that target.  If not we can't go further.
        var selection = map?.GetSelection();
        // AngleFields is a comma-separated list. Names are matched case-insensitively but are not
        // trimmed, so "A, B" only matches a field named " B" with the leading space.
        string[] angleFieldList = PopulateAngleSettings.AngleFields.Split(',');

        // Should find selection with one valid layer and one valid OID.
        if (selection.ToDictionary().Where(f => f.Key is FeatureLayer && CountFields(f.Key as FeatureLayer, a => angleFieldList.Contains(a.Name, StringComparer.OrdinalIgnoreCase)) > 0).Count() > 0)
        {
          HasAtLeastOneSelectedAngleFeature = true;
          SetError(EnumError.eOk);
          return;
        }

        HasAtLeastOneSelectedAngleFeature = false;
        SetError(EnumError.eTuneSelection);
      });
    }

    private static int CountFields(FeatureLayer layer, Func<Field, bool> predicate)
    {
      using (FeatureClass featureClass = layer.GetFeatureClass())
      using (FeatureClassDefinition definition = featureClass.GetDefinition())
      {
        return definition.GetFields().Count(predicate);
      }
    }

    /// <summary>
    /// This method gets the appropriate error messages
    /// </summary>
    /// <param name="errorType"></param>
    /// <returns></returns>
    private string DefaultErrorString(EnumError errorType)
    {
      // concatenate the error message into a string
      switch (errorType)
      {
        case EnumError.eOperationFailed:
          return Resources.PopulateAngleResource.DefaultErrorMessage;
        case EnumError.eTuneSelection:
          // Null Items or a null tree view model gives false here, so the make-selection text is
          // shown.
          bool hasTreeViewItems = TreeViewModel?.Items?.Count > 0;
          if (hasTreeViewItems)
          {
            if (IsExecuting)
              return Resources.PopulateAngleResource.SketchLineToSetAngle;
            else if (!HasAtLeastOneSelectedAngleFeature)
              return Resources.PopulateAngleResource.SelectOneFeatureWithAngleField;
            else
              return Resources.PopulateAngleResource.ChangeSelection;
          }
          else
          {
            return Resources.PopulateAngleResource.MakeSelection;
          }
        case EnumError.eValidationError:
          return PopulateAngleSettings.GetValidationErrorString();
        default:
          return "";
      }
    }

    private bool SetError(EnumError id, string reason = null)
    {
      // Settings validation errors override the requested message, even eOk.
      if (PopulateAngleSettings.HasErrors)
        id = EnumError.eValidationError;

      switch (id)
      {
        case EnumError.eTuneSelection:
        case EnumError.eInfo:
          ErrorMessageType = MessageType.Information;
          break;
        case EnumError.eWarning:
        case EnumError.eValidationError:
          ErrorMessageType = MessageType.Warning;
          break;
        case EnumError.eOperationFailed:
          ErrorMessageType = MessageType.Error;
          break;
      }

      // An explicit reason replaces the default text for the chosen message type.
      PopulateAngleErrorMessage = reason ?? DefaultErrorString(id);
      // Every message type except eOk counts as a warning, including information banners.
      HasWarning = id != EnumError.eOk;

      // If there's an error, we haven't completed yet.
      if (HasWarning)
        HasCompleted = false;

      // We don't want the summary display/message panel appearing
      // So really only the properties that can't be derived from PopulateAngleSettings itself are updates.
      HasValidSelection = HasAtLeastOneSelectedAngleFeature;
      NotifyPropertyChanged(() => CanExecute); // Notify as our property is also derived and we need notification on it's change.
      // Always returns false.
      return false;
    }
    #endregion
  }
}
