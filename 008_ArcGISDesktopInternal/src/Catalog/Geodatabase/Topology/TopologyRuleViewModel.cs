using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology
{
  /// <summary>
  /// One rule of a topology: an origin feature class (and subtype), a rule type and, for rules between two
  /// classes, a destination feature class (and subtype).
  /// </summary>
  internal class TopologyRuleViewModel : PropertyChangedBase
  {
    private TopologyFeatureClassViewModel _featureClass1;
    private TopologyFeatureClassViewModel _featureClass2;
    private string _subtype1;
    private string _subtype2;
    private KeyValuePair<TopologyRuleType, string>? _selectedRuleType;

    public TopologyFeatureClassViewModel FeatureClass1
    {
      get { return _featureClass1; }
      set { SetProperty(ref _featureClass1, value, () => FeatureClass1); }
    }

    public TopologyFeatureClassViewModel FeatureClass2
    {
      get { return _featureClass2; }
      set { SetProperty(ref _featureClass2, value, () => FeatureClass2); }
    }

    public string Subtype1
    {
      get { return _subtype1; }
      set { SetProperty(ref _subtype1, value, () => Subtype1); }
    }

    public string Subtype2
    {
      get { return _subtype2; }
      set { SetProperty(ref _subtype2, value, () => Subtype2); }
    }

    public KeyValuePair<TopologyRuleType, string>? SelectedRuleType
    {
      get { return _selectedRuleType; }
      set
      {
        if (SetProperty(ref _selectedRuleType, value, () => SelectedRuleType))
          NotifyPropertyChanged("HasDestinationFeatureClasses");
      }
    }

    /// <summary>
    /// Whether the selected rule relates the origin class to a second class: the rule type's name starts with two
    /// shape names (AreaLine_, PointPoint_ ...), where a one-class rule starts with one (Area_, Line_, Point_).
    /// </summary>
    public bool HasDestinationFeatureClasses
    {
      get
      {
        string name = SelectedRuleType?.Key.ToString();
        int i = name?.IndexOf('_') ?? -1;
        return i > 0 && name.Substring(0, i) is not ("Area" or "Line" or "Point");
      }
    }

    /// <summary>A row the user added but filled in nothing.</summary>
    public bool IsEmpty()
    {
      return FeatureClass1 == null && FeatureClass2 == null && SelectedRuleType == null
        && string.IsNullOrEmpty(Subtype1) && string.IsNullOrEmpty(Subtype2);
    }
  }
}
