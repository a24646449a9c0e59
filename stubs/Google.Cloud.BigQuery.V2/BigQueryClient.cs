// Stand-in for the BigQuery client (not served by NuGet here). Projects are the databases of a
// PostgreSQL server on this machine, datasets are the schemas of the project's database, and a
// Parquet upload loads the file's rows into a table of that schema. The server is named by the
// BIGQUERY_POSTGRES_CONNECTION setting, an Npgsql connection string.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Bigquery.v2.Data;
using Npgsql;
using Parquet;
using Parquet.Serialization;
using Parquet.Schema;

namespace Google.Cloud.BigQuery.V2
{
    public enum CreateDisposition
    {
        CreateIfNeeded
    }

    public enum WriteDisposition
    {
        WriteAppend
    }

    public class UploadParquetOptions
    {
        /// <summary>
        /// When true, file columns that the table lacks are skipped; when false they fail the job.
        /// </summary>
        public bool AllowUnknownFields { get; set; }
        /// <summary>
        /// Neither disposition is ever read. UploadParquet always creates a missing table and
        /// always appends, whereas the service honors both settings.
        /// </summary>
        public CreateDisposition CreateDisposition { get; set; } = CreateDisposition.CreateIfNeeded;
        public WriteDisposition WriteDisposition { get; set; } = WriteDisposition.WriteAppend;
    }

    public class CloudProject
    {
        public string ProjectId { get; set; }
    }

    public class BigQueryDataset
    {
        public DatasetReference Reference { get; set; }
    }

    /// <summary>
    /// A load job. The stand-in runs it to the end before handing it out, so polling returns it as
    /// it is.
    /// </summary>
    public class BigQueryJob
    {
        public JobStatus Status { get; set; }

        /// <summary>
        /// This returns at once because Done has already set the state to DONE. The library's
        /// method instead keeps polling the service until the job ends.
        /// </summary>
        public BigQueryJob PollUntilCompleted()
        {
            return this;
        }

        internal static BigQueryJob Done(ErrorProto error)
        {
            return new BigQueryJob
            {
                Status = new JobStatus
                {
                    State = "DONE",
                    ErrorResult = error,
                    Errors = error == null ? new List<ErrorProto>() : new List<ErrorProto> { error }
                }
            };
        }
    }

    public class BigQueryClient
    {
        /// <summary>The setting that names the PostgreSQL server.</summary>
        public const string ConnectionSetting = "BIGQUERY_POSTGRES_CONNECTION";

        private readonly string _connectionString;

        public string ProjectId { get; }

        private BigQueryClient(string projectId, string connectionString)
        {
            ProjectId = projectId;
            _connectionString = connectionString;
        }

        /// <summary>
        /// An empty project id keeps the database of the connection setting.
        /// </summary>
        public static BigQueryClient Create(string projectId, GoogleCredential credential = null)
        {
            string setting = Environment.GetEnvironmentVariable(ConnectionSetting);
            if (string.IsNullOrEmpty(setting))
                throw new InvalidOperationException(ConnectionSetting + " is not set: it names the PostgreSQL server that holds the projects.");
            var builder = new NpgsqlConnectionStringBuilder(setting);
            if (!string.IsNullOrEmpty(projectId))
                builder.Database = projectId;
            return new BigQueryClient(builder.Database, builder.ConnectionString);
        }

        public IEnumerable<CloudProject> ListProjects()
        {
            return Query("SELECT datname FROM pg_database WHERE datallowconn AND NOT datistemplate ORDER BY datname", null)
                .Select(name => new CloudProject { ProjectId = name }).ToList();
        }

        public IEnumerable<BigQueryDataset> ListDatasets()
        {
            return Query("SELECT schema_name FROM information_schema.schemata WHERE schema_name NOT IN ('pg_catalog', 'information_schema') AND schema_name NOT LIKE 'pg\\_%' ORDER BY schema_name", null)
                .Select(name => new BigQueryDataset { Reference = new DatasetReference { ProjectId = ProjectId, DatasetId = name } }).ToList();
        }

