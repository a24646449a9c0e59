/*
 * Drives a map selection tool that takes one selected feature from a layer carrying UFI and UNI
 * fields as the source and the remaining selected features as targets. It keeps a status message,
 * its severity and the completion flag in step with the selection and with validation errors in
 * the settings. The source and target flags are recomputed when the pane opens and on every
 * selection change, and CanExecute combines them with the settings' error state. Running the
 * command makes the matching map tool current, executes it, and posts a notification with the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.DefenseMapping.Utilities;
using ArcGIS.Desktop.DefenseMapping.Resources;
using ArcGIS.Desktop.DefenseMapping.Models;
using ArcGIS.Desktop.DefenseMapping.Tools;
using ArcGIS.Desktop.Internal.Geodatabase.UI;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
  class GeoNameToFeatureViewModel : BaseSelectToolViewModel
  {
    /// <summary>
    /// Both flags are written only by UpdateToolState and read by CanExecute, DefaultErrorString
    /// and SetError.
    /// </summary>
    private bool HasOneSourceFeature = false;
    private bool HasOneOrMoreTargetFeatures = false;

    private bool _hasCompleted = false;

    private RelayCommand _executeGeoNameToFeatureCommand;

    private GeoNameToFeatureSettings _geoNameToFeatureModel = new GeoNameToFeatureSettings();

    /// <summary>
    /// Starts true, so a warning shows until the first SetError(eOk).
    /// </summary>
    private bool _hasWarning = true;
    private string _geoNameErrorMessage = string.Empty;
    private MessageType _errorMessageType = MessageType.Info;

    public GeoNameToFeatureViewModel(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
    {

      // The property returns the instance created by the field initializer, which already exists
      // when the constructor body runs.
      GeoNameToFeatureSettings.Load();

      ToolID = "esri_defensemapping_geonametofeature";

    }

    public override async Task OpenAsync()
    {
      
      // The state is computed before subscribing to settings errors, so the first message comes
      // from the selection.
      await UpdateToolState();

      GeoNameToFeatureSettings.ErrorsChanged += SettingsErrorHandler;

      await base.OpenAsync();
    }

    public override Task CloseAsync()
    {
      // Unsubscribing here pairs with OpenAsync, so reopening the pane does not attach the handler
      // twice.
      GeoNameToFeatureSettings.ErrorsChanged -= SettingsErrorHandler;
      return base.CloseAsync();
    }

    private async Task OnExecuteCommand()
    {
      try
      {
        // The tool id is compared ignoring case, and the tool is switched only when another tool
        // is current.
        if (!"esri_defensemapping_geonametofeature".Equals(FrameworkApplication.CurrentTool, StringComparison.OrdinalIgnoreCase))
        {
          await FrameworkApplication.SetCurrentToolAsync("esri_defensemapping_geonametofeature");
        }

        var geonameToFeatureTool = FrameworkApplication.ActiveTool as GeonameToFeatureMapTool;
        // If the active tool is not the geoname tool, the command ends without a message or a
        // notification.
        if (geonameToFeatureTool == null)
        {
          return;
        }

        string msg;
        if (await geonameToFeatureTool.Execute())
        {
          msg = GeoNameToFeatureRes.UFI2NFIString4;
          // SetError(eOk) clears HasWarning, so setting HasCompleted afterwards is not undone.
          SetError(EnumError.eOk);
          HasCompleted = true; 

        }
        else
        {
          msg = GeoNameToFeatureRes.UFI2NFIString5;
          // The explicit reason replaces the default failure text for eOperationFailed.
          HasCompleted = false;
          SetError(EnumError.eOperationFailed, msg);
        }

        Utils.AddNotification(GeoNameToFeatureRes.UFI2NFICaption, msg, "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Geoname_to_features32.png");


      }
      catch (Exception e)
      {
        // Exceptions are logged only, and nothing is reported to the user.
        EventLog.Write(EventLog.EventType.Error, $"Error executing GeonameToFeature: {e.Message}", false);
      }
    }



    #region Properties 


    public GeoNameToFeatureSettings GeoNameToFeatureSettings => _geoNameToFeatureModel;
    public bool HasWarning
    {
      get => _hasWarning;
      set => SetProperty(ref _hasWarning, value);
    }

    public string GeoNameErrorMessage
    {
      get => _geoNameErrorMessage;
      set => SetProperty(ref _geoNameErrorMessage, value);
    }
    public MessageType ErrorMessageType
    {
      get => _errorMessageType;
      set => SetProperty(ref _errorMessageType, value);
    }

    public bool HasCompleted
    {
      get => _hasCompleted;
      set => SetProperty(ref _hasCompleted, value);
    }

    /// <summary>
    /// A valid selection and no settings errors are both required.
    /// </summary>
    public bool CanExecute =>  (HasOneSourceFeature && HasOneOrMoreTargetFeatures && !GeoNameToFeatureSettings.HasErrors);

    #endregion


    #region ICommands and delegates. 
    public ICommand ExecuteGeoNameToFeatureCommand
    {
      get
      {
        return _executeGeoNameToFeatureCommand ?? (_executeGeoNameToFeatureCommand = new RelayCommand(async () =>
        {
          await OnExecuteCommand();
        }, true));
      }
    }


    #endregion

    #region private methods 


    private string DefaultErrorString(EnumError errorType)
    {
      switch (errorType)
      {
        // The selection message names whatever is still missing; for example, with no source and
        // no targets it asks for both.
        case EnumError.eOperationFailed:
          return GeoNameToFeatureRes.DefaultErrorMessage;
        case EnumError.eTuneSelection:
          if (!HasOneSourceFeature)
          {
            if(!HasOneOrMoreTargetFeatures)
            {
              return GeoNameToFeatureRes.MakeSourceAndTargetSelection;
            } else
            {
              return GeoNameToFeatureRes.MakeSourceSelection;
            }
            
          }
          if (!HasOneOrMoreTargetFeatures)
          {
            return GeoNameToFeatureRes.MakeTargetSelection;
          }
          return GeoNameToFeatureRes.SelectionComplete;
        case EnumError.eValidationError:
          return GeoNameToFeatureSettings.GetValidationErrorString();
        default:
          // eOk, eWarning and eInfo have no default text, so they give an empty message unless a
          // reason is passed.
          return "";

      }


    }

    private bool SetError(EnumError id, string reason = null)
    {

      // eOk sets no severity here, so the previous message type stays.
      switch (id)
      {
        case EnumError.eInfo:
        case EnumError.eTuneSelection:
          ErrorMessageType = MessageType.Info;
          break;
        case EnumError.eWarning:
        case EnumError.eValidationError:
          ErrorMessageType = MessageType.Warning;
          break;
        case EnumError.eOperationFailed:
          ErrorMessageType = MessageType.Error;
          break;

      }


      GeoNameErrorMessage = reason ?? DefaultErrorString(id);

      // Every id other than eOk counts as a warning and clears HasCompleted.
      HasWarning = id != EnumError.eOk;
      if (HasWarning)
      {
        HasCompleted = false;
      }


      //Update the HasValidSelection
      HasValidSelection = (HasOneSourceFeature && HasOneOrMoreTargetFeatures);



      // CanExecute is computed, so its change is raised by hand after the flags and errors are
      // updated.
      NotifyPropertyChanged(() => CanExecute);

      // The return value is always false.
      return false;
    }

    private Task UpdateToolState(Dictionary<MapMember, List<long>> selection = null)
    {
      // The active map is read on the calling thread, before the work is queued.
      var activeMap = MapView.Active?.Map;

      return QueuedTask.Run(() =>
        {

          // The count comes from the map itself, even when an event selection is passed in.
          var selectionCount = activeMap?.SelectionCount ?? 0;

          if (selectionCount < 1)
          {
            HasOneSourceFeature = false;
            HasOneOrMoreTargetFeatures = false;
            SetError(EnumError.eTuneSelection);

            return;
          }

          var geoNameFieldList = new List<string>(){"UFI", "UNI"};

          //Get the map selection if we aren't overriding it with what we got from the selection changed event.
          if (selection == null)
          {
            selection = activeMap?.GetSelection();
          }
          

          // Only feature layers whose field list passes HasGeonameFields count as sources.
          var geonameKVP = from f in selection where (f.Key is FeatureLayer) && HasGeonameFields(f.Key as FeatureLayer, geoNameFieldList) select f;

          var selectedGeonameFeaturesTotal = GetFeatureCountTotal(geonameKVP);


          if (selectedGeonameFeaturesTotal == 1)
          {
            HasOneSourceFeature = true;
          }
          else
          {
            HasOneSourceFeature = false;
          }



          // Any selection of two or more features counts as having targets. A single feature
          // counts as a target only when it is not the one geoname feature.
          if (selectionCount > 1)
          {
            HasOneOrMoreTargetFeatures = true;
          }
          else if (selectionCount == 1)
          {
            if (selectedGeonameFeaturesTotal == 1)
            {
              HasOneOrMoreTargetFeatures = false;
            }
            else
            {
              HasOneOrMoreTargetFeatures = true;
            }
          }



          // For example, one geoname feature plus three others gives a total of 1 and a count of
          // 4, so the result is eOk.
          var errorState = HasOneOrMoreTargetFeatures && HasOneSourceFeature ? EnumError.eOk : EnumError.eTuneSelection;

          // For example, two geoname features give a total of 2, so there is no source. The flags
          // fail, and this specific warning is shown instead of the generic selection prompt.
          if (errorState == EnumError.eTuneSelection && selectedGeonameFeaturesTotal > 1)
          {
            SetError(EnumError.eWarning, GeoNameToFeatureRes.WarningMultipleSourceFeaturesSelected);
          }
          else
          {
            SetError(errorState);
          }




        }
      );
    }


    /// <summary>
    /// Adds up the object id lists of the given layers, and gives 0 for an empty sequence.
    /// </summary>
    private long GetFeatureCountTotal(IEnumerable<KeyValuePair<MapMember, List<long>>> ekvp)
    {

      long total = 0;
      foreach (var l in ekvp) {
        total += l.Value.Count();
      }
      return total;
    }

    private static bool HasGeonameFields(FeatureLayer layer, List<string> fieldNames)
    {
      using (var featureClass = layer.GetFeatureClass())
      using (var definition = featureClass.GetDefinition())
      {
        // True only when more than one field is named UFI or UNI, ignoring case.
        return definition.GetFields().Count(a => fieldNames.Contains(a.Name, StringComparer.OrdinalIgnoreCase)) > 1;
      }
    }


    private void SettingsErrorHandler(object sender, DataErrorsChangedEventArgs args)
    {
      if (GeoNameToFeatureSettings.HasErrors)
      {

        // Show warning
        SetError(EnumError.eValidationError);
      }
      else
      {
        // Clear warning
        SetError(EnumError.eTuneSelection);
      }
    }

    protected override async Task OnSelectionChanged(MapSelectionChangedEventArgs args)
    {

      // The base handler runs first, and then the flags are recomputed from the event's selection
      // rather than by querying the map again.
      await base.OnSelectionChanged(args);

      await UpdateToolState(args.Selection);




    }
    #endregion



    #region Private enums 
    private enum EnumError
    {
      /// <summary>
      /// Only eOk clears the warning state; every other value keeps HasWarning true.
      /// </summary>
      eOk = 0,
      eOperationFailed,
      eTuneSelection,
      eWarning,
      eValidationError,
      eInfo


    }
    #endregion
  }
}
