/*
 * Checks a multi-value query parameter built from a discrete variable. Typed text is parsed into
 * values, and the manager is marked modified. An entry that cannot be read gives an error and no
 * values at all.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class QueryParameterTests
  {
    /// <summary>
    /// A manager stub that only records whether a parameter marked it modified.
    /// </summary>
    private class Manager : IQueryParameterManager
    {
      public bool IsModified { get; set; }
    }

    [Fact]
    public void TypedValuesSelectExactlyWhatTheyListAndABadValueIsAnError()
    {
      var manager = new Manager();
      var text = (MultiValueQueryParameterViewModel)QueryParameterViewModel.Create(manager, new CIMDiscreteVariable
      { VariableName = "name", DataType = BindVariableType.Text, AllowMultiple = true, DefaultValue = new object[] { "a", "b" } });

      // Text values are quoted, and an apostrophe inside one is doubled. It parses to it's, and
      // the text written back doubles it again.
      text.ValueText = "'b', 'it''s'";

      Assert.False(text.IsError);
      Assert.True(manager.IsModified);
      Assert.Equal(new object[] { "b", "it's" }, text.GetValues());
      Assert.Equal("'b', 'it''s'", text.GetValuesText());

      var number = (MultiValueQueryParameterViewModel)QueryParameterViewModel.Create(manager, new CIMDiscreteVariable
      { VariableName = "n", DataType = BindVariableType.Integer, AllowMultiple = true, DefaultValue = new object[] { 1, 2 } });
      // The x cannot be read as an integer, so the whole list is rejected rather than only that
      // item.
      number.ValueText = "2, x";

      Assert.True(number.IsError);
      Assert.Empty(number.GetValues());
    }
  }
}
