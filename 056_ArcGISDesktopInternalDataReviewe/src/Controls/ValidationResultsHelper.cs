/*
 * Tracks the session's data-check runs through one shared instance and exposes them to the UI as a
 * gallery. Each run is a ValidationResultItemViewModel, found either by execution ID or by the
 * native handle the rules engine reports. Engine callbacks for a handle may arrive before
 * AddExecution registers it, so both paths create the view model on demand. The full history is
 * kept newest first, and the gallery holds a leading slice of it that is trimmed as runs are
 * added. Engine callbacks are re-posted to the UI dispatcher and list changes happen under a lock
 * on the gallery, while project and map events cancel runs and drop finished entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceContracts;
using ReviewerRulesRes = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes;
using Utilities = ArcGIS.Desktop.Internal.DataReviewer.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  sealed internal class ValidationResultsHelper : PropertyChangedBase, IRulesProgressCallback, IRulesExecutionCallback
  {
    private static ValidationResultsHelper _instance;
    public static ValidationResultsHelper Instance
    {
      get
      {
        // Built lazily on first access, and construction subscribes to project and map events.
        return LazyInitializer.EnsureInitialized(ref _instance, () => new ValidationResultsHelper());
      }
    }

    /// <summary>
    /// The shown gallery, a leading prefix of _allValidationResults, newest first. It is also the
    /// lock object for both lists.
    /// </summary>
    private readonly System.Collections.ObjectModel.ObservableCollection<ValidationResultItemViewModel> 
      _validationResultGalleries = [];

    /// <summary>
    /// Every tracked run, newest first, including runs not currently shown in the gallery.
    /// </summary>
    private readonly List<ValidationResultItemViewModel> _allValidationResults = [];
    /// <summary>
    /// The rule that started each execution, used later to reopen or export it and to add error
    /// layers for it.
    /// </summary>
    private readonly Dictionary<string, RunDataCheckRule> _validationResultsByID = [];

    private readonly Dictionary<string, nint> _pointerToExecutionId = [];
    /// <summary>
    /// Keyed by native run handle, so whichever of AddExecution or an engine callback comes first
    /// creates the view model and the other reuses it.
    /// </summary>
    private readonly ConcurrentDictionary<nint, ValidationResultItemViewModel> 
      _pointerToValidationResult = [];

    private ValidationResultsHelper()
    {
      ProjectClosedEvent.Subscribe(OnProjectClosed);
      MapRemovingInternalEvent.Subscribe(OnMapRemoved);
      ProjectOpenedEvent.Subscribe(OnProjectOpened);
      MapClosedEvent.Subscribe(OnMapClosed);

      ShowAll = new RelayCommand(() =>
        {
          if (CanShowAll)
          {
            lock (_validationResultGalleries)
            {
              // Appends the entries the gallery lacks from further down the full list, which
              // relies on the gallery being its leading prefix. With 10 shown and 14 tracked,
              // indexes 10 to 13 are appended.
              for (var i = _validationResultGalleries.Count; i < _allValidationResults.Count; i++)
              {
                _validationResultGalleries.Add(_allValidationResults[i]);
              }
            }
          }
        }, true);
      
      // CanShowAll depends on the gallery count, so every gallery change re-raises it.
      _validationResultGalleries.CollectionChanged +=
        (_, _) =>
        {
          NotifyPropertyChanged(nameof(CanShowAll));
        };
    }

    // RunCheck is not thread safe. So we need to know if any available 
    public bool ValidationIsBusy => _allValidationResults.Any(x => !x.IsCompleted);

    public IEnumerable<ValidationResultItemViewModel> ValidationResultGalleries => _validationResultGalleries;

    public bool CanShowAll => _validationResultGalleries.Count < _allValidationResults.Count;

    public ICommand ShowAll { get; }

    public void ResetValidationResultList()
    {
      // Trims the gallery back to its five newest entries. The full list is untouched, so ShowAll
      // can bring the rest back.
      lock (_validationResultGalleries)
      {
        // Keeps the first 5 valdiation primarily used for restting the Data Reviewer tab. 
        for (var i = _validationResultGalleries.Count - 1; i >= 5; i--)
        {
          _validationResultGalleries.RemoveAt(i);
        }
      }
    }

    public void AddExecution(IntPtr handler, string executionID, RunDataCheckRule rule, string mapURL, string runName)
    {
      // Off the UI thread, the call is re-posted to the dispatcher with the same arguments and
      // returns at once.
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(AddExecution, handler, executionID, rule, mapURL, runName);
        return;
      }

      // Dictionary.Add throws on a repeated execution ID before any view model is touched.
      _validationResultsByID.Add(executionID, rule);
      _pointerToExecutionId.Add(executionID, handler);

      // A progress or start callback may already have created the view model for this handle; it
      // is reused here and given its name, ID and map view.
      var vr = _pointerToValidationResult.GetOrAdd(handler, CreateValidationResultItemViewModel);

      vr.Name = runName;
      vr.ExecutionID = executionID;
      vr.SourceMapView = ReviewerRulesUtilities.FindMapView(mapURL, out _);

      lock (_validationResultGalleries)
      {
        _allValidationResults.Insert(0, vr);
        _validationResultGalleries.Insert(0, vr);

        // The gallery is capped at 10 entries, and above 5 any trailing completed runs are also
        // dropped. With 10 shown and the last two completed, adding a run gives 11, the cap cuts
        // it to 10, and the completed-tail rule leaves 9.
        while (_validationResultGalleries.Count > 10)
        {
          _validationResultGalleries.RemoveAt(_validationResultGalleries.Count - 1);
        }

        while (_validationResultGalleries.Count > 5 && _validationResultGalleries[^1].IsCompleted)
        {
          _validationResultGalleries.RemoveAt(_validationResultGalleries.Count - 1);
        }
      }

      NotifyPropertyChanged(nameof(ValidationIsBusy));
    }

    /// <summary>
    /// Throws KeyNotFoundException for an ID that AddExecution never registered.
    /// </summary>
    public IntPtr GetHandler(string executionID)
    {
      return _pointerToExecutionId[executionID];
    }

    public void OnExecutionStarted(string executionID)
    {
      lock (_validationResultGalleries)
      {
        // ID-based notifications search the full list, and an unknown ID is ignored.
        var validationResult = _allValidationResults.FirstOrDefault(x => x.ExecutionID == executionID);
        validationResult?.OnStarted(null);
      }
      NotifyPropertyChanged(nameof(ValidationIsBusy));
    }

    public void OnExecutionCancelled(string executionID)
    {
      lock (_validationResultGalleries)
      {
        var validationResult = _allValidationResults.FirstOrDefault(x => x.ExecutionID.Equals(executionID));
        if (validationResult == null)
          return;
        validationResult.OnCancelled();

        // Runs flagged RemoveAfterComplite leave both lists as soon as they end.
        if (validationResult.RemoveAfterComplite)
        {
          _allValidationResults.Remove(validationResult);
          _validationResultGalleries.Remove(validationResult);
        }
      }
      NotifyPropertyChanged(nameof(ValidationIsBusy));
    }
    public void OnExecutionCancelling(string executionID)
    {
      // Only the gallery is searched here, so a run not currently shown is not marked as
      // cancelling.
      var validationResult = _validationResultGalleries.FirstOrDefault(x => x.ExecutionID.Equals(executionID));
      if (validationResult == null)
        return;

      validationResult.OnCanceling();
      NotifyPropertyChanged(nameof(ValidationIsBusy));
    }

    public void OnExecutionCompleted(string executionID, long errorCount)
    {
      ValidationResultItemViewModel validationResult;
      lock (_validationResultGalleries)
      {
        validationResult = _allValidationResults.FirstOrDefault(x => x.ExecutionID.Equals(executionID));
        if (validationResult == null)
          return;

        validationResult.OnExecuted(errorCount);

        if (validationResult.RemoveAfterComplite)
        {
          _allValidationResults.Remove(validationResult);
          _validationResultGalleries.Remove(validationResult);
        }
      }

      // Published after the lists are updated and outside the lock.
      ReviewerRulesRunExecuted.Publish(new ReviewerRulesRunExecutedEventArgs(validationResult.ExecutionID, validationResult.SourceMapView?.Map));

      NotifyPropertyChanged(nameof(ValidationIsBusy));

      // A positive count shows the count with the error image; zero or less shows the no-errors
      // text with the success image.
      var notification = new Notification
      {
        Title = ReviewerRulesRes.ValidationComplete,
        Severity = Notification.SeverityLevel.Informational,
        Message = errorCount > 0 ? $"{errorCount} {ReviewerRulesRes.ErrorsFound}" : ReviewerRulesRes.ErrorsNotFound,
        ImageSource = errorCount > 0 ? 
          Application.Current.Resources["Error_Toast48"] as System.Windows.Media.ImageSource : 
          Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource
      };
      FrameworkApplication.AddNotification(notification);
    }

    public void OpenRunCheck(string executionID)
    {
      if (_validationResultsByID.TryGetValue(executionID, out var rule))
      {
        // The rule opens as composite when it has composite rules, and unknown IDs are ignored.
        DataReviewerModule.OpenReviewerRule(rule, rule.CompositeRules.Count > 0);
      }
    }

    public void ExportSelectedExecutionsToCsv(IReadOnlyList<string> executionIDs)
    {
      var rules = new List<RunDataCheckRule>(executionIDs.Count);
      foreach (var executionID in executionIDs)
      {
        // IDs with no recorded rule are traced and skipped, so the export receives only the rules
        // that were found.
        if (_validationResultsByID.TryGetValue(executionID, out var rule))
        {
          rules.Add(rule);
        }
        else
        {
          Trace.WriteLine("--------> DataReviewer: ValidationResultsHelper.ExportSelectedExecutionsToCsv. Should never happen. ExecutionId not found:" + executionID);
        }
      }

      DataReviewerModule.ExportReviewerRulesToCsv(rules);
    }

    public bool IsPending(string executionID)
    {
      // An unknown ID counts as not pending.
      return _allValidationResults.Find(x => x.ExecutionID == executionID)?.IsPending ?? false;
    }

    private void OnProjectOpened(ProjectEventArgs obj)
    {
      // Completed runs are dropped from both lists on the UI thread, while unfinished ones stay.
      Application.Current.Dispatcher.BeginInvoke(() =>
      {
        lock (_validationResultGalleries)
        {
          _allValidationResults.RemoveAll(x => x.IsCompleted);

          for (var i = _validationResultGalleries.Count - 1; i >= 0; i--)
          {
            if (_validationResultGalleries[i].IsCompleted)
              _validationResultGalleries.RemoveAt(i);
          }
        }
      });
    }

    private Task OnMapRemoved(MapRemovingInternalEventArgs arg)
    {
      // Matches runs by source map URI. Unfinished runs are cancelled first, and every match is
      // told it was removed.
      var mapValidationResults = _allValidationResults.Where(x => x.SourceMapURI == arg.MapPath).ToList();
      foreach (var result in mapValidationResults)
      {
        if (!result.IsCompleted)
        {
          DataReviewerModule.CancelRunCheck(result.ExecutionID);
        }
        result.OnRemoved();
      }

      // Only matches that are completed when the dispatcher runs this leave the lists, and Invoke
      // blocks until that is done.
      Application.Current.Dispatcher.Invoke(() =>
      {
        lock (_validationResultGalleries)
        {
          var completedResults = mapValidationResults.Where(x => x.IsCompleted);
          foreach (var result in completedResults)
          {
            _allValidationResults.Remove(result);
            _validationResultGalleries.Remove(result);
          }
        }
      });

      return Task.CompletedTask;
    }

    private void OnMapClosed(MapClosedEventArgs args)
    {
      var map = args?.MapPane?.MapView?.Map;

      if (map == null)
        return;

      var maps = Utilities.MapUtilities.InternalMapping.GetMapPanes(map);
      // Treated as a map removal only when the closed pane was the last one showing this map. A
      // null map or another open pane leaves everything unchanged.
      if (maps.Any(x => x != args?.MapPane))
        return;

      OnMapRemoved(new MapRemovingInternalEventArgs(map.URI));
    }

    private void OnProjectClosed(ProjectEventArgs obj)
    {
      // Cancels every run, then empties both lists on the UI thread.
      Application.Current.Dispatcher.BeginInvoke(() =>
      {
        DataReviewerModule.CancelAllRunCheck();
        lock (_validationResultGalleries)
        {
          _allValidationResults.Clear();
          _validationResultGalleries.Clear();
        }
        NotifyPropertyChanged(nameof(ValidationIsBusy));
      });
    }

    #region IRulesProgressCallback Members
    void IRulesProgressCallback.OnProgressChanged(RunRulesProgressInfo runRulesProgressInfo)
    {
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(((IRulesProgressCallback)this).OnProgressChanged, runRulesProgressInfo);
        return;
      }

      // Progress may be the first thing heard for a handle, so the view model is created if
      // needed.
      var vr = _pointerToValidationResult.GetOrAdd(runRulesProgressInfo.Handle, CreateValidationResultItemViewModel);

      vr.Progress = runRulesProgressInfo.PercentComplete;
    }
    #endregion

    #region IRulesExecutionCallback Members
    void IRulesExecutionCallback.OnExecutionStarted(RuleExecutionInfo ruleExecutionInfo)
    {
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(((IRulesExecutionCallback)this).OnExecutionStarted, ruleExecutionInfo);
        return;
      }

      var vr = _pointerToValidationResult.GetOrAdd(ruleExecutionInfo.Handle, CreateValidationResultItemViewModel);

      // The start time arrives as an OLE Automation date number parsed in invariant culture; it is
      // passed on as text formatted in the current culture.
      vr.OnStarted(DateTime.FromOADate(double.Parse(ruleExecutionInfo.ExecutionStartTime, System.Globalization.CultureInfo.InvariantCulture)).ToString());
    }

    void IRulesExecutionCallback.OnExecutionCompleted(RuleExecutionInfo ruleExecutionInfo)
    {
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(((IRulesExecutionCallback)this).OnExecutionCompleted, ruleExecutionInfo);
        return;
      }


      ValidationResultItemViewModel vr;
      lock (_validationResultGalleries)
      {
        // Looked up by handle rather than by ID, so a view model is created if AddExecution has
        // not yet run for it.
        vr = _pointerToValidationResult.GetOrAdd(ruleExecutionInfo.Handle, CreateValidationResultItemViewModel);

        vr.OnExecuted(ruleExecutionInfo.TotalResultsCount);
        if (vr.RemoveAfterComplite)
        {
          _allValidationResults.Remove(vr);
          _validationResultGalleries.Remove(vr);
        }
      }

      if (ruleExecutionInfo.TotalResultsCount > 0)
      {
        // Error layers are added only when the run reported results. This reads the rule by the
        // view model's execution ID, so AddExecution must have registered it.
        var rule = _validationResultsByID[vr.ExecutionID];
        DataReviewerModule.AddErrorLayersToMap(rule.MapURI, vr.ExecutionID);
      }

      ReviewerRulesRunExecuted.Publish(new ReviewerRulesRunExecutedEventArgs(vr.ExecutionID, vr.SourceMapView?.Map));

      NotifyPropertyChanged(nameof(ValidationIsBusy));

      var notification = new Notification
      {
        Title = ReviewerRulesRes.ValidationComplete,
        Severity = Notification.SeverityLevel.Informational,
        Message = ruleExecutionInfo.TotalResultsCount > 0 ? $"{ruleExecutionInfo.TotalResultsCount} {ReviewerRulesRes.ErrorsFound}" : ReviewerRulesRes.ErrorsNotFound,
        ImageSource = ruleExecutionInfo.TotalResultsCount > 0 ?
          Application.Current.Resources["Error_Toast48"] as System.Windows.Media.ImageSource :
          Application.Current.Resources["Success_Toast48"] as System.Windows.Media.ImageSource
      };

      FrameworkApplication.AddNotification(notification);
    }


    void IRulesExecutionCallback.OnExecutionCancelled(RuleExecutionInfo ruleExecutionInfo)
    {
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(((IRulesExecutionCallback)this).OnExecutionCancelled, ruleExecutionInfo);
        return;
      }

      lock (_validationResultGalleries)
      {
        // Cancellation is likewise resolved by handle, creating the view model if needed.
        var vr = _pointerToValidationResult.GetOrAdd(ruleExecutionInfo.Handle, CreateValidationResultItemViewModel);
        
        if (vr is null)
          return;
        vr.OnCancelled();

        if (vr.RemoveAfterComplite)
        {
          _allValidationResults.Remove(vr);
          _validationResultGalleries.Remove(vr);
        }
      }
      NotifyPropertyChanged(nameof(ValidationIsBusy));
    }
    void IRulesExecutionCallback.OnError(RuleExecutionInfo ruleExecutionInfo)
    {
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.BeginInvoke(((IRulesExecutionCallback)this).OnError, ruleExecutionInfo);
        return;
      }

      ((IRulesExecutionCallback)this).OnExecutionCompleted(ruleExecutionInfo with { TotalResultsCount = int.MaxValue });
    }
    #endregion

    /// <summary>
    /// Fits GetOrAdd's value-factory signature. The view model starts empty and is filled in by
    /// AddExecution and the callbacks.
    /// </summary>
    private static ValidationResultItemViewModel CreateValidationResultItemViewModel(nint handle)
    {
      var vr = new ValidationResultItemViewModel();
      return vr;
    }

  }
}
