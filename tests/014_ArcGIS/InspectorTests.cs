using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace Tests.ArcGISDesktopEditing
{
  [Collection("Framework model")]
  public class InspectorTests
  {
    private static readonly SubtypeValue[] RoadSubtypes = { new SubtypeValue(1, "Highway"), new SubtypeValue(2, "Street") };

    // Two rows of a roads layer as the inspector's load hands them over: field by field, a value a row.
    private static Inspector LoadTwoRoads(FeatureLayer layer, object secondName)
    {
      var inspector = new Inspector();
      inspector.Fill(layer, new long[] { 7, 9 }, new List<Attribute>
      {
        new Attribute("OBJECTID", "", FieldType.OID, false, false, null, new object[] { 7L, 9L }),
        new Attribute("NAME", "Road name", FieldType.String, true, false, null, new object[] { "Main", secondName }),
        new SubtypeAttribute("ROADCLASS", "", FieldType.Integer, true, 1, new object[] { 2, 2 }, RoadSubtypes),
      });
      return inspector;
    }

    [Fact]
    public void RowsThatDifferShowNoValueUntilOneIsGivenForAll()
    {
      var inspector = LoadTwoRoads(new FeatureLayer(), "Elm");
      var name = inspector.FindInspectorAttribute("NAME");
      Assert.True(name.HasMultipleValues);
      Assert.Null(name.CurrentValue);
      Assert.Equal(-1, inspector.ObjectID);

      // A change of a field the geodatabase keeps is no valid edit.
      inspector["OBJECTID"] = 8L;
      Assert.True(inspector.IsDirty);
      Assert.False(inspector.HasValidEdits);

      name.CurrentValue = "Elm";
      Assert.False(name.HasMultipleValues);

      InspectorConfig.SetFilter(inspector, attribute => !attribute.IsSystemField);
      Assert.Equal(new[] { "NAME", "ROADCLASS" }, inspector.Select(attribute => attribute.FieldName));
    }
  }
}
