using System;
using System.IO;
using System.Linq;
using Npgsql;
using Seldanix.GISquirrel.Pro.Db;
using Xunit;

namespace Tests.SeldanixGISquirrelProDb
{
  // The PostgreSQL database of BIGQUERY_POSTGRES_CONNECTION (the private cluster CI starts, with PostGIS).
  public class DbPgsqlTests
  {
    // Job: a table's columns read through a PostgreSQL connection file, with the key column
    // marked as the primary key and the id a layer is made on.
    [Fact]
    public void ColumnsOfATableMarkItsKey()
    {
      string connection = Environment.GetEnvironmentVariable("BIGQUERY_POSTGRES_CONNECTION");
      Assert.False(string.IsNullOrEmpty(connection), "BIGQUERY_POSTGRES_CONNECTION must hold an Npgsql connection string to a local PostgreSQL database");
      string table = "gisquirrel_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      string file = Path.GetTempFileName();
      using var admin = new NpgsqlConnection(connection);
      admin.Open();
      // The class works with PostGIS databases only (it checks the extension on connecting).
      new NpgsqlCommand("CREATE EXTENSION IF NOT EXISTS postgis", admin).ExecuteNonQuery();
      new NpgsqlCommand($"CREATE TABLE public.{table} (id serial PRIMARY KEY, name text)", admin).ExecuteNonQuery();
      try
      {
        File.WriteAllLines(file, new[] { "DatabaseType=PostGis", "ConnectionString=" + connection });
        IDatabase db = DbFactory.CreateDb(file);

        var columns = db.GetColumns("public", table);

        Assert.Equal(new[] { "id", "name" }, columns.Select(c => c.ColumnName));
        Assert.Equal((IndexType.PrimaryKey, SpecialColumn.Id), (columns[0].IndexType, columns[0].SpecialColumn));
        Assert.Equal((IndexType.Other, SpecialColumn.None), (columns[1].IndexType, columns[1].SpecialColumn));
      }
      finally
      {
        new NpgsqlCommand($"DROP TABLE public.{table}", admin).ExecuteNonQuery();
        File.Delete(file);
      }
    }
  }
}
