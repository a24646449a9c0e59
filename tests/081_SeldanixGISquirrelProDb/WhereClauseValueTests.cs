using ArcGIS.Core.Data;
using Seldanix.GISquirrel.Pro.Db;
using Xunit;

namespace Tests.SeldanixGISquirrelProDb
{
  public class WhereClauseValueTests
  {
    // Job: a value searched in a layer's field is written into the where clause as a literal of
    // the field's type; a GlobalID value is text in SQL and is quoted like a GUID value.
    [Fact]
    public void GlobalIdValueIsQuotedLikeAGuid()
    {
      const string id = "{8C1A62E4-3B7D-4F0A-9E55-2D6B1C0F7A13}";

      Assert.Equal("'" + id + "'", MapHelpers.QuoteValue(FieldType.GlobalID, id));
      Assert.Equal(MapHelpers.QuoteValue(FieldType.GUID, id), MapHelpers.QuoteValue(FieldType.GlobalID, id));
    }
  }
}
