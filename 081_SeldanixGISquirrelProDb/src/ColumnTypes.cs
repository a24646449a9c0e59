using System;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Only Oid and Geometry are powers of two, so they combine; Attribute is zero and adds
    /// nothing.
    /// </summary>
    public enum ColumnTypes
    {
        // TableMeta enum can be combined by | (addition) operator
        Attribute = 0,  // 2&0
        Oid = 2,        // 2&2
        Geometry = 4    // 2*2
    }
}
