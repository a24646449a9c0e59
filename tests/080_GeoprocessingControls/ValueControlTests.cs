using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.GeoprocessingControls
{
  // The value controls of a tool's parameters, made from the parameters' definitions through the configurations'
  // category of value controls, as the tool dialog and the environment pages make them.
  [Collection("Framework model")]
  public class ValueControlTests
  {
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    public ValueControlTests()
    {
      Model.Reset();
      foreach (var daml in new[] { Path.Combine("019_ArcGISDesktop", "src", "ADGeoProcessing.daml"), Path.Combine("080_GeoprocessingControls", "src", "GeoprocessingControls.daml") })
      {
        var config = XDocument.Load(Path.Combine(RepositoryFolder(), daml));
        Model.CustomizationRegistry.AddConfiguration(config, Path.Combine(AppContext.BaseDirectory, (string)config.Root.Attribute("defaultAssembly")));
      }
    }

    private static XElement Parameter(string name, string datatype, string controlGuid = null)
    {
      var param = new XElement("param", new XAttribute("name", name), new XAttribute("type", "Required"),
        new XElement("displayname", name), new XElement("category", "General"), new XElement("datatype", new XAttribute("name", datatype)));
      if (controlGuid != null)
        param.SetAttributeValue("control_guid", controlGuid);
      return param;
    }

    // The host that a control hands its edited value to (the tool dialog's part of it).
    private sealed class Host : IValueEdit
    {
      public readonly List<string> Updates = new List<string>();
      public Task<string> GetValueAsync(IValueControl paramViewModel) => Task.FromResult<string>(null);
      public void UpdateValue(IValueControl param) => Updates.Add(param.getValueRaw());
      public Task<string> getMetadataAsync(string paramName) => Task.FromResult<string>(null);
      public bool NoLabels() => false;
      public bool add_many(IValueControl param, string[] values) => false;
      public IValueControl[] GetDependency(IValueControl from) => Array.Empty<IValueControl>();
      public void SetBusy(bool busy) { }
    }

    private static object Property(object o, string name) => o.GetType().GetProperty(name).GetValue(o);

    // A linear unit parameter gets the linear unit control, which splits its value into number and unit, and hands
    // the value back when the unit is changed.
    [Fact]
    public void LinearUnitParameter_ControlSplitsAndRejoinsTheValue()
    {
      var ctrl = ValueControlBase.createControl(Parameter("distance", "GPLinearUnit"));
      Assert.Equal("Geoprocessing.Controls.gpLinearUnit", ctrl.GetType().FullName);
      Assert.Equal("distance", ctrl.paramName);
      Assert.Equal("General", ctrl.Category);

      var host = new Host();
      ctrl.bind(host);
      ctrl._valueXml = new XElement("param", new XElement("value", "10 Meters"));
      ctrl.setValueRaw("10 Meters");
      Assert.Equal("10", Property(ctrl, "UnitValue"));
      Assert.Equal("Meters", Property(ctrl, "UnitType"));
      Assert.Empty(host.Updates);

      ctrl.GetType().GetProperty("UnitType").SetValue(ctrl, "Feet");
      Assert.Equal("10 Feet", ctrl.getValueRaw());
      Assert.Equal(new[] { "10 Feet" }, host.Updates);
    }

    // A long parameter gets the number control: a number typed in is handed to the host, text that is no number is
    // refused and leaves the value as it was.
    [Fact]
    public void LongParameter_TakesNumbers_AndRefusesOtherText()
    {
      var ctrl = ValueControlBase.createControl(Parameter("count", "GPLong"));
      Assert.Equal("Geoprocessing.Controls.gpLong", ctrl.GetType().FullName);
      var host = new Host();
      ctrl.bind(host);
      ctrl._valueXml = new XElement("param", new XElement("value", "3"));
      ctrl.setValueRaw("3");

      var valueT = ctrl.GetType().GetProperty("ValueT");
      valueT.SetValue(ctrl, "12");
      Assert.Equal("12", ctrl.getValueRaw());
      Assert.Equal(new[] { "12" }, host.Updates);

      var refused = Assert.Throws<System.Reflection.TargetInvocationException>(() => valueT.SetValue(ctrl, "twelve"));
      Assert.IsType<OverflowException>(refused.InnerException);
      Assert.Equal("12", ctrl.getValueRaw());
    }

    // A parameter that names its control by GUID gets that control, whatever its data type; a data type that no
    // control is registered for gets the text control.
    [Fact]
    public void ControlGuid_WinsOverTheDataType_AndUnknownTypesGetTheTextControl()
    {
      Assert.Equal("Geoprocessing.Controls.gpSlider", ValueControlBase.createControl(Parameter("weight", "GPDouble", "esri_geoprocessing_gpSlider")).GetType().FullName);
      Assert.IsType<gpString>(ValueControlBase.createControl(Parameter("name", "GPString")));
      Assert.IsType<gpString>(ValueControlBase.createControl(Parameter("other", "GPNoSuchType")));
    }

    // With a unit domain in the value, only the domain's units are offered (in the control's order), and a value
    // without a unit takes the first unit of the domain.
    [Fact]
    public void UnitDomain_LimitsTheUnits_AndAValueWithoutUnitTakesTheFirst()
    {
      var ctrl = ValueControlBase.createControl(Parameter("area", "GPArealUnit"));
      ctrl._valueXml = new XElement("param", new XElement("choice", new XElement("item", "SquareMeters"), new XElement("item", "Hectares")));
      ctrl.setValueRaw("5");
      Assert.Equal("5", Property(ctrl, "UnitValue"));
      Assert.Equal("SquareMeters", Property(ctrl, "UnitType"));
      var units = ((IEnumerable<KeyValuePair<string, string>>)Property(ctrl, "UnitList")).Select(it => it.Key);
      Assert.Equal(new[] { "Hectares", "SquareMeters" }, units);
    }

    // A radius value picks its group by its first word and fills the group's numbers; a fixed radius of zero
    // distance clears the group, and an edited number rebuilds the value for the host.
    [Fact]
    public void Radius_ValueFillsItsGroup_AndAnEditRebuildsTheValue()
    {
      var ctrl = ValueControlBase.createControl(Parameter("radius", "GPSARadius"));
      var host = new Host();
      ctrl.bind(host);
      ctrl.setValueRaw("VARIABLE 12 5000");
      Assert.Equal(0, Property(ctrl, "CurSel"));
      var groups = (Array)Property(ctrl, "Items");
      var variable = (Array)Property(groups.GetValue(0), "Params");
      Assert.Equal("12", Property(variable.GetValue(0), "Value"));
      Assert.Equal("5000", Property(variable.GetValue(1), "Value"));

      variable.GetValue(0).GetType().GetProperty("Value").SetValue(variable.GetValue(0), "15");
      Assert.Equal("VARIABLE 15 5000", ctrl.Value);
      Assert.Equal(new[] { "VARIABLE 15 5000" }, host.Updates);

      ctrl.setValueRaw("FIXED 0 3");
      var fixedGroup = (Array)Property(groups.GetValue(1), "Params");
      Assert.Equal(1, Property(ctrl, "CurSel"));
      Assert.Equal(string.Empty, Property(fixedGroup.GetValue(0), "Value"));
      Assert.Equal(string.Empty, Property(fixedGroup.GetValue(1), "Value"));
    }

    // A check list (named by its control GUID) makes its items from the choice list and checks those the value
    // names; checking one more item hands the joined keys to the host.
    [Fact]
    public void CheckList_ChecksTheValuesItems_AndACheckJoinsTheKeys()
    {
      var ctrl = (Geoprocessing.Controls.gpCheckList)ValueControlBase.createControl(Parameter("fields", "GPMultiValue", "esri_geoprocessing_gpCheckList"));
      var host = new Host();
      ctrl.bind(host);
      ctrl._valueXml = new XElement("param", new XElement("choice", new XAttribute("type", "list"),
        new XElement("item", "A"), new XElement("item", "B"), new XElement("item", "C")));
      ctrl.setValueRaw("A;C");
      Assert.Equal(new[] { true, false, true }, ctrl.Items.Select(it => it.IsCheckedOn));
      Assert.Empty(host.Updates);

      ctrl.Items[1].IsCheckedOn = true; // as the view's check command does: the item checked, then its write-back raised
      ctrl.Items[1].triggerNotify++;
      Assert.Equal(new[] { "A;B;C" }, host.Updates);
    }

    // An extent value fills the four coordinates and names its coordinate system; an edited coordinate makes the
    // value again with the coordinate system kept.
    [Fact]
    public void Extent_ValueFillsTheCoordinates_AndAnEditRebuildsTheValue()
    {
      var ctrl = (Geoprocessing.Controls.gpExtent)ValueControlBase.createControl(Parameter("extent", "GPExtent"));
      var host = new Host();
      ctrl.bind(host);
      ctrl._valueXml = new XElement("param");
      ctrl.setValueRaw("1 2 3 4 GEOGCS[\"GCS_WGS_1984\"]");
      Assert.Equal(new[] { "1", "2", "3", "4" }, ctrl.Params.Select(it => it.Value));
      Assert.Equal("GCS WGS 1984", ctrl.ExtentCoordinateSystem);
      Assert.Empty(host.Updates);

      ctrl.Params[2].Value = "5";
      Assert.Equal(new[] { "1 2 5 4 GEOGCS[\"GCS_WGS_1984\"]" }, host.Updates);
    }

    // A field info value as the control writes it, each new name between quotes, fills one row a field.
    [Fact]
    public void FieldInfo_ReadsQuotedNewNames()
    {
      var ctrl = (Geoprocessing.Controls.gpFieldInfo)ValueControlBase.createControl(Parameter("field_info", "GPFieldInfo"));
      ctrl.setValueRaw("POP 'POP' VISIBLE NONE;AREA 'Land Area' HIDDEN RATIO");
      Assert.Equal(new[] { "POP", "AREA" }, ctrl.Items.Select(it => it.FieldName));
      Assert.Equal(new[] { "POP", "Land Area" }, ctrl.Items.Select(it => it.NewFieldName));
      Assert.Equal(new[] { true, false }, ctrl.Items.Select(it => it.Visible));
      Assert.Equal(new[] { false, true }, ctrl.Items.Select(it => it.UseRatioPolicy));
    }

    // A pyramids environment value of the six parts that the control writes fills its settings.
    [Fact]
    public void PyramidsEnvironment_ValueFillsTheSettings()
    {
      var ctrl = ValueControlBase.createControl(Parameter("pyramid", "GPSAGDBEnvPyramid"));
      ctrl.setValueRaw("PYRAMIDS 3 BILINEAR JPEG 80 SKIP_FIRST");
      Assert.Equal("3", Property(ctrl, "levels"));
      Assert.Equal("BILINEAR", Property(ctrl, "resamplingMethod"));
      Assert.Equal("JPEG", Property(ctrl, "compressionType"));
      Assert.Equal(80, Property(ctrl, "compressionQuality"));
      Assert.Equal(true, Property(ctrl, "skipFirst"));
    }

    // A code block parameter gets the code block control: the value's escaped line breaks become lines, shown with
    // Windows line breaks and handed back with plain ones and tabs as spaces.
    [Fact]
    public void CodeBlockParameter_EditsTheBlockAsLines()
    {
      var ctrl = ValueControlBase.createControl(Parameter("code_block", "GPString", "esri_geoprocessing_gpCodeBlockEdit"));
      Assert.Equal("Geoprocessing.Controls.gpCodeBlockEdit", ctrl.GetType().FullName);

      var host = new Host();
      ctrl.bind(host);
      ctrl.setValueRaw("def f(x):\\n    return x");
      Assert.Equal("def f(x):\r\n    return x", Property(ctrl, "Text"));

      ctrl.GetType().GetProperty("Text").SetValue(ctrl, "def f(x):\r\n\treturn 2");
      Assert.Equal(new[] { "def f(x):\n    return 2" }, host.Updates);
    }

    // A network analysis class field map whose domain lists no fields of its location fields' types still shows every
    // location row (with no field to pick) and writes each into the value.
    [Fact]
    public void NAClassFieldMap_LocationFieldsWithoutFieldsOfTheirType_AreAllShown()
    {
      var ctrl = (Geoprocessing.Controls.naClassFieldMap)ValueControlBase.createControl(Parameter("field_mappings", "NAClassFieldMap", "NAClassFieldMap"));
      XElement Field(string name, string type) => new XElement("field", new XAttribute("prop_name", name), new XAttribute("type", type),
        new XAttribute("mapped_field", ""), new XAttribute("default_val", ""));
      ctrl._valueXml = new XElement("param", new XElement("domain_root",
        new XElement("location_fields", new XElement("location", new XAttribute("set_check", "1"), new XAttribute("show_window", "show"),
          new XAttribute("enable_window", "true"))),
        new XElement("field_domains", new XElement("date", new XElement("fieldName", "ArriveTime"))),
        new XElement("fields",
          new XElement("regular_fields", Field("TimeWindowStart", "Date")),
          new XElement("location_fields", Field("SourceID", "Integer"), Field("PosAlong", "Double")))));
      ctrl.setValueRaw("TimeWindowStart ArriveTime #");

      Assert.Equal(new[] { "TimeWindowStart", "Network Location Fields:", "SourceID", "PosAlong" },
        ctrl.RegularItems.Select(it => it.na_property.prop_name));
      Assert.Equal("TimeWindowStart ArriveTime #;SourceID # #;PosAlong # #", ctrl.getValueRaw());
    }
  }
}
