/*
 * Wraps the adding of one reviewer rule in an undoable operation. Do, DoAsync and RedoAsync each
 * hand the rule to ReviewerRulesUtilities.PerformAddRuleOperation. UndoAsync removes it from the
 * active pane through DeleteRulesFromActivePane.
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
  class CreateReviewerRuleOperation : ReviewerRuleOperation
  {
    private string _mapPath;
    private BaseReviewerValidationRule _reviewerRule;
    /// <summary>
    /// The operation name comes from the add-rule resource, and isAsync is fixed to true.
    /// </summary>
    public CreateReviewerRuleOperation(BaseReviewerValidationRule reviewerRule, string mapPath, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor progressor)
      : base(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.AddRuleOperation, isAsync: true, progressor: progressor)
    {
      _mapPath = mapPath;
      _reviewerRule = reviewerRule;
    }

    protected override async Task UndoAsync()
    {
      // The delete utility takes a list, so the single rule is wrapped in a one-item list.
      List<BaseReviewerValidationRule> _reviewerRules = new List<BaseReviewerValidationRule>();
      _reviewerRules.Add(_reviewerRule);
      await ReviewerRulesUtilities.DeleteRulesFromActivePane(_reviewerRules);
    }

    protected override async Task RedoAsync()
    {
      try
      {
        // Failures while re-adding are traced and swallowed, so redo completes without an
        // exception.
        await ReviewerRulesUtilities.PerformAddRuleOperation(_reviewerRule as IReviewerValidationRuleVM);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> CreateReviewerRuleOperation::RedoAsync encountered error: " + ex.Message);
      }
    }


    #region of ReviewerRuleOperation
    protected override bool Do()
    {
      // The add is queued and not awaited, so Do returns true before the rule is added, and any
      // exception is only traced.
      QueuedTask.Run(
          async () =>
          {
            try
            {
              await ReviewerRulesUtilities.PerformAddRuleOperation(_reviewerRule as IReviewerValidationRuleVM);
            }
            catch (Exception ex)
            {
              Trace.WriteLine("--------> CreateReviewerRuleOperation::Do encountered error: " + ex.Message);
            }
          }
      );

      return true;
    }

    protected override async Task DoAsync()
    {
      try
      {
        await ReviewerRulesUtilities.PerformAddRuleOperation(_reviewerRule as IReviewerValidationRuleVM);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> CreateReviewerRuleOperation::DoAsync encountered error: " + ex.Message);
        // Unlike Do and RedoAsync, this path rethrows after tracing, so the caller sees the
        // failure.
        throw;
      }
    } 
    #endregion
  }
}
