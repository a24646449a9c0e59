using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Data.LinearReferencing
{
    internal static class LinearReferencingUtil
    {
        /// <summary>
        /// The fieldName argument is not used in the decision; only the field type and the two
        /// flags matter.
        /// </summary>
        internal static bool IsValidField(FieldType fieldType, string fieldName, bool allowNonInteger = false, bool isRouteIDFieldName = false)
        {
            switch (fieldType)
            {
                case FieldType.SmallInteger:
                case FieldType.Integer:
                case FieldType.BigInteger:
                    // Integer types are accepted for every role: route ID, measure and offset.
                    return true;

                case FieldType.String:
                case FieldType.GUID:
                    // String and GUID are accepted only for a route ID. Every other type falls
                    // through to false.
                    return isRouteIDFieldName;

                case (FieldType.Single):
                case (FieldType.Double):
                    return allowNonInteger;
            }

            return false;
        }
    }
}
