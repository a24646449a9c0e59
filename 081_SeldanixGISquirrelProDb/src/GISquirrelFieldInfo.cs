using System;
using System.Collections.Generic;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Represents a GIS SQUIRRELMD table field info.
    /// </summary>
    /// <remarks>It can be used for other tables as well for given field information (eg. Alternate tables).</remarks>
    public class GISquirrelFieldInfo
    {
        /// <summary>
        /// Columns of the table, which may be null; the shape length and area checks treat null as
        /// having no such column.
        /// </summary>
        public List<GISquirrelColumnInfo> Columns { get; set; }

        /// <summary>
        /// The OBJECTID column name of the table in the table columns list.
        /// </summary>
        public string ObjectIdField { get; set; }

        /// <summary>
        /// The columns one by one, as foreach reads them; none when the list is null.
        /// </summary>
        public List<GISquirrelColumnInfo>.Enumerator GetEnumerator() => (Columns ?? []).GetEnumerator();

        /// <summary>
        /// Whether a column has this name, ignoring case.
        /// </summary>
        public bool ContainsKey(string columnName) => Columns?.Any(c => string.Equals(c.ColumnName, columnName, StringComparison.OrdinalIgnoreCase)) ?? false;
    }
}
