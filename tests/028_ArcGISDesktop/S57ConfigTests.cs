/*
 * Tests reading a maritime product configuration and validating S-100 feature attributes. The
 * first test writes a small S-57 data dictionary and a TEST product file into the install path's
 * Resources\Maritime folder. It has S57Config.ReadConfig load them, checks the maps built from
 * them, and deletes both files in finally. The second test wraps one non-nullable attribute in an
 * S100FeatureModel and checks validity before and after the attribute is emptied.
 */
using System;
using System.IO;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Maritime;
using ArcGIS.Desktop.Internal.Maritime.S100;
using Xunit;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace Tests.Maritime
{
  public class S57ConfigTests
  {
    /// <summary>
    /// Defines the objects BCNCAR and BCNLAT and the list attribute 75 COLOUR. Code 402 is left
    /// out, so the test can see ReadConfig add it.
    /// </summary>
    private const string Dictionary =
      "<S57DATADICTIONARY>" +
      "<S57OBJECT code=\"5\" acronym=\"BCNCAR\" name=\"Beacon, cardinal\"/>" +
      "<S57OBJECT code=\"7\" acronym=\"BCNLAT\" name=\"Beacon, lateral\"/>" +
      "<S57ATTRIBUTE code=\"75\" acronym=\"COLOUR\" type=\"L\" format=\"\"><ExpectedInput code=\"1\" value=\"white\"/></S57ATTRIBUTE>" +
      "</S57DATADICTIONARY>";

    /// <summary>
    /// Group 2 is marked as the S-57 group. The common field Symbol_C is read-only and maps to
    /// SYMBOL on AidsToNavigationP. Both objects map to subtypes of AidsToNavigationP: BCNCAR binds
    /// COLOUR as mandatory plus NOBJNM (402), and BCNLAT binds COLOUR only.
    /// </summary>
    private const string Product =
      "<PRODUCT name=\"test\">" +
      "<ATTRIBUTE_GROUPS s57_group_id=\"2\" default_group_id=\"1\"><GROUP id=\"1\" name=\"General\"/><GROUP id=\"2\" name=\"S-57\"/></ATTRIBUTE_GROUPS>" +
      "<COMMONFIELDS><COMMONFIELD name=\"Symbol_C\" field=\"SYMBOL\" gdb_object_name=\"AidsToNavigationP\" group_id=\"1\" is_read_only=\"true\"/></COMMONFIELDS>" +
      "<PRODUCTMAP>" +
      "<OBJECTMAP><S57OBJECT name=\"BCNCAR\"/><GDBOBJECT name=\"AidsToNavigationP\" subtype=\"Beacon_Cardinal\"/>" +
      "<ATTRIBUTEMAP><S57ATTRIBUTE code=\"75\" name=\"COLOUR\" mandatory=\"true\"/><GDBATTRIBUTE name=\"COLOUR\"/></ATTRIBUTEMAP>" +
      "<ATTRIBUTEMAP><S57ATTRIBUTE code=\"402\" name=\"NOBJNM\"/><GDBATTRIBUTE name=\"NOBJNM\"/></ATTRIBUTEMAP></OBJECTMAP>" +
      "<OBJECTMAP><S57OBJECT name=\"BCNLAT\"/><GDBOBJECT name=\"AidsToNavigationP\" subtype=\"Beacon_Lateral\"/>" +
      "<ATTRIBUTEMAP><S57ATTRIBUTE code=\"75\" name=\"COLOUR\"/><GDBATTRIBUTE name=\"COLOUR\"/></ATTRIBUTEMAP></OBJECTMAP>" +
      "</PRODUCTMAP></PRODUCT>";

    // A product configuration maps S-57 objects to feature class subtypes: the class takes the union of
    // its objects' attribute bindings (one binding for an attribute that both map to the same field),
    // codes missing from the data dictionary are added to it, and common fields are found by table
    // and field whatever their case.
    [Fact]
    public void ReadConfig_BindsProductAttributesToFeatureClasses()
    {
      string resources = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath + @"\Resources\Maritime\";
      // ReadConfig("TEST") is expected to find its product file under the name TEST_product.xml in
      // the same folder as the dictionary.
      string dictionaryFile = resources + "S57DataDictionary.xml", productFile = resources + "TEST_product.xml";
      // CreateDirectory makes any missing folders and does nothing if they already exist.
      Directory.CreateDirectory(Path.GetDirectoryName(dictionaryFile));
      File.WriteAllText(dictionaryFile, Dictionary);
      File.WriteAllText(productFile, Product);
      try
      {
        var config = new S57Config();
        config.ReadConfig("TEST");

        Assert.Equal("TEST", config.ProductName);
        Assert.Equal("BCNLAT", config.SubtypeNameToS57Feature["Beacon_Lateral"]);
        var classBindings = config.FeatureClassToS57AttributesBinding["AidsToNavigationP"];
        // Both subtypes bind COLOUR to the same field, so the class holds two bindings, COLOUR
        // then NOBJNM, not three.
        Assert.Equal(new[] { "COLOUR", "NOBJNM" }, classBindings.Select(binding => binding.GDBAttributeName).ToArray());
        var colour = config.S57FeatureToAttributesBinding["BCNCAR"].First(binding => binding.GDBAttributeName == "COLOUR");
        Assert.True(colour.IsMandatory);
        // The dictionary's type "L" is read as List.
        Assert.Equal(S57AttributeType.List, colour.S57Attribute.Type);
        // Code 402 was missing from the dictionary file. After ReadConfig the static
        // DataDictionary holds it, with the acronym NOBJNM taken from the product.
        Assert.Equal("NOBJNM", S57Config.DataDictionary.AttributeCodeToS57Attribute[402].Acronym);
        // The S-57 group is the one whose id matches s57_group_id, here 2, named "S-57".
        Assert.Equal("S-57", AttributeGroup.S57AttributesGroup.Name);

        // Field and table are matched without regard to case, so "symbol" and "aidstonavigationp"
        // find SYMBOL on AidsToNavigationP; a null subtype is accepted.
        Assert.True(config.GetFieldConfigForGdbObjectAndSubtype("symbol", null, "aidstonavigationp", out var fields));
        Assert.True(fields.Single().IsReadOnly);
        // With a null table the lookup fails, even for the exact field name.
        Assert.False(config.GetFieldConfigForGdbObjectAndSubtype("SYMBOL", null, null, out _));
        // Common field names are also matched without regard to case: "symbol_c" gives the
        // database field SYMBOL.
        Assert.True(config.GetGDBFieldForCommonFieldName("symbol_c", out string gdbField));
        Assert.Equal("SYMBOL", gdbField);
      }
      finally
      {
        // The finally block removes both files even when an assertion fails; the created folder is
        // left.
        File.Delete(dictionaryFile);
        File.Delete(productFile);
      }
    }

    // An S-100 feature's attributes can only be saved when each is valid: a field that takes no nulls
    // and is emptied makes the whole feature model invalid.
    [Fact]
    public void EmptiedRequiredAttribute_MakesFeatureModelInvalid()
    {
      // The attribute starts with the value 1 and takes no nulls, so the model is valid at first.
      var attribute = new Attribute("CATCAM", "CATCAM", FieldType.Integer, true, false, null, new object[] { 1 }) { IsNullable = false };
      var model = new S100FeatureModel(new FeatureDefinition { Code = "CardinalBeacon" }, new FeatureCatalog(), null);
      model.Attributes.Add(new S100AttributeModel(attribute, new AttributeBindingDefinition { RefAttributeCode = "categoryOfCardinalMark" }));
      Assert.True(model.IsValid);

      // The value is emptied on the Attribute itself, not through the model, yet the model becomes
      // both invalid and dirty.
      attribute.SetValue(DBNull.Value);
      Assert.False(model.IsValid);
      Assert.True(model.IsDirty);
    }
  }
}
