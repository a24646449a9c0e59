/*
 * Wraps one raster function history record from a native interop object so the project history
 * view can show it, refresh it and act on it. The constructor copies the record's type, status,
 * times and description. InitializeAsync then loads environments (remote jobs only) and messages,
 * and RefreshAsync re-reads single properties when the native side reports a change. Messages,
 * environments and end time are cached in fields, and HistoryContentFormatter reads them when
 * building the flow document. The user actions are double-click to edit the function template,
 * cancel, and add output to a map. These branch on whether the job ran remotely on a portal or
 * locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Windows.Documents;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  internal class RFxHistoryItem : HistoryItem
  {
    private IRFxHistoryItemInterop _rfxHistoryItem;
    private IProjectHistoryControl _parent;
    private List<IGPMessage> _messages;
    private IReadOnlyDictionary<string, string> _environments;
    private DateTime _endTime = DateTime.MinValue;

    /// <summary>
    /// A null interop object still produces an item, with a null ID and name passed to the base
    /// class. Every member below checks for that and returns early.
    /// </summary>
    public RFxHistoryItem(IProjectHistoryControl parent, IRFxHistoryItemInterop rfxHistoryItem)
      : base(parent, (rfxHistoryItem != null) ? rfxHistoryItem.GetID() : null,
                     (rfxHistoryItem != null) ? rfxHistoryItem.GetName() : null)
    {
      _rfxHistoryItem = rfxHistoryItem;
      _parent = parent;

      if (_rfxHistoryItem != null)
      {
        _type = _rfxHistoryItem.GetType();
        Status = _rfxHistoryItem.GetStatus();
        // The interop times are UTC tick counts and are converted to local time for display.
        // EndTime keeps DateTime.MinValue when there is no interop object.
        _startTime = new DateTime(_rfxHistoryItem.GetStartTime(), DateTimeKind.Utc).ToLocalTime();
        _endTime   = new DateTime(_rfxHistoryItem.GetEndTime(), DateTimeKind.Utc).ToLocalTime();
        Description = _rfxHistoryItem.GetDescription();

        if(!string.IsNullOrEmpty(RemoteJobID) && Status == esriHistoryItemStatus.esriJobExecuting)
        {
          //this is for polling scenario,
          //have to force dirty here, 
          //because the message has been updated to the job id in back-end, but not dirty,
          //so if you restart app pre, then come back to the item, it will not be updated.
          //this code has to be before the next, 
          //so that the refresh can retrieve the right message.
          RFxHistoryManager.SetDirty();
        }
      }
    }

    internal IProjectHistoryControl Parent { get { return _parent; } }

    /// <summary>
    /// The flow document is built from this item's cached messages and environments, so
    /// RefreshContent should follow any change to them.
    /// </summary>
    protected internal override void OnMakeContent(object flowdoc)
    {
      HistoryContentFormatter.Convert(flowdoc as FlowDocument, this);
    }

    internal async Task OnDoubleClickAsync()
    {
      if (_rfxHistoryItem == null)
        return;
      try
      {
        // The editor gets a copy under a random temp name, with dots replaced by underscores and
        // an .rft.xml suffix, so the recorded template path is not handed to the editor. The copy
        // overwrites any same-named file.
        string tempFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName().Replace(".", "_") + ".rft.xml");
        File.Copy(_rfxHistoryItem.GetRFTPath(), tempFilePath, true);
        RasterFunctionItem item = new RasterFunctionItem(tempFilePath, _rfxHistoryItem.GetPortalInfo());
        //
        // launch raster function editor form
        // 
        await DataSourcesRasterModule.ShowRFxPropertiesEditor(item);
      }
      catch (Exception e)
      {
        // Errors from copying or opening the editor are logged rather than thrown, so a missing
        // template file does not break the history view.
        OrthoUtils.ProcessException(nameof(RFxHistoryItem), nameof(OnDoubleClickAsync), e);
      }
    }

    /// <summary>
    /// Call this after construction to fill Environments and Messages. Both stay null until then.
    /// </summary>
    internal async Task InitializeAsync()
    {
      if (_rfxHistoryItem == null)
        return;
      if (_rfxHistoryItem.GetType() == esriHistoryItemType.esriRemoteRasterJob)
        await ProcessEnvironmentsAsync();
      await ProcessMessagesAsync();
    }
    /// <summary>
    /// This is true for any status whose numeric value is below esriJobSkipped, which relies on the
    /// enum's ordering to place in-progress states before the finished ones.
    /// </summary>
    public override bool ShowProgress { get { return (int)Status < (int)esriHistoryItemStatus.esriJobSkipped; } }

    public override DateTime EndTime { get { return _endTime; } }

    internal List<IGPMessage> Messages
    {
      get
      {
        return _messages;
      }
      set { _messages = value; }
    }

    /// <summary>
    /// The values in pUpdatedProps are ignored; only the keys are used, and each changed field is
    /// re-read from the interop object. For example, a set containing "status" and "endTime"
    /// updates both fields, raises two notifications and then refreshes the content once.
    /// </summary>
    internal async Task RefreshAsync(INativePropertySet pUpdatedProps)
    {
      if (_rfxHistoryItem == null || pUpdatedProps == null)
        return;
      int propertyCount = pUpdatedProps.Count();
      for (int index = 0; index < propertyCount; ++index)
      {
        string key;
        object val;
        pUpdatedProps.GetKeyValue(index, out key, out val);
        switch (key)
        {
          case "status":
          {
            esriHistoryItemStatus status = _rfxHistoryItem.GetStatus();
            // ShowProgress depends on Status, so its change is raised by hand whenever the status
            // actually differs.
            if (Status != status)
            {
              Status = status;
              NotifyPropertyChanged("ShowProgress");
            }
          }
            break;
          case "endTime":
            _endTime = new DateTime(_rfxHistoryItem.GetEndTime(), DateTimeKind.Utc).ToLocalTime();
            NotifyPropertyChanged("EndTime");
            break;
          // When both message keys arrive in one update, the messages are rebuilt twice.
          case "validationMessages":
          case "remoteJobStateInfo":
            await ProcessMessagesAsync();
            break;
          default:
            // Unrecognised keys are skipped. RefreshContent still runs after the loop even when no
            // key matched.
            continue;
        }
      }
      RefreshContent();
    }

    internal IReadOnlyDictionary<string, string> Environments
    {
      get { return _environments; }
    }

    private async Task ProcessEnvironmentsAsync()
    {
      // Maps environment JSON keys to localized display names. Only keys listed here are shown,
      // and nested keys such as xmin are looked up in the same table.
      Dictionary<string, string> displayNameLookup = new Dictionary<string, string>()
      {
        {"outSR", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RasterAnalysisEnvCoordSys },
        {"extent", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RasterAnalysisEnvExtent },
        {"snapRaster", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RasterAnalysisEnvSnapRaster },
        {"cellSize", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RasterAnalysisEnvCellsize },
        {"resamplingMethod", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RasterAnalysisEnvResampling },
        {"xmin", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.XMinTT },
        {"xmax", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.XMaxTT },
        {"ymin", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.YMinTT },
        {"ymax", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.YMaxTT },
        {"spatialReference", ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.CoordinateSystem }
      };

      try
      {
        var portalInfoProps = _rfxHistoryItem.GetPortalInfo();
        if (portalInfoProps == null)
          return;
        // Environments come from the portal info's EnvironmentsInfoJSON entry. A missing or empty
        // entry leaves _environments unchanged.
        string environments = portalInfoProps.GetValue("EnvironmentsInfoJSON") as string;
        if (string.IsNullOrEmpty(environments))
          return;
        var environmentValues = environments.DeserializeJSONObject<Dictionary<string, object>>();
        Dictionary<string, string> displayableEnvironments = new Dictionary<string, string>();
        foreach (var pair in environmentValues)
        {
          if (displayNameLookup.ContainsKey(pair.Key))
          {
            string vString = await BuildDictStringheirarchy(pair.Value);
            displayableEnvironments.Add(displayNameLookup[pair.Key], vString);
          }
        }
        // Assigned only after every entry is formatted, so an exception part-way through keeps the
        // earlier value, which is null on the first run.
        _environments = displayableEnvironments;
      }
      catch(Exception e)
      {
        OrthoUtils.ProcessException(nameof(RFxHistoryItem), nameof(ProcessEnvironmentsAsync), e);
      }

      // Recursively formats one environment value. A nested dictionary becomes lines of "display
      // name : value" for its recognised keys, and anything else uses ToString. For example,
      // {"xmin": 0, "ymax": 5} yields the XMinTT text, " : 0", a newline, then the YMaxTT text, "
      // : 5" and a newline.
      async Task<string> BuildDictStringheirarchy(object valueObj)
      {
        // Environment values may be hierarchical. Currently this is used to show spatialreference as a string. Build more generalized later.
        // Currently built to work with cellSize and snapRaster, outputExtent environments.
        Dictionary<string, object> valueSet = valueObj as Dictionary<string, object>;
        if (valueSet != null)
        {
          string vString = "";
          foreach (KeyValuePair<string, object> rec in valueSet)
          {
            if (rec.Key == "wkid")
            {
              // The spatial reference is built on the QueuedTask thread, and its WKT replaces
              // whatever text has been built so far for this dictionary.
              SpatialReference spatialReference = await QueuedTask.Run(() =>
              {
                return SpatialReferenceBuilder.CreateSpatialReference((int)rec.Value);
              });
              vString = spatialReference?.Wkt;
            }
            if (displayNameLookup.ContainsKey(rec.Key))
            {
              vString = vString + $"{displayNameLookup[rec.Key]}" + " : " + $"{await BuildDictStringheirarchy(rec.Value)}";
              if (!string.IsNullOrEmpty(vString))
                vString += "\n";
            }
            // A one-entry dictionary whose key is neither "wkid" nor in the lookup falls back to
            // the entry's value text.
            if (string.IsNullOrEmpty(vString) && valueSet.Count == 1)
              vString = rec.Value.ToString();
          }
          return vString;
        }
        else
        {
          return valueObj.ToString();
        }
      }
    }
    
    /// <summary>
    /// Rebuilds _messages on the QueuedTask thread: validation messages first as warnings, then any
    /// messages from the remote job state. If deserialization throws, the previous list stays in
    /// place.
    /// </summary>
    private Task ProcessMessagesAsync()
    {
      if (_rfxHistoryItem == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        try
        {
          RasterAnalysisJobStateInfo jobStateInfo = null;
          // "validationMessages"
          string[] validationMessages = _rfxHistoryItem.GetValidationMessages().DeserializeJSONArrayOfValues<string>();
          // "remoteJobStateInfo"
          jobStateInfo = _rfxHistoryItem.GetRemoteJobStateInfo().DeserializeJSONObject<RasterAnalysisJobStateInfo>();

          // add validation mesages
          _messages = new List<IGPMessage>();
          // A record with no validation messages or no job state adds nothing from that source, so
          // the list can end up empty.
          if (validationMessages != null)
          {
            foreach (string message in validationMessages)
            {
              _messages.Add(
                new RasterAnalysisJobMessage()
                {
                  Type = GPMessageType.esriGPMessageTypeWarning,
                  Text = message
                });
            }
          }
          // add messages returned from service
          if (jobStateInfo != null && jobStateInfo.Messages != null)
            _messages.AddRange(jobStateInfo.Messages);
        }
        catch (Exception e)
        {
          OrthoUtils.ProcessException(nameof(RFxHistoryItem), nameof(ProcessMessagesAsync), e);
        }
      }
      );
    }

    /// <summary>
    /// This is empty when there is no interop object. The constructor and CanPollForStatus treat an
    /// empty ID as a job that cannot be polled.
    /// </summary>
    internal string RemoteJobID
    {
      get
      {
        if (_rfxHistoryItem == null)
          return string.Empty;
        return _rfxHistoryItem.GetRemoteJobID();
      }
    }

    private string GetPortalURL()
    {
      if (_rfxHistoryItem == null)
        return string.Empty;
      INativePropertySet pNPS = _rfxHistoryItem.GetPortalInfo();
      if (pNPS != null && pNPS.ContainsKey("PortalURL"))
        return pNPS.GetValue("PortalURL") as string;
      return string.Empty;
    }

    /// <summary>
    /// Polling is allowed only for a remote job that is still below esriJobSkipped, has a job ID,
    /// and was submitted to the currently active portal, with URLs compared case-insensitively.
    /// </summary>
    internal bool CanPollForStatus(string activePortalURL)
    {
      if (_rfxHistoryItem == null)
        return false;
      return (Type == esriHistoryItemType.esriRemoteRasterJob
               && Status < esriHistoryItemStatus.esriJobSkipped
               && !string.IsNullOrEmpty(RemoteJobID)
               && (string.Compare(GetPortalURL(), activePortalURL, true) == 0)
               );
    }

    public bool IsCanceling { get; private set; }

    /// <summary>
    /// OnCancel is async void, but CancelJobAsync catches its own exceptions, so nothing escapes
    /// the event.
    /// </summary>
    protected override async void OnCancel()
    {
      await CancelJobAsync();
    }

    internal async Task CancelJobAsync()
    {
      if (_rfxHistoryItem == null)
        return;
      try
      {
        // IsCanceling stays true for the whole cancel call, and the finally block resets it even
        // when cancelling fails.
        IsCanceling = true;
        // A remote job is cancelled on the service by its remote ID together with its history ID.
        // A local job cancels the shared history progressor instead.
        if (Type == esriHistoryItemType.esriRemoteRasterJob)
          await DataSourcesRasterModule.CancelRasterAnalysisJobAsync(_rfxHistoryItem.GetRemoteJobID(), _rfxHistoryItem.GetID());
        else
          RFxHistoryManager.CancelProgressor();
      }
      catch (Exception e)
      {
        OrthoUtils.ProcessException(nameof(RFxHistoryItem), nameof(CancelJobAsync), e);
      }
      finally
      {
        IsCanceling = false;
      }
    }

    /// <summary>
    /// This does nothing before messages are loaded. The added warning is lost the next time
    /// ProcessMessagesAsync rebuilds the list.
    /// </summary>
    internal void LogPortalChangedWarning()
    {
      if (Messages == null)
        return;
      Messages.Add(new RasterAnalysisJobMessage()
      {
        Type = GPMessageType.esriGPMessageTypeWarning,
        Text = ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.PollingStoppedWarningMsg
      });
      RefreshContent();
    }

    internal async Task AddOutputToMapAsync(bool newMap = false)
    {
      if (_rfxHistoryItem == null)
        return;
      int rep_id = Project.Current.GetID();
      // The target is the active view's map, or a newly created map when newMap is set. If the
      // mapping mediator is unavailable, it falls back to the active map.
      string mapURI = MapView.Active?.Map?.URI;
      if (newMap)
      {
        if ((DataSourcesRasterModule.MappingInternal is IInternalMappingItemInfo mediator))
        {
          ArcGIS.Core.CIM.MapType mapType = ArcGIS.Core.CIM.MapType.Map;
          ArcGIS.Core.CIM.MapViewingMode mapSurfaceType = ArcGIS.Core.CIM.MapViewingMode.Map;
          var createdMap = await mediator.OpenCreateNewMapAsync(mapType, mapSurfaceType);
          mapURI = createdMap.URI;
        }
      }
      // Without a valid project ID or a target map, it returns silently.
      if ((rep_id < 0) || string.IsNullOrEmpty(mapURI))
        return;
      try
      {
        if (Type == esriHistoryItemType.esriRemoteRasterJob)
        {
          string activePortalURL = await SignOn.GetActivePortalAsync();
          bool jobSucceeded = false;
          // Remote output is added only when the item belongs to the active portal and the service
          // reports the job as succeeded. Otherwise it returns without a message.
          if (string.Compare(GetPortalURL(), activePortalURL, true) == 0)
            jobSucceeded = (await DataSourcesRasterModule.GetRasterAnalysisJobStatusAsync(RemoteJobID)) == esriOnlineRasterAnalysisJobStatus.esriORAJobSucceeded;
          if (!jobSucceeded)
            return;
          INativePropertySet pNPS = _rfxHistoryItem.GetPortalInfo();
          if (pNPS == null)
            return;
          // The job's result image service URL is read from the portal info through an observable
          // wrapper, which the using block disposes.
          using (ObservableNativePSWrapper portalInfoProps = pNPS.MakeObservable(ONPSWSyncMode.Implicit))
          {
            await DataSourcesRasterModule.AddJobResultServiceToMapAsync(
                                        rep_id, mapURI, portalInfoProps["ImageServiceURL"] as string);
            return;
          }
        }
        // else...esriHistoryItemType.esriLocalRasterJob
        string rft = File.ReadAllText(_rfxHistoryItem.GetRFTPath());
        // A local job re-opens its recorded function template on the target map under the history
        // item's name.
        await DataSourcesRasterModule.OpenReadyMadeRFTAsync(
          rep_id, mapURI, rft, _rfxHistoryItem.GetName(), false, null, CancelableProgressor.None);
      }
      catch (Exception e)
      {
        OrthoUtils.ProcessException(nameof(RFxHistoryItem), nameof(AddOutputToMapAsync), e);
        MessageBox.Show(ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.RAFailedToAddOutputToView);
      }
    }
  }
}
