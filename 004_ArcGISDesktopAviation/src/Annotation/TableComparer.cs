/*
 * Compares Table objects by the text of the key that AbbreviateAnnoInfo.getFormattedDictionaryKey
 * builds for each, so two distinct Table instances with the same key count as one in hashed
 * collections.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace ArcGIS.Desktop.Aviation.Annotation
{
    public class TableComparer : IEqualityComparer<Table>
    {
        public bool Equals(Table tableA, Table tableB)
        {
            // check for null
            if (tableA is null && tableB is null)
                return true;
            // Only one side is null here, so they differ. Non-null tables are then compared by
            // their key text alone.
            if (tableA is null || tableB is null)
                return false;
            return AbbreviateAnnoInfo.getFormattedDictionaryKey(tableA).ToString() == AbbreviateAnnoInfo.getFormattedDictionaryKey(tableB).ToString();
        }

        public int GetHashCode(Table obj)
        {
            // Null hashes to 0, which agrees with Equals treating two nulls as equal.
            return obj is null ? 0 : AbbreviateAnnoInfo.getFormattedDictionaryKey(obj).ToString().GetHashCode();
        }
    
    }
}
