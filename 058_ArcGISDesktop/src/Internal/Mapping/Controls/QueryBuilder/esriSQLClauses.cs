/*
 * Flag set of SQL clause options whose values combine bitwise, e.g. DISTINCT | ORDER_BY gives 1 +
 * 8 = 9.
 */
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder
{
  [Flags]
  internal enum esriSQLClauses
  {
    esriSQL_DISTINCT = 1,
    esriSQL_ALL = 2,
    esriSQL_AS = 4,
    esriSQL_ORDER_BY = 8,
    esriSQL_GROUP_BY = 16, // 0x00000010
  }
}
