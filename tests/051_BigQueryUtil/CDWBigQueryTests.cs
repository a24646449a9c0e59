/*
 * Runs CDWBigQuery against a local PostgreSQL database, writing Parquet files of a two-column Row
 * type and checking the loaded tables with plain SQL through Npgsql. Connect sets authentication
 * type 1, a credential and the client, then chooses the public dataset. The load tests use
 * GUID-named tables and drop them in finally. Success shows as an empty string or a zero return,
 * failure as error text or a return of one.
 */
using System;
using System.IO;
using BigQueryUtil;
using Npgsql;
using Parquet.Serialization;
using Xunit;

namespace Tests.BigQueryUtil
{
  // The client stand-in loads into the PostgreSQL database that BIGQUERY_POSTGRES_CONNECTION names.
  public class CDWBigQueryTests
  {
    /// <summary>
    /// The lowercase property names become the Parquet column names, which is why the SQL below
    /// sums a column called count.
    /// </summary>
    public class Row
    {
      public string name { get; set; }
      public int count { get; set; }
    }

    private static string Database()
    {
      string setting = Environment.GetEnvironmentVariable("BIGQUERY_POSTGRES_CONNECTION");
      // An unset variable fails the test with this message instead of skipping it.
      Assert.False(string.IsNullOrEmpty(setting), "BIGQUERY_POSTGRES_CONNECTION must hold an Npgsql connection string to a local PostgreSQL database");
      return setting;
    }

    private static CDWBigQuery Connect()
    {
      var bq = new CDWBigQuery { AuthenticationType = 1 };
      bq.SetCredential("access-token");
      // SetClient reports success with an empty string.
      Assert.Equal(string.Empty, bq.SetClient());
      bq.SetDefaultDataset("public");
      return bq;
    }

    private static string WriteParquet(params Row[] rows)
    {
      string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "rows.parquet");
      using (var file = File.Create(path))
        ParquetSerializer.SerializeAsync(rows, file).GetAwaiter().GetResult();
      return path;
    }

    private static object Sql(string database, string sql)
    {
      using var connection = new NpgsqlConnection(database);
      connection.Open();
      using var command = new NpgsqlCommand(sql, connection);
      // ExecuteScalar returns the first column of the first row; PostgreSQL gives count(*) and sum
      // over integers as bigint, hence the long values asserted.
      return command.ExecuteScalar();
    }

    [Fact]
    public void Parquet_rows_are_appended_to_a_table_made_in_the_chosen_dataset()
    {
      string database = Database();
      var bq = Connect();
      Assert.Equal(string.Empty, bq.GetProjectList(out var projects));
      // The project list includes the database name taken from the connection string.
      Assert.Contains(new NpgsqlConnectionStringBuilder(database).Database, projects);
      Assert.Equal(string.Empty, bq.GetDatasetsList(out var datasets));
      Assert.Contains("public", datasets);

      string table = "load_" + Guid.NewGuid().ToString("N");
      string file = WriteParquet(new Row { name = "a", count = 1 }, new Row { name = "b", count = 2 });
      try
      {
        Assert.Equal(0, bq.LoadFromParquetFile(table, file, out string error));
        Assert.Equal(string.Empty, error);
        // The second load appends instead of replacing: 2 rows twice makes 4, and counts 1 + 2
        // twice sum to 6.
        Assert.Equal(0, bq.LoadFromParquetFile(table, file, out error));
        Assert.Equal(4L, Sql(database, $"SELECT count(*) FROM public.\"{table}\""));
        Assert.Equal(6L, Sql(database, $"SELECT sum(count) FROM public.\"{table}\""));
      }
      finally
      {
        Sql(database, $"DROP TABLE IF EXISTS public.\"{table}\"");
      }
    }

    [Fact]
    public void A_refused_load_returns_one_with_the_main_error_then_each_error_on_its_own_line()
    {
      string database = Database();
      string table = "load_" + Guid.NewGuid().ToString("N");
      // Declaring count as date makes the integer Parquet column unloadable.
      Sql(database, $"CREATE TABLE public.\"{table}\" (name text, count date)");
      try
      {
        // The load returns 1 with two error lines; the first, main message contains the second,
        // which names the date type, and no rows are written.
        Assert.Equal(1, Connect().LoadFromParquetFile(table, WriteParquet(new Row { name = "a", count = 1 }), out string error));
        string[] lines = error.Split('\n');
        Assert.Equal(2, lines.Length);
        Assert.Contains("date", lines[1]);
        Assert.Contains(lines[1], lines[0]);
        Assert.Equal(0L, Sql(database, $"SELECT count(*) FROM public.\"{table}\""));
      }
      finally
      {
        Sql(database, $"DROP TABLE IF EXISTS public.\"{table}\"");
      }
    }

    [Fact]
    public void Without_a_client_the_lists_report_an_error_and_a_missing_file_throws()
    {
      // Without SetClient the dataset list returns error text and a null list, while loading a
      // file that does not exist throws FileNotFoundException.
      var bq = new CDWBigQuery();
      Assert.NotEqual(string.Empty, bq.GetDatasetsList(out var datasets));
      Assert.Null(datasets);
      Assert.Throws<FileNotFoundException>(() => bq.LoadFromParquetFile("t", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".parquet"), out _));
    }
  }
}
