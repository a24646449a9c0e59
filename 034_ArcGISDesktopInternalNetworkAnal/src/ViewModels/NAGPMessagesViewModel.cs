/*
 * Builds the content of a geoprocessing message box from a set of network analysis task items and
 * then shows it. The constructor walks the items once. It works out whether they share one solve
 * type and one task type, folds their result severities, and collects a header message plus the
 * result messages for each item. Those findings become the Messages, ContentHeader, Style,
 * WindowTitle and IconSource properties, which ShowTaskMessages passes to
 * Geoprocessing.ShowMessageBox.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  internal sealed class NAGPMessagesViewModel
  {
    #region Internal Constructors
    internal NAGPMessagesViewModel(IEnumerable<NATaskItem> naTaskItems)
    {
      // taskType and solveType hold the value common to all items seen so far. Each have flag
      // turns false for good at the first item that lacks a value or disagrees, and after that the
      // value stays None.
      var taskType = NATaskType.None;
      bool haveTaskType = true;

      bool haveSolveType = true;
      var solveType = NASolveType.None;

      NAResultSeverityType resultsSeverityType = NAResultSeverityType.None;

      var resultMessages = new List<IGPMessage>();
      int taskItemsCount = 0;

      // A null sequence is treated as empty, which gives no messages, a None severity and the
      // undefined task type header.
      if (naTaskItems == null)
        naTaskItems = new List<NATaskItem>();

      foreach(NATaskItem taskItem in naTaskItems)
      {
        taskItemsCount++;

        // solve type
        if (haveSolveType)
        {
          // Example: solve types Route then Route keep Route. Route followed by a different type,
          // or any item whose solve type is None, clears it, so no icon is chosen.
          if (taskItem.NALayerIdentifier.SolveType == NASolveType.None)
          {
            haveSolveType = false;
          }
          else if (solveType == NASolveType.None || (taskItem.NALayerIdentifier.SolveType == solveType))
          {
            solveType = taskItem.NALayerIdentifier.SolveType;
          }
          else
          {
            haveSolveType = false;
          }
          if (!haveSolveType)
            solveType = NASolveType.None;
        }

        // task type
        haveTaskType = haveTaskType && (taskItem.TaskGroupDescriptor != null && taskItem.TaskGroupDescriptor.TaskType != NATaskType.None);
        // The && chain above has already cleared the flag for an item with no descriptor or a None
        // task type; here a second, different task type also clears it.
        if (haveTaskType)
        {
          if (taskType != NATaskType.None)
          {
            haveTaskType = taskType == taskItem.TaskGroupDescriptor.TaskType;
            if (!haveTaskType)
              taskType = NATaskType.None;
          }
          else
            taskType = taskItem.TaskGroupDescriptor.TaskType;
        }

        string taskTypeHeader;
        // The header follows the common task type found so far, not this item's own type. Once the
        // items disagree, every later header starts empty before the display name is appended.
        switch (taskType)
        {
          case NATaskType.Solve:
            taskTypeHeader = NATaskItemsViewRes.AnalysisTaskType_SolveType_Header;
            break;

          case NATaskType.MakeNewNALayer:
            // Only the make-layer header names a solve type, and it takes that type from this
            // item's own layer identifier.
            string solveTypeStr = NASolveTypeConverter.SolveTypeToLocalizedName(taskItem.NALayerIdentifier.SolveType);
            taskTypeHeader = string.Format(NATaskItemsViewRes.AnalysisTaskType_MakeNewNALayer_Header_Format_SolveTypeArg, solveTypeStr);
            break;

          case NATaskType.LoadLocations:
            taskTypeHeader = NATaskItemsViewRes.AnalysisTaskType_LoadLocations_Header;
            break;

          default:
            taskTypeHeader = string.Empty;
            break;
        }

        // Severity is folded pairwise from None across all items, so the box style reflects the
        // combined result of every task.
        resultsSeverityType = NAEnumConverter.CompositeResultSeverityType(resultsSeverityType, taskItem.ResultSeverityType);

        // append results messages
        List<IGPMessage> item = new List<IGPMessage>();

        string taskDisplayName = taskItem.DisplayName;
        // Example: header "Solve" with display name "Route" gives "Solve: 'Route'". With no
        // display name the bare header is kept.
        if (!string.IsNullOrEmpty(taskDisplayName))
          taskTypeHeader = string.Format("{0}: '{1}'", taskTypeHeader, taskDisplayName);

        var taskTypeMessage = new NATaskMessage(taskTypeHeader);
        item.Add(taskTypeMessage);

        // An item with no result gets a second message in place of result messages. That message
        // is formatted with the item's task type, or None when the item has no descriptor.
        if (taskItem.Result != null)
          item.AddRange(taskItem.Result.Messages);
        else
        {
          taskTypeMessage = new NATaskMessage(string.Format(NATaskItemsViewRes.NoRecentResults_Format_TaskTypeArg, taskItem.TaskGroupDescriptor?.TaskType ?? NATaskType.None));
          item.Add(taskTypeMessage);
        }
        resultMessages.AddRange(item);
      }
      Style = NAEnumConverter.ResultSeverityTypeToGPMessageBoxStyle(resultsSeverityType);
      string iconSource = null;
      // An icon is shown only when all items share a single solve type and the combined style is
      // not Error.
      if ((solveType != NASolveType.None) && (Style != GPMessageBoxStyle.Error))
      {
        NASolveTypeConverter.GetImageResourceKey(solveType, 32);
        iconSource = NASolveTypeConverter.GetImageResourceUri(solveType, 32);
      }

      // use task messages
      Messages = resultMessages;
      WindowTitle = NATaskItemsViewRes.AnalysisTaskType_Header;

      var taskTypeStr = (haveTaskType) ? NAEnumConverter.TaskTypeToString(taskType) : NATaskItemsViewRes.AnalysisTaskType_Undefined;
      // Example: three Solve items give the task type string followed by " (3)", while a single
      // item gives the string alone.
      ContentHeader = (taskItemsCount > 1) ?
        string.Format("{0} ({1})", taskTypeStr, taskItemsCount) :
        taskTypeStr;
      IconSource = iconSource;
    }
    #endregion

    #region Internal Functions
    /// <summary>
    /// Does nothing in framework test mode, so automated runs never open a dialog.
    /// </summary>
    internal void ShowTaskMessages()
    {
      if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
        return;

      // Off the UI thread the call is marshalled synchronously through the dispatcher. Only the
      // UI-thread path sets map view focus, both before and after the box.
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(
            System.Windows.Threading.DispatcherPriority.Normal,
            new System.Action(() => ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ShowMessageBox(Messages, ContentHeader, Style, WindowTitle, IconSource, null)));
      }
      else
      {
        NATaskMessage.SetMapViewFocus();
        ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ShowMessageBox(Messages, ContentHeader, Style, WindowTitle, IconSource, null);
        NATaskMessage.SetMapViewFocus();
      }
    }
    #endregion

    #region Internal Properties
    internal IEnumerable<IGPMessage> Messages { get; set; }
    internal string WindowTitle { get; set; }
    internal string ContentHeader { get; set; }
    internal GPMessageBoxStyle Style { get; set; }
    internal string IconSource { get; set; }
    #endregion
  }
}
