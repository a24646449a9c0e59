/*
 * Wraps a System.Data table for report code. The column and row collections create lightweight
 * wrappers on each access and map the report's DataType values onto DataColumn types. Image
 * columns are stored as string columns whose names are listed in the table's ImageColumns. Their
 * ImageInfo values live in a per-row SortedList, held in the table's Images list at the same index
 * as the DataRow. New rows are filled in a detached buffer and join the table, together with their
 * image list, only when Store is called.
 */
using System;

using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    public class ReportDataColumnCollection : IEnumerable<ReportDataColumn>
    {
        private ReportDataTable table;

        public ReportDataColumnCollection(ReportDataTable table)
        {
            this.table = table;
        }

        /// <summary>
        /// Each access returns a new wrapper, so wrappers are not reference-equal across calls.
        /// </summary>
        public ReportDataColumn this[int index] => new ReportDataColumn(table.DataTable.Columns[index], table);

        /// <summary>
        /// Returns null for an unknown or null name instead of throwing.
        /// </summary>
        public ReportDataColumn this[string fieldName] => Contains(fieldName) ? new ReportDataColumn(table.DataTable.Columns[fieldName], table) : null;

        public int Count => table.DataTable.Columns.Count;

        /// <summary>
        /// Maps the report type onto a CLR column type and then adds the column. Any other DataType
        /// throws NotSupportedException before the table changes.
        /// </summary>
        public ReportDataColumn AddNew(string name, DataType type)
        {
            DataColumn column = new DataColumn { ColumnName = name };
            switch (type)
            {
                case DataType.Double:
                    column.DataType = typeof(Double);
                    break;

                case DataType.Integer:
                    column.DataType = typeof(int);
                    break;

                case DataType.String:
                    column.DataType = typeof(string);
                    break;

                // Image columns keep a string slot in the DataTable and are recorded by name, so
                // row access and the Type property recognize them.
                case DataType.Image:
                    column.DataType = typeof(string);
                    table.ImageColumns.Add(name);
                    break;

                default:
                    throw new NotSupportedException();
            }
            table.DataTable.Columns.Add(column);
            return new ReportDataColumn(column, table);
        }

        public bool Contains(string fieldName)
        {
            if (fieldName == null)
                return false;
            return table.DataTable.Columns.Contains(fieldName);
        }

        public IEnumerator<ReportDataColumn> GetEnumerator()
        {
            for (int count = this.Count, i = 0; i < count; i++)
                yield return this[i];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ReportDataRowCollection : IEnumerable<ReportDataRow>
    {
        private ReportDataTable table;

        public ReportDataRowCollection(ReportDataTable table)
        {
            this.table = table;
        }

        /// <summary>
        /// The image list is fetched by the same index as the DataRow. When the table has no image
        /// columns, null is passed and is never read.
        /// </summary>
        public ReportDataRow this[int index] => new ReportDataRow(table, table.DataTable.Rows[index], table.ImageColumns.Count > 0 ? table.Images[index] : null);

        public int Count => table.DataTable.Rows.Count;

        /// <summary>
        /// Uses DataRowCollection.Find, so the DataTable needs a primary key that matches the key
        /// values. A missing row gives null, and IndexOf recovers the row position to pick the
        /// matching image list.
        /// </summary>
        public ReportDataRow Find(object[] key)
        {
            DataRowCollection rows = table.DataTable.Rows;
            var row = rows.Find(key);
            if (row == null)
                return null;
            return new ReportDataRow(table, row, table.ImageColumns.Count > 0 ? table.Images[rows.IndexOf(row)] : null);
        }

        public IEnumerator<ReportDataRow> GetEnumerator()
        {
            for (int count = this.Count, i = 0; i < count; i++)
                yield return this[i];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ReportDataRow
    {
        private DataRow row;

        private bool isBuffer;

        private SortedList<string, ImageInfo> images;

        internal ReportDataRow(ReportDataTable table, DataRow row, SortedList<string, ImageInfo> images)
        {
            this.Table = table;
            this.row = row;
            this.images = images;
        }

        /// <summary>
        /// Creates a detached buffer row with an empty image list. Nothing reaches the table until
        /// Store is called.
        /// </summary>
        internal ReportDataRow(ReportDataTable table)
        {
            this.Table = table;
            this.row = table.DataTable.NewRow();
            this.images = new SortedList<string, ImageInfo>();
            isBuffer = true;
        }

        public ReportDataTable Table { get; private set; }

        public object GetValue(string fieldName)
        {
            // Image fields are read from the image list, not the DataRow. An image that was never
            // set yields null.
            if (Table.ImageColumns.Contains(fieldName))
            {
                ImageInfo image;
                images.TryGetValue(fieldName, out image);
                return image;
            }
            object value = row[fieldName];
            if (value == DBNull.Value)
                value = null;
            return value;
        }

        public void SetValue(string fieldName, object value)
        {
            if (Table.ImageColumns.Contains(fieldName))
            {
                images[fieldName] = (ImageInfo)value;
            }
            // null is stored as DBNull, and GetValue maps DBNull back to null.
            row[fieldName] = value ?? DBNull.Value;
        }

        /// <summary>
        /// Only buffer rows are appended. The DataRow and its image list are added together so both
        /// lists keep the same index. For a wrapped row this does nothing.
        /// </summary>
        public void Store()
        {
            if (isBuffer)
            {
                Table.DataTable.Rows.Add(row);
                Table.Images.Add(images);
            }
        }
    }

    public class ReportDataColumn
    {
        private DataColumn dataColumn;

        internal ReportDataColumn(DataColumn dataColumn, ReportDataTable table)
        {
            this.dataColumn = dataColumn;
            this.Table = table;
        }

        /// <summary>
        /// Backed by DataColumn.Caption, which returns the column name until a caption is set.
        /// </summary>
        public string Alias
        {
            get { return dataColumn.Caption; }
            set { dataColumn.Caption = value; }
        }

        public string Name
        {
            get { return dataColumn.ColumnName; }
        }

        public string Vintage
        {
            // Read from the column's extended properties. The cast gives null when no entry
            // exists.
            get { return (string)dataColumn.ExtendedProperties["vintage"]; }
        }

        public ReportDataTable Table { get; private set; }

        public DataType Type
        {
            get
            {
                // float maps to Double and long maps to Integer. The image check comes before the
                // string check because image columns are string columns. Any other type throws
                // NotSupportedException.
                Type type = dataColumn.DataType;
                if (type == typeof(Double))
                {
                    return DataType.Double;
                }
                if (type == typeof(float))
                {
                    return DataType.Double;
                }
                if (type == typeof(int) || type == typeof(long))
                {
                    return DataType.Integer;
                }
                if (Table.ImageColumns.Contains(Name))
                {
                    return DataType.Image;
                }
                else if (type == typeof(string))
                {
                    return DataType.String;
                }
                throw new NotSupportedException();
            }
        }
    }
}
