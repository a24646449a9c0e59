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

    // Job: the id a layer is made on, found for a view that joins two views whose own
    // columns carry no key, through the primary keys of the tables beneath them.
    [Fact]
    public void ViewOverTwoViewsFindsItsIdThroughTheirTables()
    {
      string connection = Environment.GetEnvironmentVariable("BIGQUERY_POSTGRES_CONNECTION");
      Assert.False(string.IsNullOrEmpty(connection), "BIGQUERY_POSTGRES_CONNECTION must hold an Npgsql connection string to a local PostgreSQL database");
      string name = "gisquirrel_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      string file = Path.GetTempFileName();
      using var admin = new NpgsqlConnection(connection);
      admin.Open();
      new NpgsqlCommand("CREATE EXTENSION IF NOT EXISTS postgis", admin).ExecuteNonQuery();
      new NpgsqlCommand($"CREATE TABLE public.{name}_t1 (id integer PRIMARY KEY, a text); " +
        $"CREATE TABLE public.{name}_t2 (id integer PRIMARY KEY, b text); " +
        $"CREATE VIEW public.{name}_v1 AS SELECT id, a FROM public.{name}_t1; " +
        $"CREATE VIEW public.{name}_v2 AS SELECT id, b FROM public.{name}_t2; " +
        $"CREATE VIEW public.{name} AS SELECT x.id, x.a, y.b FROM public.{name}_v1 x JOIN public.{name}_v2 y ON x.id = y.id", admin).ExecuteNonQuery();
      try
      {
        File.WriteAllLines(file, new[] { "DatabaseType=PostGis", "ConnectionString=" + connection });
        IDatabase db = DbFactory.CreateDb(file);

        var fieldInfo = db.GetFieldInfo(new GISquirrelTableInfo { DataSourceSchema = "public", DataSource = name });

        Assert.Equal("id", fieldInfo.ObjectIdField);
      }
      finally
      {
        new NpgsqlCommand($"DROP VIEW public.{name}; DROP VIEW public.{name}_v1; DROP VIEW public.{name}_v2; " +
          $"DROP TABLE public.{name}_t1; DROP TABLE public.{name}_t2", admin).ExecuteNonQuery();
        File.Delete(file);
      }
    }

    // Job: connecting to a database whose domains table has lost its delete trigger puts the
    // trigger back, so deleting a layer's domain rows cleans up its lookup tables again.
    [Fact]
    public void ConnectingRestoresTheDomainsTableDeleteTrigger()
    {
      string connection = Environment.GetEnvironmentVariable("BIGQUERY_POSTGRES_CONNECTION");
      Assert.False(string.IsNullOrEmpty(connection), "BIGQUERY_POSTGRES_CONNECTION must hold an Npgsql connection string to a local PostgreSQL database");
      // The domains table has a fixed name, so it lives in a database of its own.
      string database = "gisquirrel_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      string file = Path.GetTempFileName();
      using var admin = new NpgsqlConnection(connection);
      admin.Open();
      new NpgsqlCommand($"CREATE DATABASE {database}", admin).ExecuteNonQuery();
      string own = new NpgsqlConnectionStringBuilder(connection) { Database = database }.ConnectionString;
      try
      {
        using (var setup = new NpgsqlConnection(own))
        {
          setup.Open();
          new NpgsqlCommand("CREATE EXTENSION postgis; " +
            "CREATE TABLE public.arcsquirreldomains (featureclassname varchar(128) NOT NULL, colname varchar(20) NOT NULL, domaintype varchar(20) NOT NULL, " +
            "rangedomainmin float8 NULL, rangedomainmax float8 NULL, lutschema varchar(128) NULL, lutname varchar(128) NULL, " +
            "splitpolicy varchar(20) NOT NULL, mergepolicy varchar(20) NOT NULL, PRIMARY KEY (featureclassname, colname))", setup).ExecuteNonQuery();
        }
        File.WriteAllLines(file, new[] { "DatabaseType=PostGis", "ConnectionString=" + own });

        DbFactory.CreateDb(file);

        using (var check = new NpgsqlConnection(own))
        {
          check.Open();
          var triggers = new NpgsqlCommand("SELECT count(*) FROM pg_trigger WHERE NOT tgisinternal AND tgrelid = 'public.arcsquirreldomains'::regclass", check).ExecuteScalar();
          Assert.Equal(1L, Convert.ToInt64(triggers));
        }
      }
      finally
      {
        NpgsqlConnection.ClearAllPools();
        new NpgsqlCommand($"DROP DATABASE {database} WITH (FORCE)", admin).ExecuteNonQuery();
        File.Delete(file);
      }
    }

    // Job: the geometry type of a table whose generic geometry column is typed by check
    // constraints (the PostGIS 1.x layout: geometrytype 'POINT', st_ndims 3), as the feature
    // class list reads it; three dimensions with no suffix in the type are a Z point.
    [Fact]
    public void ConstraintTypedThreeDimensionalPointHasZ()
    {
      string connection = Environment.GetEnvironmentVariable("BIGQUERY_POSTGRES_CONNECTION");
      Assert.False(string.IsNullOrEmpty(connection), "BIGQUERY_POSTGRES_CONNECTION must hold an Npgsql connection string to a local PostgreSQL database");
      string table = "gisquirrel_" + Guid.NewGuid().ToString("N").Substring(0, 8);
      string file = Path.GetTempFileName();
      using var admin = new NpgsqlConnection(connection);
      admin.Open();
      new NpgsqlCommand("CREATE EXTENSION IF NOT EXISTS postgis", admin).ExecuteNonQuery();
      new NpgsqlCommand($"CREATE TABLE public.{table} (id integer PRIMARY KEY, geom geometry, " +
                        "CONSTRAINT enforce_dims_geom CHECK (st_ndims(geom) = 3), " +
                        "CONSTRAINT enforce_geotype_geom CHECK (geometrytype(geom) = 'POINT'::text), " +
                        "CONSTRAINT enforce_srid_geom CHECK (st_srid(geom) = 4326))", admin).ExecuteNonQuery();
      try
      {
        File.WriteAllLines(file, new[] { "DatabaseType=PostGis", "ConnectionString=" + connection });
        IDatabase db = DbFactory.CreateDb(file);
        var tableInfo = new GISquirrelTableInfo { DataSourceSchema = "public", DataSource = table, GeometryColumn = "geom" };

        Assert.True(db.TryGetTableGeometryType(tableInfo));

        Assert.Equal((ArcGIS.Core.Geometry.GeometryType.Point, true, false, 4326), (tableInfo.GeometryType, tableInfo.HasZ, tableInfo.HasM, tableInfo.Srid));
      }
      finally
      {
        new NpgsqlCommand($"DROP TABLE public.{table}", admin).ExecuteNonQuery();
        File.Delete(file);
      }
    }
  }
}
