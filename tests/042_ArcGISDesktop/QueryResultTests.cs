/*
 * Checks that QueryResult.Parse turns a query result XML of field descriptions and rows of values
 * into typed fields and rows, and keeps the very string it was given.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Workflow.Models.Queries;
using Xunit;

namespace Tests.Workflow
{
  public class QueryResultTests
  {
    [Fact]
    public void AQueryResultTakesEachRowsJobIdFromTheTableQualifiedJobIdFieldAndTypesItsValues()
    {
      string xml = "<QueryResult><Fields>"
        + "<Field Name=\"JTX_JOBS.JOB_NAME\" Alias=\"Name\" Type=\"String\"/>"
        + "<Field Name=\"JTX_JOBS.JOB_ID\" Alias=\"ID\" Type=\"Integer\"/>"
        + "<Field Name=\"JTX_JOBS.DUE_DATE\" Type=\"Date\"/>"
        + "</Fields><Rows>"
        + "<Row><Value>Roads</Value><Value>42</Value><Value>2024-03-01T00:00:00</Value></Row>"
        + "<Row><Value>Parcels</Value><Value>7</Value><Value></Value></Row>"
        + "</Rows></QueryResult>";

      QueryResult result = QueryResult.Parse(xml);

      // A field with no Alias attribute, like DUE_DATE, takes its full table-qualified name as its
      // alias.
      Assert.Equal(new[] { "Name", "ID", "JTX_JOBS.DUE_DATE" }, Array.ConvertAll(result.Fields.ToArray(), f => f.Alias));
      Assert.Equal(FieldType.Date, result.Fields[2].Type);
      // Each row's JobID is the text of its value under the JTX_JOBS.JOB_ID field, here the second
      // column.
      Assert.Equal(new[] { "42", "7" }, new[] { result.Rows[0].JobID, result.Rows[1].JobID });
      // Values are typed by their field: Integer gives an int, Date gives a DateTime, and an empty
      // Date value gives null.
      Assert.Equal(42, result.Rows[0].Values[1]);
      Assert.Equal(new DateTime(2024, 3, 1), result.Rows[0].Values[2]);
      Assert.Null(result.Rows[1].Values[2]);
      Assert.Same(xml, result.queryResultXML);
    }
  }
}
