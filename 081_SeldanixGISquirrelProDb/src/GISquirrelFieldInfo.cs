using System.Collections.Generic;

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
    }
}
