/*
 * Wraps the removal of one or more reviewer rules in an undoable operation. Do, DoAsync and
 * RedoAsync delete the stored list from the active pane. UndoAsync adds each rule back through
 * PerformAddRuleOperation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Diagnostics;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  class DeleteReviewerRuleOperation : ReviewerRuleOperation
  {
    private string _mapPath;
    private List<BaseReviewerValidationRule> _reviewerRules;
    public DeleteReviewerRuleOperation(List<BaseReviewerValidationRule> reviewerRule, string mapPath,
      ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor)
      : base(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.DeleteRuleOperation, isAsync: true, progressor: progressor)
    {
      _mapPath = mapPath;
      _reviewerRules = reviewerRule;

      // With more than one rule, the plural resource replaces the name set by the base
      // constructor; a count of zero or one keeps the singular name.
      if (reviewerRule.Count > 1)
        _operationName = ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.DeleteMultipleRulesOperation;
    }

    #region of ReviewerRuleOperation
    protected override bool Do()
    {
      // The delete is queued without awaiting, so Do reports true before the deletion runs.
      QueuedTask.Run(
          async () =>
          {
            await ReviewerRulesUtilities.DeleteRulesFromActivePane(_reviewerRules);
          }
      );

      return true;
    }

    protected override async Task DoAsync()
    {
      await ReviewerRulesUtilities.DeleteRulesFromActivePane(_reviewerRules);
    }

    protected override async Task UndoAsync()
    {
      // Rules are restored one at a time in list order. A failure on one is traced and the loop
      // goes on with the rest, so undo can leave only part of the list restored.
      foreach (BaseReviewerValidationRule reviewerRule in _reviewerRules)
      {
        try
        {
          await ReviewerRulesUtilities.PerformAddRuleOperation(reviewerRule as IReviewerValidationRuleVM);
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--------> DeleteReviewerRuleOperation::UndoAsync encountered error: " + ex.Message);
        }
      }
    }

    protected override async Task RedoAsync()
    {
      await ReviewerRulesUtilities.DeleteRulesFromActivePane(_reviewerRules);
    }
    #endregion
  }
}
