/*
 * Shows a notification after a rule validation run, built from its RuleExecutionInfo. The
 * constructor copies the map, session, count, execution id and status into fields. From these it
 * sets the title, then the icon and message. A click opens the session's results when results
 * exist, and otherwise selects the run's gallery entry and publishes a click event. Either way, it
 * then activates a pane showing the map the run used.
 */
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.DataReviewer.Controls
{
  internal class ValidationResultNotification : Notification
  {
    private ArcGIS.Desktop.Mapping.Map m_sourceMap = null;
    /// <summary>
    /// The -1 and empty defaults are always overwritten in the constructor.
    /// </summary>
    private int m_iSessionID = -1;
    private int m_iTotalResultsCount = -1;
    private string m_executionId = string.Empty;
    private validationResultItemStatus m_status;

    public ValidationResultNotification(ArcGIS.Desktop.Mapping.Map sourceMap, RuleExecutionInfo ruleExecutionInfo)
    {
      m_sourceMap = sourceMap; 
      m_iSessionID = ruleExecutionInfo.SessionID;
      m_iTotalResultsCount = ruleExecutionInfo.TotalResultsCount;
      m_executionId = ruleExecutionInfo.ExecutionID;
      m_status = ruleExecutionInfo.Status;

      UpdateTitle();

      Configure(ruleExecutionInfo);
    }

    private void UpdateTitle()
    {
      // Statuses other than these five leave Title unset. CompletedWithWarnings counts as a
      // failure here.
      if(m_status == validationResultItemStatus.Completed || m_status == validationResultItemStatus.CompletedWithResults) 
      {
        Title = ReviewerRulesRes.ValidationComplete;
      } 
      else if(m_status == validationResultItemStatus.CompletedWithWarnings || m_status == validationResultItemStatus.Error) 
      {
        Title = ReviewerRulesRes.ValidationFailed;
      }
      else if (m_status == validationResultItemStatus.Cancelled)
      {
        Title = ReviewerRulesRes.ValidationCancelled;
      }
    }

    private void Configure(RuleExecutionInfo ruleExecutionInfo)
    {
      try
      {
        // The Cancelled flag is tested before the status, so a cancelled run always gets the stop
        // icon. For example, a cancelled run with 3 results shows "3 " + ErrorsFound +
        // ShowResults.
        if (ruleExecutionInfo.Cancelled)
        {
          ImageUrl = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Stop_Toast48.png";
          if (ruleExecutionInfo.TotalResultsCount > 0)
          {
            Message = ruleExecutionInfo.TotalResultsCount.ToString() + " " + ReviewerRulesRes.ErrorsFound;
            Message += ReviewerRulesRes.ShowResults;
          }
          else
          {
            Message = ReviewerRulesRes.ErrorsNotFound;
            Message += ReviewerRulesRes.ShowHistory;
          }
        }
        else if (m_status == validationResultItemStatus.CompletedWithResults)
        {
          ImageUrl = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Error_Toast48.png";
          Message = ruleExecutionInfo.TotalResultsCount.ToString() + " " + ReviewerRulesRes.ErrorsFound;
          Message += ReviewerRulesRes.ShowResults;
        }
        else if (m_status == validationResultItemStatus.CompletedWithWarnings || ruleExecutionInfo.Status == validationResultItemStatus.Error)
        {
          ImageUrl = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Warning_Toast48.png";
          if (ruleExecutionInfo.TotalResultsCount > 0)
            Message = ReviewerRulesRes.ErrorAndWarnings + Environment.NewLine + ruleExecutionInfo.TotalResultsCount.ToString() + " " + ReviewerRulesRes.ErrorsFound;
          else
            Message = ReviewerRulesRes.ErrorAndWarnings;
          Message += ReviewerRulesRes.ShowHistory;
        }
        else if (m_status == validationResultItemStatus.Completed)
        {
          ImageUrl = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/Success_Toast48.png";
          Message = ReviewerRulesRes.ErrorsNotFound;
          Message += ReviewerRulesRes.ShowHistory;
        }
      }
      catch (Exception) { }
    }

    protected override void OnClick()
    {
      // && binds tighter than ||, so results open for CompletedWithResults, or for Cancelled with
      // a count above zero. This test uses the status, whereas Configure uses the Cancelled flag.
      if (m_status == validationResultItemStatus.CompletedWithResults ||
        m_status == validationResultItemStatus.Cancelled && m_iTotalResultsCount > 0)
        DisplayResults();
      else
        DisplayResultItem();
    }

    private void DisplayResultItem()
    {
      // SelectedGalleryItem becomes null when no gallery item has this execution id.
      DataReviewerModule.CurrentModule.customControlViewModel.SelectedGalleryItem = DataReviewerModule.CurrentModule.customControlViewModel.ItemCollection.FirstOrDefault(
                                                                            x => x.GalleryItemId == m_executionId);
      SwitchSourceMap();
      // The event is published after the source map's pane has been activated.
      NotificationClickedEvent.Publish(new NotificationClickedEventArgs(m_executionId));
    }

    private void SwitchSourceMap()
    {
      ArcGIS.Desktop.Mapping.Map currentMap = ReviewerRulesUtilities.GetCurrentActiveMap();

      // With no active map, currentMap?.URI is null, so the pane search still runs.
      if (currentMap?.URI != m_sourceMap.URI)
      {
        // The first pane whose map has the same URI is chosen. If none matches, no pane is
        // activated.
        IMapPane mapPane = FrameworkApplication.Panes.OfType<IMapPane>().FirstOrDefault(x => x.MapView?.Map?.URI == m_sourceMap.URI);
        if (mapPane?.MapView != null)
          (mapPane as ArcGIS.Desktop.Framework.Contracts.Pane)?.Activate();
      }
    }

    /// <summary>
    /// OnClick does not await this method, so the session opens and the map switch happens after
    /// OnClick returns.
    /// </summary>
    private async void DisplayResults()
    {
      ReviewerResultsProjectItem pItem1 = DataReviewerModule.CurrentModule.GetInternalReviewerProjectItem("DataReviewerResources");
      if (pItem1 != null)
      {
        // Children are fetched first when not yet loaded, so the session search below can find
        // them.
        if (!pItem1.ChildrenLoaded)
          ((IItemInternal)pItem1).Fetch(null);
        IEnumerable<DataReviewerSessionItem> sessionItems = ((IItemInternal)pItem1).Children.OfType<DataReviewerSessionItem>();
        foreach (DataReviewerSessionItem sessionItem in sessionItems)
        {
          // Only the first session with a matching ID is opened.
          if  (sessionItem.Session.ID == m_iSessionID)
          {
            await DataReviewerModule.OpenSessionResults(sessionItem.SessionWorkspace, sessionItem.Session.Version, sessionItem.Session.ID);
            break;
          }
        }
      }
      // This runs whether or not the project item or a matching session was found.
      SwitchSourceMap();
    }
  }
}
