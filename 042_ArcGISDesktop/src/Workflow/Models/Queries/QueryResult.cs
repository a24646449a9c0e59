using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Workflow.Models.Queries
{
    /// <summary>
    /// A job query's result as the job service hands it back in XML: a Fields element with one
    /// Field (Name, Alias, Type as a FieldType name) for each column, and a Rows element with one Row
    /// of Value elements, in the order of the fields. The XML is kept for the export to CSV. A row's
    /// job id is the value of the field named JOB_ID (with or without its table's name in front).
    /// </summary>
    public sealed class QueryResult
    {
        private QueryResult(string xml, List<QueryFieldInfo> fields, IList<JobQueryRow> rows)
        {
            queryResultXML = xml;
            Fields = fields;
            Rows = new ReadOnlyObservableCollection<JobQueryRow>(new ObservableCollection<JobQueryRow>(rows));
        }

        internal string queryResultXML { get; }

        public List<QueryFieldInfo> Fields { get; }

        public ReadOnlyObservableCollection<JobQueryRow> Rows { get; }

        internal static QueryResult Parse(string xml)
        {
            XElement root = XElement.Parse(xml);
            List<QueryFieldInfo> fields = (root.Element("Fields")?.Elements("Field") ?? Enumerable.Empty<XElement>())
                .Select((field, index) => new QueryFieldInfo(
                    (string)field.Attribute("Name"),
                    (string)field.Attribute("Alias") ?? (string)field.Attribute("Name"),
                    Enum.TryParse((string)field.Attribute("Type"), out FieldType type) ? type : FieldType.String,
                    index))
                .ToList();
            int jobIDIndex = fields.FindIndex(f => f.Name != null && (f.Name == "JOB_ID" || f.Name.EndsWith(".JOB_ID")));
            List<JobQueryRow> rows = new List<JobQueryRow>();
            foreach (XElement row in root.Element("Rows")?.Elements("Row") ?? Enumerable.Empty<XElement>())
            {
                List<XElement> cells = row.Elements("Value").ToList();
                object[] values = new object[fields.Count];
                for (int i = 0; i < fields.Count && i < cells.Count; i++)
                    values[i] = ToValue(cells[i].Value, fields[i].Type);
                string jobID = jobIDIndex >= 0 && jobIDIndex < cells.Count ? cells[jobIDIndex].Value : null;
                rows.Add(new JobQueryRow(jobID, values));
            }
            return new QueryResult(xml, fields, rows);
        }

        private static object ToValue(string text, FieldType type)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            switch (type)
            {
                case FieldType.Date:
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                case FieldType.SmallInteger:
                case FieldType.Integer:
                case FieldType.OID:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case FieldType.Single:
                case FieldType.Double:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }

    /// <summary>
    /// One column of a query result: the field's name and alias (the column header), its type and
    /// its place in each row's values.
    /// </summary>
    public sealed class QueryFieldInfo
    {
        internal QueryFieldInfo(string name, string alias, FieldType type, int index)
        {
            Name = name;
            Alias = alias;
            Type = type;
            Index = index;
        }

        public string Name { get; }

        public string Alias { get; }

        public FieldType Type { get; }

        public int Index { get; }
    }
}
