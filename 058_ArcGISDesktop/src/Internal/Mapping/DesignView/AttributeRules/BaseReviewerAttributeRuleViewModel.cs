using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>
  /// The base of the reviewer rules' view models. The dataset and field items a rule lists call
  /// <see cref="UpdateViewModelProperties"/> when they are checked or unchecked.
  /// </summary>
  internal abstract class BaseReviewerAttributeRuleViewModel : ViewModelBase
  {
    /// <summary>An item of the rule changed; the rules that keep lists of items override this to take the change.</summary>
    public virtual void UpdateViewModelProperties(object obj)
    {
    }
  }
}
