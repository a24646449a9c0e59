/*
 * Finds field positions in an NDSchemaSource's parallel FieldNames and FieldTypes arrays. Matching
 * is by name, case-insensitively, or by esriFieldType, with the type filters built from two lazily
 * created sets: integer types and floating-point types. Results are always schema indexes in
 * ascending order. Missing arrays give empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class FieldsUtility
    {
        // Supporting types and data structures:

        private static HashSet<esriFieldType> _integralFieldTypeSet;
        private static HashSet<esriFieldType> _floatingFieldTypeSet;

        // Properties:

        internal static HashSet<esriFieldType> IntegralFieldTypeSet
        {
            get
            {
                // This is built on first access and reused afterwards. Integer and SmallInteger
                // count as integral.
                return _integralFieldTypeSet ??=
                    new HashSet<esriFieldType>(new esriFieldType[] { esriFieldType.esriFieldTypeInteger,
                                                                     esriFieldType.esriFieldTypeSmallInteger });
            }
        }

        internal static HashSet<esriFieldType> FloatingFieldTypeSet
        {
            get
            {
                return _floatingFieldTypeSet ??=
                    new HashSet<esriFieldType>(new esriFieldType[] { esriFieldType.esriFieldTypeDouble,
                                                                     esriFieldType.esriFieldTypeSingle });
            }
        }

        // Methods:

        internal static int QueryFieldIndex(NDSchemaSource ndSchemaSource, string fieldName)
        {
            // Returns -1 when the name is absent or FieldNames is null.
            return Array.FindIndex(ndSchemaSource.FieldNames ?? Array.Empty<string>(),
                                   n => String.Equals(n, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        internal static int[] QueryStringTypeFieldIndexes(NDSchemaSource ndSchemaSource, int startIndex = 0)
        {
            var fieldTypes = new esriFieldType[] { esriFieldType.esriFieldTypeString };
            return QueryFieldIndexes(ndSchemaSource, fieldTypes, startIndex);
        }

        internal static int[] QueryNumericTypesFieldIndexes(NDSchemaSource ndSchemaSource, int startIndex = 0)
        {
            // Numeric means the union of the integral and floating sets, so four types in all.
            var fieldTypes = IntegralFieldTypeSet.Union(FloatingFieldTypeSet).ToArray();
            return QueryFieldIndexes(ndSchemaSource, fieldTypes, startIndex);
        }

        internal static int[] QueryNumericIntegralTypesFieldIndexes(NDSchemaSource ndSchemaSource, int startIndex = 0)
        {
            var fieldTypes = IntegralFieldTypeSet.ToArray();
            return QueryFieldIndexes(ndSchemaSource, fieldTypes, startIndex);
        }

        internal static int[] QueryNumericFloatingTypesFieldIndexes(NDSchemaSource ndSchemaSource, int startIndex = 0)
        {
            var fieldTypes = FloatingFieldTypeSet.ToArray();
            return QueryFieldIndexes(ndSchemaSource, fieldTypes, startIndex);
        }

        internal static int[] QueryFieldIndexes(NDSchemaSource ndSchemaSource,
                                                esriFieldType[] fieldTypes = null,            // null -> returns all indexes
                                                int startIndex = 0)                           // starts at 0
        {
            // Each raw field type is cast to esriFieldType and kept if its index is at least
            // startIndex and its type is in fieldTypes, or any type when fieldTypes is null. For
            // example, types [String, Integer, Double, String] with startIndex 1 and the filter
            // {String} give [3].
            int[] indexes = ndSchemaSource.FieldTypes?.Select(static (ft, i) => new { FieldType = (esriFieldType)ft, Index = i })
                                                      .Where(p => p.Index >= startIndex && (fieldTypes?.Contains(p.FieldType) ?? true))
                                                      .Select(static p => p.Index)
                                                      .ToArray();
            return indexes ?? Array.Empty<int>();
        }

        internal static int[] QueryFieldIndexes(NDSchemaSource ndSchemaSource, string[] fieldNames)  // order does not matter
        {
            // Indexes come out in schema order, not in the order of fieldNames. A null fieldNames
            // matches nothing, so the result is empty.
            int[] indexes = ndSchemaSource.FieldNames?.Select(static (n, i) => new { Name = n, Index = i })
                                                      .Where(p => fieldNames?.Contains(p.Name, StringComparer.InvariantCultureIgnoreCase) ?? false)
                                                      .Select(static p => p.Index)
                                                      .ToArray();
            return indexes ?? Array.Empty<int>();
        }

        internal static string[] QueryFieldNames(NDSchemaSource ndSchemaSource, int[] fieldIndexes)  // order does not matter
        {
            // Names come out in schema order. Indexes outside the FieldNames range are ignored,
            // and duplicate indexes yield a name only once.
            string[] names = ndSchemaSource.FieldNames?.Select(static (n, i) => new { Name = n, Index = i })
                                                       .Where(p => fieldIndexes.Contains(p.Index))
                                                       .Select(static p => p.Name)
                                                       .ToArray();
            return names ?? Array.Empty<string>();
        }
    }
}
