/*
 * Checks pieces of the wizard's view model one at a time, each built from literals or parsed XML.
 * The pieces are the command a page sends and its cookie, a numeric parameter's bound, the
 * cross-validation table's header sort, the dataset helper's cokriging flag, the measurement error
 * value and a dataset item's field pick.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.GAWizard;
using Xunit;

namespace Tests.ArcGISDesktopGAWizard
{
  // The wizard's commands to the engine: a page's values go out in the command, and its result comes back by the cookie.
  public class WizardTests
  {
    [Fact]
    public void Command_CarriesPageValues_AndResultReturnsByCookie()
    {
      // The bool must come back as "true", not as bool.ToString's "True", so make_command writes
      // it in lower case.
      string cmd = wizard_vm.make_command("kriging-nb-set-param", "kriging-nb-params-refresh",
        new XElement("param", new XAttribute("name", "max")), 5, true);

      XElement root;
      // parse_command returns the cookie and hands out the parsed root, whose name attribute
      // carries the command name.
      Assert.Equal("kriging-nb-params-refresh", wizard_vm.parse_command(cmd, out root));
      Assert.Equal("kriging-nb-set-param", (string)root.Attribute("name"));
      Assert.Equal("max", (string)root.Element("param").Attribute("name"));
      Assert.Equal(new[] { "5", "true" }, root.Elements("value").Select(v => v.Value));
    }

    [Fact]
    public void NumericParameter_RefusesValueOutsideOpenBound_AndKeepsItsValue()
    {
      // With _min 0 and _min_include false the bound is open, so "0" is refused while any number
      // above it passes.
      var bandwidth = new paramResNumeric<double>("MA_BANDWIDTH") { Key = "Bandwidth", Value = "1", _min = 0.0, _min_include = false };

      Assert.Throws<System.OverflowException>(() => bandwidth.Value = "0");
      Assert.Throws<System.OverflowException>(() => bandwidth.Value = "abc");
      // Both refused sets left ValueT at 1, so a failing set keeps the earlier value.
      Assert.Equal(1.0, bandwidth.ValueT);
      // The name written out is Key, not the constructor's argument.
      Assert.Equal("Bandwidth", (string)bandwidth.ToXML().Attribute("name"));
    }

    [Fact]
    public void CrossValidationTable_SortsNumbersByValue_AndReversesOnSecondClick()
    {
      var t = new CrossValidation.table();
      // Compared as text, the order would be "-2", "10", "9"; the expected "-2", "9", "10" shows
      // the column is compared by number.
      t.load(XElement.Parse("<table><column name='err'/><row err='10'/><row err='9'/><row err='-2'/></table>"));

      // A header click runs its column's command with the column (as the page's column builder binds it).
      var err = t.columns[0];
      err.on_click.Execute(err);
      Assert.Equal(new[] { "-2", "9", "10" }, t.rows.Select(r => r["err"]));
      err.on_click.Execute(err);
      Assert.Equal(new[] { "10", "9", "-2" }, t.rows.Select(r => r["err"]));
    }

    [Fact]
    public void DatasetHelper_FirstReplyNotCokriging_StaysNotCokrigingOnLaterReplies()
    {
      int cokriging = 0;
      var h = new dataset_helper(() => cokriging++, () => { });
      h.parse(XElement.Parse("<r isCokriging='false'/>"));
      // The first reply said false, so this later cokriging reply neither sets the flag nor runs
      // the first callback.
      h.parse(XElement.Parse("<r isCokriging='true'><dataset>0</dataset><dataset>1</dataset></r>"));

      Assert.False(h._isCokriging);
      Assert.Equal(0, cokriging);
    }

    [Fact]
    public void MeasurementError_ValueEnteredWithZeroNugget_KeepsItsValue()
    {
      var me = new param_measurement_error.measurement_val("VARIOGRAM_MERROR") { Value = "0" };
      me.update_list(0);

      // After update_list(0), a value entered through ValueD is not taken, and ValueT stays at 0.
      me.ValueD = "1";
      Assert.Equal(0.0, me.ValueT);
    }

    [Fact]
    public void DatasetItem_ActivatedWithCachedMixedCasePath_KeepsUsersFieldPick()
    {
      var cache = new dataset_item.shared_cache
      {
        _path_list = new ObservableCollection<string[]>(),
        field_list = new Dictionary<string, List<string[]>>
        {
          [@"C:\Data\Wells.shp"] = new List<string[]> { new[] { "Value", "value" }, new[] { "Data", "data" } }
        }
      };
      var chosen = new dataset_item_base { _path = @"C:\Data\Wells.shp", _field = "value" };
      // The chosen field "value" matches the second string of the cache's first pair for this
      // path.
      var item = new dataset_item(chosen, "DSA-XX", cache);

      item.activate(true);
      Assert.Equal("value", chosen._field);
    }
  }
}
