using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Internal.Bathymetry.Controls;
using ArcGIS.Desktop.Internal.Bathymetry.Resources;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Bathymetry
{
  // The compose surface pane saves its order rules as JSON through RuleJsonConverter: a chosen attribute gives its
  // name, alias and order; a rule left at None writes nothing, so the pane leaves it (and its comma) out.
  public class RuleJsonConverterTests
  {
    // A rule as the pane holds it, its choices set in its fields: its constructor and setters reach the WPF
    // application's brushes and the pane.
    private static RuleVM Rule(Tuple<string, string> attribute, string order)
    {
      var rule = (RuleVM)RuntimeHelpers.GetUninitializedObject(typeof(RuleVM));
      typeof(RuleVM).GetField("_selectedAttribute", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rule, attribute);
      typeof(RuleVM).GetField("_selectedRule", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rule, order);
      return rule;
    }

    // The converter's output for the rule (the serializer's own look at RuleVM's members would load WPF).
    private static string Write(RuleVM rule)
    {
      var text = new StringWriter();
      new RuleJsonConverter().WriteJson(new JsonTextWriter(text), rule, JsonSerializer.CreateDefault());
      return text.ToString();
    }

    [Fact]
    public void AChosenRuleIsWrittenAndANoneRuleIsLeftOut()
    {
      var rule = Rule(Tuple.Create("SurveyDate", "Survey date"), ComposeSurfaceRes.Descending);
      Assert.Equal("{\"name\":\"SurveyDate\",\"alias\":\"Survey date\",\"orderRule\":\"" + ComposeSurfaceRes.Descending + "\"}",
        Write(rule));

      var none = Rule(Tuple.Create(ComposeSurfaceRes.None, ComposeSurfaceRes.None), ComposeSurfaceRes.Ascending);
      Assert.Equal("", Write(none));
    }
  }
}
