/*
 * Bindable row for one parcel rule: origin class and subtype, rule name and type, and an optional
 * destination class and subtype, each stored through SetProperty.
 * ParcelDatasetModel.InitializeRulesAsync fills it from a rule's property set.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset
{
  class ParcelRuleModel : ViewModelBase
  {
    private string _featureClass1;
    private string _subtype1;
    private string _ruleName;
    private esriParcelRuleType _ruleType;
    private string _featureClass2;
    private string _subtype2;

    public string FeatureClass1
    {
      get
      {
        return _featureClass1;
      }
      set
      {
        SetProperty(ref _featureClass1, value, () => FeatureClass1);
      }
    }

    public string SubType1
    {
      get
      {
        return _subtype1;
      }
      set
      {
        SetProperty(ref _subtype1, value, () => SubType1);
      }
    }

    public string RuleName
    {
      get
      {
        return _ruleName;
      }
      set
      {
        SetProperty(ref _ruleName, value, () => RuleName);
      }
    }

    /// <summary>
    /// Stays at the enum default when the source text does not parse.
    /// </summary>
    public esriParcelRuleType RuleType
    {
      get
      {
        return _ruleType;
      }
      set
      {
        SetProperty(ref _ruleType, value, () => RuleType);
      }
    }

    /// <summary>
    /// Null when the rule's destination class equals its origin class; SubType2 is then null too.
    /// </summary>
    public string FeatureClass2
    {
      get
      {
        return _featureClass2;
      }
      set
      {
        SetProperty(ref _featureClass2, value, () => FeatureClass2);
      }
    }

    public string SubType2
    {
      get
      {
        return _subtype2;
      }
      set
      {
        SetProperty(ref _subtype2, value, () => SubType2);
      }
    }
  }
}
