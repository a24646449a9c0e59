/*
 * Builds the right-click menu for one analyzer result item and runs the entry the user picks.
 * OnPopup reads the item from the framework's context-menu data context and adds entries, each
 * bound to one of three delegates made in the constructor. Solution entries go through
 * RunSolution, which marks a successful result for re-analysis. Group items instead get an
 * expand/collapse toggle and, for two codes, a batch that runs a read-only solution over every
 * child.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
  internal class AnalyzerContextMenu : DynamicMenu
  {
    /// <summary>
    /// Each handler is wrapped in its delegate once, so every Add call in OnPopup reuses the same
    /// instances.
    /// </summary>
    public AnalyzerContextMenu()
    {
      _solutionDelegate = new SolutionDelegate(RunSolution);
      _expanderDelegate = new ExpanderDelegate(ChangeExpander);
      _setFieldsReadOnlyDelegate = new SetFieldsReadOnlyDelegate(SetFieldsReadOnly);
    }

    protected override void OnPopup()
    {
      // Any other context object, including null, leaves the menu empty.
      if (FrameworkApplication.ContextMenuDataContext is not AnalyzeResultItems item)
        return;

      var hasChildren = false;
      // A group item gets only the toggle and, for the codes below, the read-only batch; the
      // toggle's default flag is set while the group is collapsed.
      if (item.IsGroup)
      {
        Add(item.IsExpandedGroup ? Properties.Resources.CollaspeGroup : Properties.Resources.ExpandGroup,
          "", false, true, !item.IsExpandedGroup, _expanderDelegate, item);
        if (item.CodeID == 292 || item.CodeID == 293)
        {//List and Add Data Frame - mark all field as read-only
          Add(Properties.Resources.SetFieldsReadOnly, "", false, true, false, _setFieldsReadOnlyDelegate, item);
        }
        return;//Don't show solutions for a group
      }

      if (item.HasSolution)
      {
        if (item.Status != Properties.Resources.ReAnalyze && item.ResultItem.solutionIndexes != null)
        {//re-analyzed items don't have solutions links, so don't look for solution properties
          // hasChildren turns true once the elevation-layer entry is met, and later indexes are
          // compared with nDefaultSolution shifted by one because that entry is left out here.
          // Example: [SelectElevationLayer, A, B] with nDefaultSolution 0 makes A, at i 1, the
          // default; entries before the special one use the unshifted index.
          for (var i = 0; i < item.ResultItem.solutionIndexes.Count(); i++)
          {
            if (item.ResultItem.solutionIndexes[i] == "esriAnalyzerSolutionSelectElevationLayer")
            {//this is a special solution that we will show at the bottom of the menu separated
              hasChildren = true;
              continue;
            }

            var isDefault = false;
            if (hasChildren && (item.ResultItem.nDefaultSolution + 1 == i) ||
              !hasChildren && (item.ResultItem.nDefaultSolution == i))
              isDefault = true;

            // An index with no matching solution is skipped along with its separator.
            var solution = AnalyzerSolutions.GetSolutionFromIndex(item.ResultItem.solutionIndexes[i], item);
            if (solution != null)
            {
              Add(solution.SolutionName, "", false, true, isDefault, _solutionDelegate, solution);
              AddSeparator();
            }
          }
        }
      }

      //Launch Help
      var isDefaultLaunchHelp = false;
      // Help becomes the default when nDefaultSolution is -1, when it is not below the solution
      // count, or when the result awaits re-analysis, unless the default is -2. -2 makes the
      // select-layer entry the default instead.
      if (item.ResultItem.nDefaultSolution == -1 ||
        (item.ResultItem.solutionIndexes != null && item.ResultItem.nDefaultSolution >= item.ResultItem.solutionIndexes.Count()) ||
        (item.ResultItem.resultStatus == enumAnalyzerResultStatus.analyzerResultStatusReAnalyze && item.ResultItem.nDefaultSolution != -2))
      {
        isDefaultLaunchHelp = true;
      }

      var launchHelp = new LaunchHelpSolution(item);
      Add(launchHelp.SolutionName, "", false, true, isDefaultLaunchHelp, _solutionDelegate, launchHelp);

      // The select entry is added only for this code: the elevation picker when its index was seen
      // above, otherwise Select-in-TOC for layer, map, standalone table and video results.
      if (item.CodeID == 330)
      {
        if (hasChildren)
        {
          AddSeparator();
          //SelectInTOCSolution
          var isDefaultSelectLayer = false;

          if (item.ResultItem.nDefaultSolution == -2)
            isDefaultSelectLayer = true;

          var select = new SelectElevationLayer(item);
          Add(select.SolutionName, "", false, true, isDefaultSelectLayer, _solutionDelegate, select);
        }
        else if (item.ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLayer ||
          item.ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeMap ||
          item.ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneTable ||
          item.ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneVideo)
        {
          if (IsValidMapSolution(item))
          {//Do not add "Select Layer..." for map distribution tables. There is no layer.
            AddSeparator();
            //SelectInTOCSolution
            var isDefaultSelectLayer = false;

            if (item.ResultItem.nDefaultSolution == -2)
              isDefaultSelectLayer = true;

            var select = new SelectInTOCSolution(item);
            Add(select.SolutionName, "", false, true, isDefaultSelectLayer, _solutionDelegate, select);
          }
        }
      }
    }
    /// <summary>
    /// Returns false only when the solution list names the select-layer-table solution; a null item
    /// or a null list counts as valid.
    /// </summary>
    private bool IsValidMapSolution(AnalyzeResultItems item)
    {
      var invalid = "esriAnalyzerSolutionSelectLayerTable";      
      var found = false;
      if (item != null && item.ResultItem.solutionIndexes != null)
      {
        found = item.ResultItem.solutionIndexes.Contains(invalid);
      }
      return (!found);
    }

    #region RunSolution
    public delegate Task<bool> SolutionDelegate(SolutionBase solution);
    private SolutionDelegate _solutionDelegate;

    /// <summary>
    /// Brings the sharing pane's map view forward if the pane is found, awaits the solution, and on
    /// success sets this result's analyzer status to re-analyze by its nIndex. A failed status
    /// update is traced and rethrown as a new exception that does not carry the original.
    /// </summary>
    private async Task<bool> RunSolution(SolutionBase solution)
    {
      var sharingPane = Framework.FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
      sharingPane?.ActivateCurrentMapView();

      var success = await solution.RunSolution();
      if (success)
      {//mark as ready to re-analyze if the solution was successful
        try
        {
          SharingModule.SharingService.UpdateReAnalyzerStatus(solution.ResultItem.nIndex, enumAnalyzerResultStatus.analyzerResultStatusReAnalyze);
        }
        catch (Exception ex)
        {
          Trace.WriteLine(ex);
          throw new Exception("RunDefaultSolution() - Failed to update the Analyzer Status");
        }
      }

      return success;
    }
    #endregion RunSolution

    #region ChangeExpander

    public delegate void ExpanderDelegate(ref AnalyzeResultItems item);
    private ExpanderDelegate _expanderDelegate;

    /// <summary>
    /// Although the item is passed by ref, only its IsExpandedGroup flag changes, so each run
    /// inverts the group's collapse state.
    /// </summary>
    private void ChangeExpander(ref AnalyzeResultItems item)
    {
      item.IsExpandedGroup = !item.IsExpandedGroup;
    }
    #endregion

    #region SetFieldsReadOnly
    public delegate void SetFieldsReadOnlyDelegate(AnalyzeResultItems item);
    private SetFieldsReadOnlyDelegate _setFieldsReadOnlyDelegate;

    /// <summary>
    /// Runs a SetFieldsReadOnlySolution for each child one after another through RunSolution, so
    /// each successful child is marked for re-analysis on its own. A child that throws is traced
    /// and counted as failed, and the loop goes on. The group is marked only when no child failed,
    /// which includes a group with no children.
    /// </summary>
    private async void SetFieldsReadOnly(AnalyzeResultItems items)
    {
      bool allSucceeded = true;
      foreach (var item in items.Children)
      {
        var solution = new SetFieldsReadOnlySolution(item);
        var success = false;
        try
        {
          success = await RunSolution(solution);
        }
        catch (Exception ex)
        {
          Trace.WriteLine(ex);
        }
        allSucceeded = success && allSucceeded;
      }

      if(allSucceeded)
        items.ResultStatus = enumAnalyzerResultStatus.analyzerResultStatusReAnalyze;
    }
    #endregion
  }
}
