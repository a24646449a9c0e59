using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// The data of a report: named tables and report variables.
    /// </summary>
    public class ReportDataSource
    {
        /// <summary>
        /// The file of a data directory that holds the data: a DataSet written as XML with its
        /// schema. A table named "variables", with columns "name" and "value", holds the report
        /// variables; every other table is a data table.
        /// </summary>
        public const string DataFileName = "data.xml";

        public const string VariablesTableName = "variables";

        public ReportDataSource()
        {
            Tables = new Dictionary<string, ReportDataTable>(StringComparer.OrdinalIgnoreCase);
            Variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public Dictionary<string, ReportDataTable> Tables { get; private set; }

        public IDictionary<string, string> Variables { get; private set; }

        // The report's settings are report variables of these names.

        public string Title
        {
            get { return GetVariable("Title"); }
            set { Variables["Title"] = value; }
        }

        public string Subtitle
        {
            get { return GetVariable("Subtitle"); }
            set { Variables["Subtitle"] = value; }
        }

        public string Subtitle2
        {
            get { return GetVariable("Subtitle2"); }
            set { Variables["Subtitle2"] = value; }
        }

        public string TemplateName
        {
            get { return GetVariable("TemplateName"); }
            set { Variables["TemplateName"] = value; }
        }

        public string ReportType
        {
            get { return GetVariable("ReportType"); }
            set { Variables["ReportType"] = value; }
        }

        /// <summary>
        /// The format of currency values, e.g. "$0.00;($0.00)"; its '0' stands for the number.
        /// </summary>
        public string CurrencyFormat
        {
            get { return GetVariable("CurrencyFormat"); }
            set { Variables["CurrencyFormat"] = value; }
        }

        /// <summary>
        /// The culture of dates and numbers, from the "Culture" variable (e.g. "en-US"); null
        /// when the data names none.
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                string name = GetVariable("Culture");
                return string.IsNullOrEmpty(name) ? null : System.Globalization.CultureInfo.GetCultureInfo(name);
            }
            set { Variables["Culture"] = value?.Name; }
        }

        /// <summary>
        /// The resolution of page output, 96 unless the data sets one.
        /// </summary>
        public uint ReportPageDPI
        {
            get { return uint.TryParse(GetVariable("ReportPageDPI"), out uint dpi) ? dpi : 96; }
            set { Variables["ReportPageDPI"] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The resolution of chart images, 96 unless the data sets one.
        /// </summary>
        public int ChartImageDpi
        {
            get { return int.TryParse(GetVariable("ChartImageDpi"), out int dpi) ? dpi : 96; }
            set { Variables["ChartImageDpi"] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The image format of charts, "png" unless the data sets one.
        /// </summary>
        public string ChartImageFormat
        {
            get { return GetVariable("ChartImageFormat") ?? "png"; }
            set { Variables["ChartImageFormat"] = value; }
        }

        private string GetVariable(string name)
        {
            string value;
            return Variables.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Gets a table by name; throws when the data has no such table.
        /// </summary>
        public ReportDataTable GetDataTable(string name)
        {
            ReportDataTable table;
            if (name == null || !Tables.TryGetValue(name, out table))
            {
                throw new KeyNotFoundException(string.Format("The report data has no table '{0}'", name));
            }
            return table;
        }

        /// <summary>
        /// Reads <see cref="DataFileName"/> from a data directory.
        /// </summary>
        public void Load(FileContainer dataDirectory)
        {
            var dataSet = new DataSet();
            using (Stream stream = dataDirectory.OpenRead(DataFileName))
            {
                dataSet.ReadXml(stream, XmlReadMode.ReadSchema);
            }
            foreach (DataTable dataTable in dataSet.Tables.Cast<DataTable>().ToArray())
            {
                if (string.Equals(dataTable.TableName, VariablesTableName, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        Variables[Convert.ToString(row["name"])] = row["value"] == DBNull.Value ? null : Convert.ToString(row["value"]);
                    }
                    continue;
                }
                dataSet.Tables.Remove(dataTable);
                var table = new ReportDataTable(dataTable);
                Tables[table.Name] = table;
            }
        }

        /// <summary>
        /// The records of a query: one for each row of its main table, up to MaxRowCount when that
        /// is above zero, each joined with the matching row of every joined table.
        /// </summary>
        public IEnumerable<DataRecord> QueryData(ReportDataQuery query)
        {
            var main = GetDataTable(query.Table);
            var joins = new List<KeyValuePair<DataJoin, ReportDataTable>>();
            foreach (DataJoin join in query.Joins)
            {
                ReportDataTable joined;
                if (join.Table != null && Tables.TryGetValue(join.Table, out joined) && joined != main)
                {
                    joins.Add(new KeyValuePair<DataJoin, ReportDataTable>(join, joined));
                }
            }

            int count = 0;
            foreach (ReportDataRow row in main.Rows)
            {
                if (query.MaxRowCount > 0 && count >= query.MaxRowCount)
                {
                    yield break;
                }
                var record = new QueryRecord(main, row);
                foreach (var join in joins)
                {
                    var match = join.Key.FindRow(row, join.Value);
                    if (match != null)
                    {
                        record.Add(join.Value, match);
                    }
                }
                count++;
                yield return record;
            }
        }

        /// <summary>
        /// A main table row with the rows joined to it.
        /// </summary>
        private class QueryRecord : DataRecord
        {
            private readonly ReportDataTable main;
            private readonly Dictionary<string, ReportDataRow> rows = new Dictionary<string, ReportDataRow>(StringComparer.OrdinalIgnoreCase);

            public QueryRecord(ReportDataTable main, ReportDataRow row)
            {
                this.main = main;
                rows[main.Name] = row;
            }

            public void Add(ReportDataTable table, ReportDataRow row)
            {
                rows[table.Name] = row;
            }

            protected override ReportDataRow GetRow(FieldReference field)
            {
                ReportDataRow row;
                rows.TryGetValue(string.IsNullOrEmpty(field.Table) ? main.Name : field.Table, out row);
                return row;
            }

            public override IEnumerable<ReportDataColumn> Columns => rows.Values.SelectMany(r => r.Table.Columns);
        }
    }

    /// <summary>
    /// One record of report data: the values of the fields of one or more joined rows.
    /// </summary>
    public abstract class DataRecord
    {
        /// <summary>
        /// The columns of the record's rows, the main table's first.
        /// </summary>
        public virtual IEnumerable<ReportDataColumn> Columns => Enumerable.Empty<ReportDataColumn>();

        /// <summary>
        /// The column of a field, or null when the record has no such column.
        /// </summary>
        public ReportDataColumn GetColumn(FieldReference field)
        {
            var row = GetRow(field);
            return row == null ? null : row.Table.Columns[field.Name];
        }

        /// <summary>
        /// The row that holds the field's table, or null.
        /// </summary>
        protected abstract ReportDataRow GetRow(FieldReference field);

        public bool HasColumn(FieldReference field)
        {
            var row = GetRow(field);
            return row != null && row.Table.Columns.Contains(field.Name);
        }

        /// <summary>
        /// The field's value; null for a field whose table is not in the record. A column missing
        /// from a present table throws.
        /// </summary>
        public object GetValue(FieldReference field)
        {
            var row = GetRow(field);
            return row == null ? null : row.GetValue(field.Name);
        }
    }

    /// <summary>
    /// A record without rows: every field is missing from it.
    /// </summary>
    public class EmptyRecord : DataRecord
    {
        protected override ReportDataRow GetRow(FieldReference field)
        {
            return null;
        }
    }

    /// <summary>
    /// A record of a single table row, as the rows of a subtable are.
    /// </summary>
    public class IndependentTableRow : DataRecord
    {
        private readonly ReportDataRow row;

        public IndependentTableRow(ReportDataRow row)
        {
            this.row = row;
        }

        /// <summary>
        /// Fields without a table, or naming this row's table, are read from the row.
        /// </summary>
        protected override ReportDataRow GetRow(FieldReference field)
        {
            if (string.IsNullOrEmpty(field.Table) || string.Equals(field.Table, row.Table.Name, StringComparison.OrdinalIgnoreCase))
            {
                return row;
            }
            return null;
        }

        public override IEnumerable<ReportDataColumn> Columns => row.Table.Columns;
    }

    /// <summary>
    /// A table of report data over a <see cref="System.Data.DataTable"/>; image columns keep their
    /// images in one list per row.
    /// </summary>
    public class ReportDataTable
    {
        public ReportDataTable(string name)
            : this(new DataTable(name))
        {
        }

        public ReportDataTable(DataTable dataTable)
        {
            DataTable = dataTable;
            ImageColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Images = new List<SortedList<string, ImageInfo>>();
            Columns = new ReportDataColumnCollection(this);
            Rows = new ReportDataRowCollection(this);
        }

        public string Name => DataTable.TableName;

        public DataTable DataTable { get; private set; }

        public ReportDataColumnCollection Columns { get; private set; }

        public ReportDataRowCollection Rows { get; private set; }

        internal HashSet<string> ImageColumns { get; private set; }

        internal List<SortedList<string, ImageInfo>> Images { get; private set; }

        /// <summary>
        /// A new row, added to the table by <see cref="ReportDataRow.Store"/>.
        /// </summary>
        public ReportDataRow NewRow()
        {
            return new ReportDataRow(this);
        }
    }

    /// <summary>
    /// An image value of an image column.
    /// </summary>
    [Serializable]
    public class ImageInfo
    {
        public ImageInfo(FileSource fileSource)
        {
            FileSource = fileSource;
        }

        public FileSource FileSource { get; private set; }

        /// <summary>
        /// The image's size in twips; 0 when unknown.
        /// </summary>
        public int ImageWidth { get; set; }

        public int ImageHeight { get; set; }
    }

    /// <summary>
    /// Selects the records of a report section: the rows of a main table, joined with other
    /// tables, grouped and sorted.
    /// </summary>
    public class ReportDataQuery : ICloneable
    {
        public ReportDataQuery()
        {
            Name = Section.DefaultQuery;
            GroupBy = new List<FieldReference>();
            Sortings = new List<Sorting>();
            Joins = new List<DataJoin>();
        }

        public string Name { get; set; }

        /// <summary>
        /// The main table.
        /// </summary>
        public string Table { get; set; }

        public List<FieldReference> GroupBy { get; private set; }

        public List<Sorting> Sortings { get; private set; }

        public List<DataJoin> Joins { get; private set; }

        /// <summary>
        /// The most records the query gives; 0 for no limit.
        /// </summary>
        public int MaxRowCount { get; set; }

        public object Clone()
        {
            var other = (ReportDataQuery)MemberwiseClone();
            other.GroupBy = new List<FieldReference>(GroupBy);
            other.Sortings = new List<Sorting>(Sortings);
            other.Joins = Joins.Select(j => (DataJoin)j.Clone()).ToList();
            return other;
        }
    }

    /// <summary>
    /// Joins a table to the main table of a query: the row whose To fields equal the main row's Key
    /// fields, pairing them by position. A join without keys takes the table's first row.
    /// </summary>
    public class DataJoin : ICloneable
    {
        public DataJoin()
        {
            Key = new List<string>();
            To = new List<string>();
        }

        public string Table { get; set; }

        public List<string> Key { get; private set; }

        public List<string> To { get; private set; }

        internal ReportDataRow FindRow(ReportDataRow mainRow, ReportDataTable table)
        {
            if (Key.Count == 0)
            {
                return table.Rows.Count > 0 ? table.Rows[0] : null;
            }
            foreach (ReportDataRow row in table.Rows)
            {
                bool match = true;
                for (int i = 0; i < Key.Count && match; i++)
                {
                    string to = i < To.Count ? To[i] : Key[i];
                    match = Equals(Convert.ToString(mainRow.GetValue(Key[i])), Convert.ToString(row.GetValue(to)));
                }
                if (match)
                {
                    return row;
                }
            }
            return null;
        }

        public object Clone()
        {
            var other = new DataJoin { Table = Table };
            other.Key.AddRange(Key);
            other.To.AddRange(To);
            return other;
        }
    }
}
