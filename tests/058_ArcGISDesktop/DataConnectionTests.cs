using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class DataConnectionTests
  {
    // Job: the table names that prefix fields in a filter take the qualifier of the connection's dataset;
    // a name inside another name or a value is left alone.
    [Fact]
    public void FieldPrefixesTakeTheDatasetsQualifier()
    {
      var connection = new CIMStandardDataConnection { Dataset = "AIS.OWNER.Airport" };
      string filter = "Runway.NAME = 'Runway.1' AND XRunway.ID = 2";
      string result = DataConnection.UpdateQualifiedNames(connection, filter, new List<string> { "Runway" }, false).Result;
      Assert.Equal("AIS.OWNER.Runway.NAME = 'Runway.1' AND XRunway.ID = 2", result);
    }
  }
}
