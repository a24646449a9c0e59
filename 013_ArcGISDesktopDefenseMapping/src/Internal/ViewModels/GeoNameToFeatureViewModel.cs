/*
 * Drives the panel of a tool that applies geoname values from one selected feature to other
 * selected features. On each open and each selection change, it recomputes two flags on the queued
 * task: whether exactly one selected feature comes from a layer with UFI and UNI fields (the
 * source), and whether there are target features besides it. SetError turns that state, or a
 * settings validation error, into the message text, its severity and a CanExecute change
 * notification. The execute command makes sure the map tool is current, runs it and reports the
 * outcome through the status message and a notification.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping.Events;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.DefenseMapping.Internal.Utilities;
using ArcGIS.Desktop.DefenseMapping.Internal.Resources;
using ArcGIS.Desktop.DefenseMapping.Internal.Tools;
using ArcGIS.Desktop.DefenseMapping.Internal.Core;
using ArcGIS.Desktop.DefenseMapping.Internal.Models;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Utilities;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.DefenseMapping.Internal.ViewModels
{
  internal class GeoNameToFeatureViewModel : BaseSelectToolViewModel
  {
    /// <summary>
    /// SetError maps each state to a message severity, and DefaultErrorString gives each one a
    /// default text; eOk is the only state that clears HasWarning.
    /// </summary>
    private enum EnumError
    {
      eOk = 0,
      eOperationFailed,
      eTuneSelection,
      eWarning,
      eValidationError,
      eInfo
    };

    GeoNameToFeatureSettings _geoNameToFeatureModel = new GeoNameToFeatureSettings();

    public GeoNameToFeatureViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
    {
      // The settings are loaded as soon as the view model is built, before any open checks them
      // for errors.
      GeoNameToFeatureSettings.Load();
      ToolID = "esri_defensemapping_geonametofeature";       
    }
    public GeoNameToFeatureSettings GeoNameToFeatureSettings
    {
      get { return _geoNameToFeatureModel; }
    }

    private bool _hasWarning = true;

    public bool HasWarning
    {
      get { return _hasWarning; }
      set
      { SetProperty(ref _hasWarning, value, () => HasWarning); }
    }

    private string _geoNameErrorMessage = string.Empty;

    public string GeoNameErrorMessage
    {
      get { return _geoNameErrorMessage; }
      set
      { SetProperty(ref _geoNameErrorMessage, value, () => GeoNameErrorMessage); }
    }

    private MessageType _errorMessageType = MessageType.Information;
    public MessageType ErrorMessageType
    {
      get { return _errorMessageType; }
      set
      { SetProperty(ref _errorMessageType, value, () => ErrorMessageType); }
    }

    private bool _hasCompleted = false;
    public bool HasCompleted
    {
      get { return _hasCompleted; }
      set
      { SetProperty(ref _hasCompleted, value, () => HasCompleted); }
    }

    /// <summary>
    /// UpdateToolState recomputes these on every selection change, and CanExecute and
    /// DefaultErrorString read them.
    /// </summary>
    bool HasOneSourceFeature = false;
    bool HasOneOrMoreTargetFeatures = false;
    public override async System.Threading.Tasks.Task OpenAsync()
    {
      // The state is computed before subscribing, so the first message reflects the selection
      // already on the map.
      await UpdateToolState();

      GeoNameToFeatureSettings.ErrorsChanged += SettingsErrorHandler;

      await base.OpenAsync();
            
    }   

    public override Task CloseAsync()
    {
      // This unsubscription pairs with the subscription in OpenAsync, so reopening the panel
      // doesn't attach the handler a second time.
      GeoNameToFeatureSettings.ErrorsChanged -= SettingsErrorHandler;
      return base.CloseAsync();
    }

    public bool CanExecute
    {
      get
      {
        // Needs exactly one source feature, at least one target feature and settings with no
        // validation errors.
        return ((HasOneSourceFeature && HasOneOrMoreTargetFeatures) && !GeoNameToFeatureSettings.HasErrors);
      }
    }

    private ICommand _executeGeoNameToFeatureCommand;

    public ICommand ExecuteGeoNameToFeatureCommand
    {
      get
      {
        return _executeGeoNameToFeatureCommand ??
                  (_executeGeoNameToFeatureCommand = new RelayCommand(async () => await OnExecuteCommand(), true));
      }
    }

    private async Task OnExecuteCommand()
    {
      try
      {
        // The map tool is made current first if another tool is active, because Execute is called
        // on the active tool instance.
        if (!"esri_defensemapping_geonametofeature".Equals(FrameworkApplication.CurrentTool, StringComparison.OrdinalIgnoreCase))
        {
          await FrameworkApplication.SetCurrentToolAsync("esri_defensemapping_geonametofeature");
        }

        var activeTool = FrameworkApplication.ActiveTool as GeonameToFeatureMapTool;

        if (activeTool == null)
        {
          // If the active tool isn't the geoname tool, the command ends without a message or
          // notification.
          return;
        }

        string endMessage;

        var succeeded = await activeTool.Execute();

        if (succeeded)
        {
          endMessage = GeoNameToFeatureRes.UFI2NFIString4;
          // SetError runs before HasCompleted is set. With eOk it leaves HasCompleted alone, while
          // any other state would reset it to false.
          SetError(EnumError.eOk);
          HasCompleted = true;
        }
        else
        {
          endMessage = GeoNameToFeatureRes.UFI2NFIString5;
          HasCompleted = false;
          SetError(EnumError.eOperationFailed, endMessage);
        }

        Utils.AddNotification(GeoNameToFeatureRes.UFI2NFICaption, endMessage, "Geoname_to_Features32");
      }
      catch (Exception exc)
      {
        // Failures are logged and reported through the status message and a notification.
        EventLog.Write(EventLog.EventType.Error, string.Format("Error executing GeonameToFeature: {0}", exc.Message), false);
        SetError(EnumError.eOperationFailed, GeoNameToFeatureRes.UFI2NFIString5);
        Utils.AddNotification(GeoNameToFeatureRes.UFI2NFICaption, GeoNameToFeatureRes.UFI2NFIString5, "Geoname_to_Features32");
      }   
    }

    private string DefaultErrorString(EnumError errorType)
    {
      switch (errorType)
      {
        case EnumError.eOperationFailed:
          return GeoNameToFeatureRes.DefaultErrorMessage;
        
        // Picks the message by which of the two selection flags is missing. When both are present,
        // it reports the selection as complete.
        case EnumError.eTuneSelection:
          {
            if (!HasOneSourceFeature)
            {
              if (!HasOneOrMoreTargetFeatures)
              {
                return GeoNameToFeatureRes.MakeSourceAndTargetSelection;
              }
              else
              {
                return GeoNameToFeatureRes.MakeSourceSelection;
              }
            }
            else
            {
              if (!HasOneOrMoreTargetFeatures)
              {
                return GeoNameToFeatureRes.MakeTargetSelection;
              }
              else
              {
                return GeoNameToFeatureRes.SelectionComplete;
              }
            }           
          }
        case EnumError.eValidationError:
          return GeoNameToFeatureSettings.GetValidationErrorString();        
        // eOk, eWarning and eInfo have no default text, so they show an empty message unless a
        // reason is passed.
        default:
          return "";
      }
    }

    private bool SetError(EnumError id, string reason = null)
    {
      switch (id)
      {
        case EnumError.eInfo:
        case EnumError.eTuneSelection:
          ErrorMessageType = MessageType.Information;
          break;
        case EnumError.eWarning:
        case EnumError.eValidationError:
          ErrorMessageType = MessageType.Warning;
          break;
        case EnumError.eOperationFailed:
          ErrorMessageType = MessageType.Error;
          break;
        // eOk keeps the previous severity; only the message text and the flags change.
        default: //eOk
          break;
      }      

      GeoNameErrorMessage = reason ?? DefaultErrorString(id);

      // Every state other than eOk shows the message and clears HasCompleted.
      HasWarning = id != EnumError.eOk;             

      if (HasWarning) HasCompleted = false;

      NotifyPropertyChanged(() => CanExecute);

      return false;
    }

    private Task UpdateToolState(Dictionary<MapMember, List<long>> selection = null)
    {      
      // The active map is read on the calling thread before QueuedTask.Run; the selection and
      // layer schemas are then read inside the queued task.
      var myMap = MapView.Active?.Map;

      return QueuedTask.Run(() =>
      {
        var count = myMap?.SelectionCount ?? 0;
        if (count < 1)
        {
          HasOneSourceFeature = false;
          HasOneOrMoreTargetFeatures = false;
          SetError(EnumError.eTuneSelection);
          return;
        }

        var geoNameFieldList = new List<string>()
            {
              "UFI",
              "UNI"
            };
        // A selection passed in from the event is used as is; otherwise the map's current
        // selection is read.
        selection = selection ?? myMap?.GetSelection()?.ToDictionary();

        // Only feature layers that have the geoname fields count toward sources, so features in
        // other layers can only be targets.
        var geonamesFiltered = selection.Where(f => ((f.Key is FeatureLayer) && HasGeonameFields(f.Key as FeatureLayer, geoNameFieldList)));
        var sourceFeaturesCount = GetFeatureCountTotal(geonamesFiltered);
        if (sourceFeaturesCount == 1)
        {
          HasOneSourceFeature = true;
        }
        else
        {
          HasOneSourceFeature = false;
        }

        // Worked cases: one feature selected in a geoname layer gives source true and target false
        // (MakeTargetSelection). One geoname feature plus one other feature sets both flags true.
        // A single feature outside geoname layers gives source false and target true
        // (MakeSourceSelection).
        if (count > 1)
        {
          //Any selection greater than 1 will make the source and target features greater than 1
          HasOneOrMoreTargetFeatures = true;
        }
        else if (count == 1)
        {
          if (sourceFeaturesCount == 1)
          {
            HasOneOrMoreTargetFeatures = false;
          }
          else
          {
            HasOneOrMoreTargetFeatures = true;
          }
        }

        EnumError newState = (HasOneOrMoreTargetFeatures && HasOneSourceFeature) ? (GeoNameToFeatureSettings.HasErrors ? EnumError.eValidationError : EnumError.eOk) : EnumError.eTuneSelection;

        // For example, two features selected in geoname layers give a source count of 2, so the
        // multiple-sources warning replaces the general selection prompt.
        if ((newState == EnumError.eTuneSelection) && (sourceFeaturesCount > 1))
        {
          // More than 1 Source feature is selected, so we show a warning.
          SetError(EnumError.eWarning, GeoNameToFeatureRes.WarningMultipleSourceFeaturesSelected);
        }
        else
        {
          SetError(newState);
        }
      });

    }   

    /// <summary>
    /// Adds up the object ID counts across the given layers; an empty sequence gives 0.
    /// </summary>
    private long GetFeatureCountTotal(IEnumerable<KeyValuePair<MapMember, List<long>>> ekvp)
    {
      long totalCount = 0;
      foreach (var entry in ekvp)
      {
        totalCount += entry.Value.Count();
      }
      return totalCount;
    }
    private static bool HasGeonameFields(FeatureLayer layer, List<string> fieldNames)
    {
      using (var featureClass = layer.GetFeatureClass())
      using (var definition = featureClass.GetDefinition())
      {
        // Returns true when more than one field matches the listed names (ignoring case), which
        // here means both UFI and UNI are present. The using blocks dispose the feature class and
        // its definition.
        return definition.GetFields().Count(a => fieldNames.Contains(a.Name, StringComparer.OrdinalIgnoreCase)) > 1;
      }
    }
    private void SettingsErrorHandler(object sender, DataErrorsChangedEventArgs args)
    {
      if (GeoNameToFeatureSettings.HasErrors)
      {
        SetError(EnumError.eValidationError);
      }
      else
      {
        // When the settings become valid again, the selection-based message is shown instead of
        // the eOk state.
        SetError(EnumError.eTuneSelection);
      }
    }

    protected async override Task OnSelectionChanged(MapSelectionChangedEventArgs args)
    {
      await base.OnSelectionChanged(args);
      // The base handler runs first, and the event's own selection is then passed in, so the map
      // isn't queried a second time.
      await UpdateToolState(args.Selection.ToDictionary());
    }

  }
}