        public BigQueryJob UploadParquet(string datasetId, string tableId, Stream input, UploadParquetOptions options = null)
        {
            // In the library, this call starts a job that runs on in the service and must be
            // polled. Here the load runs to its end inside the call, in one transaction. Failures
            // caught below come back as a DONE job with ErrorResult set, not as an exception. An
            // early return skips Commit, so disposing the transaction rolls back anything done,
            // including a table it just created.
            if (datasetId == null) throw new ArgumentNullException(nameof(datasetId));
            if (tableId == null) throw new ArgumentNullException(nameof(tableId));
            if (input == null) throw new ArgumentNullException(nameof(input));
            options = options ?? new UploadParquetOptions();

            List<DataField> columns;
            List<IDictionary<string, object>> rows;
            try
            {
                ReadParquet(input, out columns, out rows);
            }
            catch (Exception ex) when (ex is IOException || ex is ParquetException || ex is InvalidDataException || ex is NotSupportedException)
            {
                return BigQueryJob.Done(new ErrorProto { Reason = "invalid", Message = "Error while reading data: " + ex.Message });
            }

            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        if (Query("SELECT schema_name FROM information_schema.schemata WHERE schema_name = @dataset", datasetId, connection).Count == 0)
                            return BigQueryJob.Done(new ErrorProto { Reason = "notFound", Message = "Not found: Dataset " + ProjectId + ":" + datasetId });

                        string table = Quote(datasetId) + "." + Quote(tableId);
                        var existing = Query("SELECT column_name FROM information_schema.columns WHERE table_schema = @dataset AND table_name = @table", datasetId, connection, tableId);
                        if (existing.Count == 0)
                        {
                            // CreateIfNeeded: the table takes the file's columns.
                            string definition = string.Join(", ", columns.Select(c => Quote(c.Name) + " " + SqlType(c)));
                            Execute("CREATE TABLE " + table + " (" + definition + ")", connection);
                            existing = columns.Select(c => c.Name).ToList();
                        }

                        var loaded = new List<DataField>();
                        foreach (var column in columns)
                        {
                            if (existing.Contains(column.Name))
                                loaded.Add(column);
                            else if (!options.AllowUnknownFields)
                                return BigQueryJob.Done(new ErrorProto { Reason = "invalid", Message = "No such field: " + column.Name });
                        }
                        InsertRows(table, loaded, rows, connection);
                        transaction.Commit();
                    }
                    catch (PostgresException ex)
                    {
                        return BigQueryJob.Done(new ErrorProto { Reason = "invalid", Message = ex.MessageText });
                    }
                }
            }
            return BigQueryJob.Done(null);
        }

        private static void ReadParquet(Stream input, out List<DataField> fields, out List<IDictionary<string, object>> rows)
        {
            var file = ParquetSerializer.DeserializeUntypedAsync(input).GetAwaiter().GetResult();
            fields = file.Schema.GetDataFields().ToList();
            rows = file.Data.Cast<IDictionary<string, object>>().ToList();
        }

        private static void InsertRows(string table, List<DataField> fields, List<IDictionary<string, object>> rows, NpgsqlConnection connection)
        {
            if (fields.Count == 0)
                return;
            string names = string.Join(", ", fields.Select(f => Quote(f.Name)));
            string values = string.Join(", ", fields.Select((f, i) => "@p" + i));
            using (var command = new NpgsqlCommand("INSERT INTO " + table + " (" + names + ") VALUES (" + values + ")", connection))
            {
                for (int i = 0; i < fields.Count; i++)
                    command.Parameters.Add(new NpgsqlParameter("p" + i, DBNull.Value));
                foreach (var row in rows)
                {
                    for (int i = 0; i < fields.Count; i++)
                    {
                        object value;
                        command.Parameters[i].Value = row.TryGetValue(fields[i].Name, out value) && value != null ? value : DBNull.Value;
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        private static string SqlType(DataField field)
        {
            Type type = field.ClrType;
            if (type == typeof(bool)) return "boolean";
            if (type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort) || type == typeof(int)) return "integer";
            if (type == typeof(uint) || type == typeof(long) || type == typeof(ulong)) return "bigint";
            if (type == typeof(float)) return "real";
            if (type == typeof(double)) return "double precision";
            if (type == typeof(decimal)) return "numeric";
            if (type == typeof(DateTime)) return "timestamp";
            if (type == typeof(DateTimeOffset)) return "timestamptz";
            if (type == typeof(TimeSpan)) return "interval";
            if (type == typeof(byte[])) return "bytea";
            return "text";
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        private List<string> Query(string sql, string dataset)
        {
            using (var connection = new NpgsqlConnection(_connectionString))
            {
                connection.Open();
                return Query(sql, dataset, connection);
            }
        }

        private static List<string> Query(string sql, string dataset, NpgsqlConnection connection, string table = null)
        {
            var result = new List<string>();
            using (var command = new NpgsqlCommand(sql, connection))
            {
                if (dataset != null) command.Parameters.AddWithValue("dataset", dataset);
                if (table != null) command.Parameters.AddWithValue("table", table);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(reader.GetString(0));
                }
            }
            return result;
        }

        private static void Execute(string sql, NpgsqlConnection connection)
        {
            using (var command = new NpgsqlCommand(sql, connection))
                command.ExecuteNonQuery();
        }
    }
}
