/*
 * A test-local property set and a DispatchProxy item info service feed the rules to
 * ParcelDatasetModel. The order matters: set Rules, register the service, reset the shared model,
 * then call InitializeRulesAsync with a parcel dataset item info. The test then checks which
 * entries become rules and how their fields are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog.Geodatabase.ParcelDataset;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using Xunit;

namespace Tests.Catalog
{
  // The parcel dataset's rules page, read through the core's item info helper from a test item info service.
  public class ParcelDatasetRulesTests
  {
    /// <summary>
    /// A list-backed property set that keeps insertion order and duplicates. SetValue appends
    /// rather than replaces, so GetValue returns the first entry for a key, or null when the key is
    /// missing.
    /// </summary>
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      /// <summary>
      /// Reads by position p; a position outside the list throws from List.
      /// </summary>
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    public class RulesService : DispatchProxy
    {
      /// <summary>
      /// Static, so every proxy instance and every test shares it; it must be set before the model
      /// asks for rules.
      /// </summary>
      internal static object Rules;
      /// <summary>
      /// Any other call gets null.
      /// </summary>
      protected override object Invoke(MethodInfo method, object[] args) =>
        method.Name == "GetParcelRulesPropertiesFromItemInfo" ? Rules : null;
    }

    // Job: the parcel dataset's properties list its rules: one row a rule set, the destination shown only when it is
    // another class, and an unknown rule type left at none.
    [Fact]
    public async Task RulesPageListsTheDatasetsRules()
    {
      // r1's destination is its own origin class, so the model leaves FeatureClass2 null. r2's
      // rule type is not a known name, so it becomes none. "note" is a plain string, not a
      // property set, and yields no rule, which leaves two.
      RulesService.Rules = new PropertySet()
        .Add("r1", new PropertySet().Add("ORIGIN_CLASS_NAME", "Parcels").Add("ORIGIN_SUBTYPE_NAME", "Lot")
          .Add("RULE_TYPE", "esriPRTNonEmptyRecordId").Add("RULE_NAME", "Record").Add("DESTINATION_CLASS_NAME", "Parcels"))
        .Add("r2", new PropertySet().Add("ORIGIN_CLASS_NAME", "Parcels").Add("RULE_TYPE", "Unknown")
          .Add("DESTINATION_CLASS_NAME", "Records").Add("DESTINATION_SUBTYPE_NAME", "Deed"))
        .Add("note", "not a rule");
      ServiceManager.Register(DispatchProxy.Create<IItemInfoService, RulesService>());
      // Instance is shared across tests, so it is reset here before this test's rules are read
      // into it.
      ParcelDatasetModel.Reset();

      Assert.True(await ParcelDatasetModel.Instance.InitializeRulesAsync(new ItemInfoValue { typeID = "fgdb_parcel_dataset" }));

      var rules = ParcelDatasetModel.Instance.Rules;
      Assert.Equal(2, rules.Count);
      Assert.Equal(("Parcels", "Lot", esriParcelRuleType.esriPRTNonEmptyRecordId, "Record", null), (rules[0].FeatureClass1, rules[0].SubType1, rules[0].RuleType, rules[0].RuleName, rules[0].FeatureClass2));
      Assert.Equal((esriParcelRuleType.esriPRTNone, "Records", "Deed"), (rules[1].RuleType, rules[1].FeatureClass2, rules[1].SubType2));
      Assert.True(ParcelDatasetModel.Instance.HasParcelRules);
    }
  }
}
