using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using quaraRel;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class MergePaneTests
  {
    private static MergeEntityInfoModel Entity(long oid, params (string Name, esriFieldType Type, object Value)[] properties)
    {
      var entity = new MergeEntityInfoModel(null, "Person", null, new List<string>(), new List<object>(), true) { OId = oid, GlobalId = Guid.NewGuid(), DisplayName = "p" + oid };
      foreach (var (name, type, value) in properties)
        entity.Properties.Add(new MergePropertyInfoModel(new MergePropertyValueInfoModel(false, type, value)) { Name = name, DataType = type, IsNullable = true });
      return entity;
    }

    [Fact]
    public void KeepingAnEntityOffersTheOthersValuesAndTheMergeUpdatesItAndDeletesTheOthers()
    {
      var kept = Entity(1, ("name", esriFieldType.esriFieldTypeString, "Ann"));
      var other = Entity(2, ("name", esriFieldType.esriFieldTypeString, "Anna"), ("age", esriFieldType.esriFieldTypeInteger, 30));
      var pane = new MergePaneViewModel();
      pane.Entities.Add(kept);
      pane.Entities.Add(other);

      pane.PreservedEntity = kept;
      var name = kept.Properties.Single(p => p.Name == "name");
      name.CurrentValue = name.AvailablePropertyValues.Single(v => v.IsNew);
      var age = kept.Properties.Single(p => p.Name == "age");
      age.AddProperty = true;
      age.CurrentValue = age.AvailablePropertyValues.Last();

      var request = MergePaneViewModel.BuildMergeRequest(kept, new List<MergeEntityInfoModel> { other });

      Assert.True(kept.IsPreserved && !other.IsPreserved);
      Assert.Equal(new[] { "age" }, request.NewProps.Select(p => p.propName));
      Assert.Equal(("Person", 0, 1), (request.AddProps.Single().typeName, request.AddProps[0].newPropsStartIndex, request.AddProps[0].newPropsCount));
      Assert.Equal(new[] { ("name", (object)"Anna"), ("age", 30) }, request.PropValues.Select(v => (v.propName, v.propValues.Single())));
      Assert.Equal((1L, 2), (request.Updates.Single().OID, request.Updates[0].propValuesCount));
      Assert.Equal(new[] { 2L }, request.Deletes.Single().OIDs);
    }
  }
}
