using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Intelligence.Common.Helpers;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Extensions;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using yWorks.Controls;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
  internal partial class LinkChartMapPaneViewModel: TOCMapPaneProviderPane
  {
    #region Event handlers

    /// <summary>
    /// Occurs when a map closed event has occurred.
    /// </summary>
    /// <param name="args">A <see cref="MapClosedEventArgs"/> class instance.</param>
    protected override async void OnMapClosedEvent(MapClosedEventArgs args)
    {
      try
      {
        await this.OnMapPaneClosed_ClosePaneIfAllMapPanesAreClosedAsync(this.MapURI, args);
      }
      catch (Exception ex)
      {
        // async void handler: an exception not caught here would escape to the dispatcher, so it
        // is logged instead.
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }
    }

    /// <summary>
    /// Occurs when closing this Map Pane.
    /// </summary>
    /// <param name="e"><see cref="CancelRoutedEventArgs"/></param>
    protected override async void OnClosing(CancelRoutedEventArgs e)
    {
      // Reset the is busy dictionary for the link chart we are closing.
      LinkChartModule.Instance.SetIsLinkChartBusyDictionary(this.LinkChartUri, false);

      if (this._isClosing || this._isProjectClosing)
      {
        base.OnClosing(e);
      }
      else
      {
        // Postpone the close until the link chart state has been saved.
        this.CancelLoading();
        // Cancel this close so the viewport, filters and graph can be saved first; the final close
        // happens through Close() at the end of this branch.
        e.Cancel = true;
        this.ShowLinksOnMapEnabled = false;
        // Turns off map links before the pane goes away.
        await this.UpdateShowLinksOnMapAsync();

        // Set before the awaits below so the re-entrant OnClosing raised by Close() takes the base
        // path instead of saving again.
        this._isClosing = true;
        using (var progressDialog = new ProgressDialog(LinkChartRes.ClosingLinkChart, false))
        using (var progressorSource = new ProgressorSource(progressDialog))
        {
          Progressor progressor = progressorSource.Progressor;
          progressor.Message = string.Format(LinkChartRes.ClosingCaptionFormat, this.Caption);
          progressor.Status = string.Empty;
          progressDialog.Show();

          // Closes without saving if there is no mapping to save.
          if (!this._isClosing || this.LinkChartMapping == null)
          {
            this.Close();
            return;
          }

          try
          {
            // A cancelled load leaves chart state incomplete, so nothing is saved.
            if (!this.IsCanceled)
            {
              await this.LinkChartMapping.UpdateLinkChartViewportAsync(this.YWorksGraphControl);
              await this.LinkChartMapping.UpdateLinkChartLinkFilteringAsync(this.LinkChartFilterByLinksVM);
              await this.UpdateIntelDefaultGraph();
              // Runs after UpdateIntelDefaultGraph so the stored GraphML reference points at the
              // refreshed graph.
              await this.LinkChartMapping.UpdateGraphMLBinaryReferenceAsync(this.IntelDefaultGraph, false);
            }
          }
          catch (Exception)
          {
            // A save failure is only logged; the pane still closes below.
            ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, "Failed to process link chart GraphML during OnClosing event.");
          }
        }

        // Re-enters OnClosing with _isClosing set, so this time the base close runs.
        this.Close();
      }
    }

    #region Edit Event

    /// <summary>
    /// Occurs when ArcGIS Pro triggers the edit operation completed event.
    /// </summary>
    /// <param name="args">The <see cref="EditCompletedEventArgs" />.</param>
    protected async Task OnEditCompletedEvent(EditCompletedEventArgs args)
    {
      if (args.EventToken is NoFurtherAction)
        return;

      // Edits made by the link chart itself only need the map links redrawn, not a selection sync.
      if (IsLinkChartCreatedLink)
      {
        // Just re-draw the links.
        await this.UpdateShowLinksOnMapAsync();
        return;
      }

      var allLinkChartMapMembers = this.LinkChartMapping.GetAllMapMembers();

      // Only edits touching a member of this link chart are handled.
      var anyChanges = allLinkChartMapMembers.Any(args.MapMemberChanged);
      if (!anyChanges)
        return;

      // Flags this pass as a map-member delete source unless a delete is already being handled,
      // and the finally block clears it only when this pass set it.
      bool setDeleteSource = !this.IsMapMemberDeleteSource && !this.IsLinkChartDeleteSource;
      if (setDeleteSource)
        this.FlagManager.Set("IS_MAP_MEMBER_DELETE_SOURCE", true);
      try
      {
        await this.UpdateShowLinksOnMapAsync();
        await this.SyncMapSelectedOIDsWithLinkChartAsync();
      }
      catch (Exception ex)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, ex.Message, true);
      }
      finally
      {
        if (setDeleteSource)
          this.FlagManager.Set("IS_MAP_MEMBER_DELETE_SOURCE", false);
      }
    }

    /// <summary>
    /// Occurs when the Link Chart has loaded.
    /// </summary>
    /// <param name="linkChartLoadEventArgs"><see cref="LinkChartLoadEventArgs"/></param>
    protected async void OnLinkChartLoadCompletedEvent(LinkChartLoadEventArgs linkChartLoadEventArgs)
    {
      if (!IsSameLinkChart(linkChartLoadEventArgs?.LinkChartUri))
        return;

      long startingTimestamp = Stopwatch.GetTimestamp();

      try
      {
         ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Monitoring, "ViewModel link chart load completed handler");

        this.IsLoading = false;
        this.IsDiagramLoaded = (this.HasNodesVisibleOrHidden);
        this.FilteredGraph?.NodePredicateChanged();
        this.NotifyPropertyChanged(nameof(LinkChartNodesReadout));
        this.NotifyPropertyChanged(nameof(LinkChartLinksReadout));
        this.NotifyPropertyChanged(nameof(HasNodesVisible));

        // If loading was cancelled, skip layout and map links and only clean up.
        if (this._cancelableProgressorSource.CancellationTokenSource.IsCancellationRequested)
        {
          CleanupAfterLinkChartLoadedEvent();
          return; // The constraint can be violated if the map is closed while a link chart is being loaded.
        }

        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Monitoring, "Apply Layout");

        // A missing stored viewport marks a new chart, which gets a first-time layout.
        bool isNewLinkChart = this.LinkChartMapping?.Viewport == null;
        this.YWorksGraphControl?.ApplyViewport(this.LinkChartMapping?.Viewport);
        await this.ApplyLayout(animateViewport: isNewLinkChart);

        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Monitoring, "Show links on map");

        await this.UpdateShowLinksOnMapAsync();

        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.TimingPerformance, $"Performance, {NodeCountFullGraph} Nodes, {LinkCountFullGraph} Links", "LinkChart.Load", "LinkChartLoadCompletedEvent", Convert.ToUInt32(Stopwatch.GetElapsedTime(startingTimestamp).TotalMilliseconds));
      }
      catch (TaskCanceledException)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Monitoring, "Expected task cancellation exception.");
        // The constraint can be violated if the map is closed while a link chart is being loaded.
      }
      finally
      {
        // Runs on every path, including the early return after cancellation, so cleanup can run
        // twice there.
        CleanupAfterLinkChartLoadedEvent();
        this.AnimationMessage = LinkChartMapPaneViewRes.MsgLoading;
      }
    }

    protected override async void OnMapMemberPropertyChangedEvent(MapMemberPropertiesChangedEventArgs obj)
    {
      try
      {
        await this.YWorksGraphControl.UpdateLabelOnSaveAsync(this.IntelDefaultGraph, this.LinkChartMapping, obj);
        this.FilteredGraph?.NodePredicateChanged();
      }
      catch (Exception ex)
      {
        ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
      }
    }
    #endregion
    #endregion
  }
}
