using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder;
using Xunit;

namespace Tests.Workflow
{
  public class QueryWhereClauseTests
  {
    // A job query over fields of other tables: where the workflow database gives no join field (here no database is
    // at hand), each such table is joined to the jobs table by its join key (once, however many of its fields are
    // picked), and the user's own clause is ANDed after the joins.
    [Fact]
    public void AJobQueryJoinsEachPickedTableOnceAndAddsTheUsersClause()
    {
      var walker = new SchemaXMLWalker(() => null);
      SchemaField holdsJoin = new SchemaField { FieldFullName = "JTX_HOLDS.JOB_ID", JoinKey = "JTX_JOBS.JOB_ID" };
      SchemaField usersJoin = new SchemaField { FieldFullName = "JTX_USERS.USER_NAME", JoinKey = "JTX_JOBS.ASSIGNED_TO" };
      var joinMap = new Dictionary<SchemaField, SchemaField>
      {
        { new SchemaField { FieldFullName = "JTX_HOLDS.HOLD_TYPE" }, holdsJoin },
        { new SchemaField { FieldFullName = "JTX_HOLDS.HOLD_DATE" }, holdsJoin },
        { new SchemaField { FieldFullName = "JTX_USERS.FULL_NAME" }, usersJoin },
        { new SchemaField { FieldFullName = "JTX_JOBS.JOB_NAME" }, null },
      };

      string system = QueryUtilities.GetStandardSystemWhereClause(walker, joinMap);
      string where = QueryUtilities.GetStandardWhereClause(system, "JTX_HOLDS.HOLD_TYPE=2");

      Assert.Equal("JTX_JOBS.JOB_ID=JTX_HOLDS.JOB_ID AND JTX_JOBS.ASSIGNED_TO=JTX_USERS.USER_NAME AND JTX_HOLDS.HOLD_TYPE=2", where);
      Assert.Equal("JTX_JOBS.JOB_NAME LIKE 'A%'", QueryUtilities.GetStandardWhereClause("", "JTX_JOBS.JOB_NAME LIKE 'A%'"));
    }

    // A join whose text lies inside a longer join already in the clause is still a join of its own and is kept.
    [Fact]
    public void AJoinInsideALongerJoinIsKept()
    {
      var walker = new SchemaXMLWalker(() => null);
      var joinMap = new Dictionary<SchemaField, SchemaField>
      {
        { new SchemaField { FieldFullName = "PARCELS.OWNER" }, new SchemaField { FieldFullName = "PARCELS.JOB_ID_OLD", JoinKey = "JTX_JOBS.JOB_ID" } },
        { new SchemaField { FieldFullName = "PARCELS.AREA" }, new SchemaField { FieldFullName = "PARCELS.JOB_ID", JoinKey = "JTX_JOBS.JOB_ID" } },
      };

      Assert.Equal("JTX_JOBS.JOB_ID=PARCELS.JOB_ID_OLD AND JTX_JOBS.JOB_ID=PARCELS.JOB_ID", QueryUtilities.GetStandardSystemWhereClause(walker, joinMap));
    }

    // A date literal for a query keeps colons in its time whatever the culture's time separator, so the DBMS reads it.
    [Fact]
    public void ADateLiteralUsesColonsInItsTimeUnderAnyCulture()
    {
      var culture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
      culture.DateTimeFormat.TimeSeparator = ".";
      var saved = System.Globalization.CultureInfo.CurrentCulture;
      System.Globalization.CultureInfo.CurrentCulture = culture;
      try
      {
        Assert.Equal("TO_DATE('02-01-2020 13:05:00', 'MM-DD-YYYY HH24:MI:SS')", JTXUtilities.GenerateDBMSDate(1, new System.DateTime(2020, 2, 1, 13, 5, 0)));
      }
      finally
      {
        System.Globalization.CultureInfo.CurrentCulture = saved;
      }
    }

    // A stored clause that a new helper starts from reads its date back as a date, whatever the DBMS wraps it in.
    [Fact]
    public void AStoredDateClauseIsReadBackAsADate()
    {
      var helper = new QueryFilterHelper(1);
      var walker = (SchemaXMLWalker)typeof(QueryFilterHelper).GetField("m_schemaWalker", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(helper);
      typeof(SchemaXMLWalker).GetField("_fields", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
        .SetValue(walker, new List<SchemaField> { new SchemaField { FieldFullName = "JTX_JOBS.DUE_DATE", FieldType = "datetime" } });

      List<QueryFilterArgs> rows = helper.InitializeSQL("JTX_JOBS.DUE_DATE > TO_DATE('02-01-2020 13:05:00', 'MM-DD-YYYY HH24:MI:SS')");

      Assert.Equal(new System.DateTime(2020, 2, 1, 13, 5, 0).ToString(), Assert.Single(rows).Value);
    }
  }
}
