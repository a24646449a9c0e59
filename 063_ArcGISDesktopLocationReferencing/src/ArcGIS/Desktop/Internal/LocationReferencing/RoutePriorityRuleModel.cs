using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.DataSources;

namespace ArcGIS.Desktop.Internal.LocationReferencing
{
  /// <summary>One route priority rule as the network property page lists it: its name and its property rows.</summary>
  public class RoutePriorityRuleModel : PropertyChangedBase
  {
    private string _ruleName = "";
    private ObservableCollection<NameValuePairViewModel> _ruleProperties = new ObservableCollection<NameValuePairViewModel>();

    public string RuleName
    {
      get { return _ruleName; }
      set { SetProperty(ref _ruleName, value, () => RuleName); }
    }

    public ObservableCollection<NameValuePairViewModel> RuleProperties
    {
      get { return _ruleProperties; }
      set { SetProperty(ref _ruleProperties, value, () => RuleProperties); }
    }
  }
}
