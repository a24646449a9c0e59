using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.RelationshipClass;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.Catalog
{
  public class PropertySetPagesTests
  {
    // The native topology summary as a property set: one nested set per rule, keyed by the rule's id.
    private class PropertySet : INativePropertySet
    {
      private readonly List<KeyValuePair<string, object>> _items = new();
      public PropertySet Add(string key, object value) { _items.Add(new(key, value)); return this; }
      public int Count() => _items.Count;
      public void GetKeyValue(int p, out string key, out object value) { key = _items[p].Key; value = _items[p].Value; }
      public object GetValue(string key) => _items.FirstOrDefault(i => i.Key == key).Value;
      public bool ContainsKey(string key) => _items.Any(i => i.Key == key);
      public void AddKeyValue(string key, object value) => Add(key, value);
      public void SetValue(string key, object value) => Add(key, value);
      public void RemoveKey(string key) => _items.RemoveAll(i => i.Key == key);
    }

    // Job: the topology's errors page lists one row per rule and a totals row summing errors and exceptions.
    [Fact]
    public void ErrorsPageListsRulesAndTotals()
    {
      var summary = new PropertySet()
        .Add("r1", new PropertySet().Add("ORIGIN_CLASS_NAME", "Parcels").Add("RULE", "Must Not Overlap").Add("NUMBER_OF_ERRORS", 3).Add("NUMBER_OF_EXCEPTIONS", 1))
        .Add("r2", new PropertySet().Add("ORIGIN_CLASS_NAME", "Roads").Add("DESTINATION_CLASS_NAME", "Parcels").Add("NUMBER_OF_ERRORS", 5))
        .Add("note", "not a rule");

      var rows = new ErrorsViewModel().GetErrors(summary);

      Assert.Equal(new[] { "r1", "r2", null }, rows.Select(r => r.Key));
      Assert.Equal("Must Not Overlap", rows[0].Rule);
      Assert.Equal("Parcels", rows[1].FeatureClass2);
      Assert.Null(rows[1].Exceptions);
      Assert.Equal(("8", "1"), (rows[2].Errors, rows[2].Exceptions));
      Assert.Null(new ErrorsViewModel().GetErrors(null));
    }

    // Job: the errors summary exported as CSV keeps one field per column when a class or rule name holds a comma.
    [Fact]
    public void ErrorsCsvQuotesFieldsWithCommas()
    {
      var page = new ErrorsViewModel();
      page.LoadErrors(new PropertySet()
        .Add("r1", new PropertySet().Add("ORIGIN_CLASS_NAME", "Roads, Main").Add("RULE", "Must Not Overlap").Add("NUMBER_OF_ERRORS", 2)));

      var firstLine = page.ErrorsToCSV().Split(System.Environment.NewLine)[0];

      Assert.Contains("\"Roads, Main\"", firstLine);
      Assert.Equal(7, firstLine.Replace("\"Roads, Main\"", "x").Split(',').Length);
    }
  
    // Job: the relationship class's rules page reads the stored rules; a negative bound shows empty and marks the
    // rule as one to remove, and a change the user makes after the load marks the rule for the update tool.
    [Fact]
    public void RulesPageReadsRulesAndMarksEdits()
    {
      var stored = new PropertySet()
        .Add("1", new PropertySet().Add("ORIGIN_SUBTYPE", "Main").Add("ORIGIN_MIN", 1).Add("ORIGIN_MAX", 3).Add("DESTINATION_MIN", -1));

      var rule = new RulesViewModel().GetRules(stored).Single();

      Assert.Equal(("Main", "1", "3", "", ""), (rule.OriginSubtype, rule.OriginMin, rule.OriginMax, rule.DestinationSubtype, rule.DestinationMin));
      Assert.False(rule.AddRule);
      Assert.Equal(RulesViewModel.EditState.Unchanged, rule.EditState);
      rule.AddRule = true;
      Assert.Equal(RulesViewModel.EditState.Modified, rule.EditState);
    }
  
    // Job: the table's relationships page lists each relationship class with its four main rows (the values taken
    // out of the set) and its other properties under a group of their own.
    [Fact]
    public void RelationshipsPageListsClassesWithMainRowsAndOthers()
    {
      var info = new PropertySet().Add("INFO_ROLE", "Origin").Add("INFO_CARDINALITY", "1-M").Add("NOTIFICATION", "None");
      var vm = new RelationshipsViewModel();
      vm.LoadChildren(new PropertySet().Add("ParcelsToOwners", info).Add("skipped", "not a set"));

      var relationship = vm.Children.Single();
      Assert.Equal("ParcelsToOwners", relationship.Name);
      var main = (DisplayPropertiesViewModel)relationship.Children[0];
      Assert.Equal(new[] { "Origin", "", "1-M", "" }, main.Children.Select(r => r.PropertyValue));
      Assert.False(info.ContainsKey("INFO_ROLE"));
      var others = (DisplayPropertiesViewModel)((RelationshipPropertiesViewModel)relationship.Children[1]).Children.Single();
      Assert.Single(others.Children);
    }
}
}
