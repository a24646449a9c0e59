using ArcGIS.Desktop.Internal.DesktopService;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>A composite rule of the attribute rules view: its checks are the reviewer rules that name it (CompositeRuleName).</summary>
  internal class CompositeAttributeRuleViewModel : AttributeRuleViewModel
  {
    public CompositeAttributeRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key) : base(type, parentWorkspace, key)
    {
    }
  }
}
