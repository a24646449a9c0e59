/*
 * Stores topology rule data: a feature class name with its own copy of a subtype list, and a rule
 * that splits each "class:subtype" string into the part before the first colon and the part after
 * it.
 */
using System.Collections.Generic;
using System.Diagnostics;
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology
{
  class TargetFeatureClassSubtypesPair
  {
    internal TargetFeatureClassSubtypesPair(string featureClassName, List<string> subtypesList)
    {
      this.FeatureClassName = featureClassName;
      // Copying the items keeps later changes to the caller's list out of this pair.
      this.SubtypesList = new List<string>();

      foreach (string type in subtypesList)
      {
        this.SubtypesList.Add(type);
      }
    }

    internal string FeatureClassName { get; set; }

    internal List<string> SubtypesList { get; set; }
  }

  class RuleSet
  {
    private readonly string _featureClass1;
    private readonly string _subtype1;
    private readonly string _ruleType;
    private readonly string _featureClass2;
    private readonly string _subtype2;

    internal RuleSet(string featureClass1, string ruleType, string featureClass2)
    {
      // A null class makes the constructor return early, so every field stays null, including the
      // rule type.
      if (featureClass1 == null || featureClass2 == null)
      {
        Trace.WriteLine("LoadRulesDialog: Null feature class");
        return;
      }

      string[] fc1 = featureClass1.Split(':');
      this._featureClass1 = fc1[0];
      // "Roads:Primary" gives Roads and Primary, while "Roads" gives Roads and an empty subtype.
      this._subtype1 = fc1.Length > 1 ? fc1[1] : string.Empty;

      this._ruleType = ruleType;

      string[] fc2 = featureClass2.Split(':');
      this._featureClass2 = fc2[0];
      this._subtype2 = fc2.Length > 1 ? fc2[1] : string.Empty;
    }

    public string FeatureClass1 { get { return _featureClass1; } }
    public string Subtype1 { get { return _subtype1; } }
    public string RuleType { get { return _ruleType; } }
    public string FeatureClass2 { get { return _featureClass2; } }
    public string Subtype2 { get { return _subtype2; } }
  }
}
