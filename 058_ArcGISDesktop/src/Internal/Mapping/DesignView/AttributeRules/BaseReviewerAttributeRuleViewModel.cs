using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// The base of the reviewer rules' view models. The dataset and field items a rule lists call
  /// <see cref="UpdateViewModelProperties"/> when they are checked or unchecked.
  /// </summary>
  internal abstract class BaseReviewerAttributeRuleViewModel : AttributeRuleViewModel
  {
    /// <summary>A new rule whose type is not chosen yet.</summary>
    protected BaseReviewerAttributeRuleViewModel(WorkspaceViewModel parentWorkspace, string key) : base(AttributeRuleType.Unknown, parentWorkspace, key)
    {
    }

    protected BaseReviewerAttributeRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key) : base(type, parentWorkspace, key)
    {
    }

    /// <summary>A new rule, a check of the composite rule named when <paramref name="isCompositeRule"/>.</summary>
    protected BaseReviewerAttributeRuleViewModel(AttributeRuleType type, bool isCompositeRule, string compositeRuleName, WorkspaceViewModel parentWorkspace, string key) : base(type, parentWorkspace, key)
    {
      IsCompositeRule = isCompositeRule;
      CompositeRuleName = compositeRuleName;
    }

    protected BaseReviewerAttributeRuleViewModel(IAttributeRuleInterop interop, WorkspaceViewModel parentWorkspace, string key) : base(interop, parentWorkspace, key)
    {
      ReviewerRuleType = (ReviewerRuleType)interop.GetRevRuleType();
    }

    /// <summary>A kept rule; its check is the one its check parameters name.</summary>
    protected BaseReviewerAttributeRuleViewModel(AttributeRule attributeRule, WorkspaceViewModel parentWorkspace, string key) : base(attributeRule, parentWorkspace, key)
    {
      if (CheckParameters.Parameters.TryGetValue("ReviewerRuleType", out object ruleType) && int.TryParse(ruleType?.ToString(), out int value))
        ReviewerRuleType = (ReviewerRuleType)value;
    }

    public ReviewerRuleType ReviewerRuleType { get; set; }

    public bool IsCompositeRule { get; }

    public string CompositeRuleName { get; }

    /// <summary>The composite rule this check belongs to, among the rules of its attribute rules view (null when none).</summary>
    public CompositeAttributeRuleViewModel Composite => IsCompositeRule
      ? RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key)?.CurrentRules.OfType<CompositeAttributeRuleViewModel>().FirstOrDefault(rule => rule.Name == CompositeRuleName)
      : null;

    /// <summary>An item of the rule changed; the rules that keep lists of items override this to take the change.</summary>
    public virtual void UpdateViewModelProperties(object obj)
    {
    }

    /// <summary>
    /// A query builder action on a rule's expression: apply takes the builder's text, clear empties it, cancel sets the builder
    /// back to the applied text (once the builder has been initialised).
    /// </summary>
    protected void ProcessQueryBuilderApplyAction(object action, QueryBuilderExpression expression, Func<Task> initExpressionBuilder,
      Action<string> setExpressionText, bool expressionInitialized)
    {
      if (action is not QueryBuilderExpressionAction expAction)
        return;
      switch (expAction)
      {
        case QueryBuilderExpressionAction.ApplyExpression:
        case QueryBuilderExpressionAction.UpdateTextFromExpression:
          setExpressionText(expression?.Text);
          break;
        case QueryBuilderExpressionAction.ClearExpression:
          setExpressionText("");
          Util.NonAwaitCall(expression?.ApplyEdits(Progressor.None));
          break;
        case QueryBuilderExpressionAction.CancelExpression:
          if (expressionInitialized)
            Util.NonAwaitCall(initExpressionBuilder());
          break;
      }
    }
  }
}
