/*
 * Judges whether a field's type suits a linear-referencing role and re-checks an event description
 * against its table. IsValidField accepts integer types for every role, String and GUID only for a
 * route ID, and Single and Double only when non-integer values are allowed. ValidateEventInfo
 * lists (name, allowNonInteger, isRouteID) entries, looks each up in the table's fields and throws
 * on the first that is missing or has the wrong type, releasing the field list in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Data.LinearReferencing
{
    internal static class LinearReferencingUtil
    {
        internal static bool IsValidField(FieldType fieldType, string fieldName, bool allowNonInteger = false, bool isRouteIDFieldName = false)
        {
            switch (fieldType)
            {
                case FieldType.SmallInteger:
                case FieldType.Integer:
                case FieldType.BigInteger:
                    return true;

                case FieldType.String:
                case FieldType.GUID:
                    // Example: a GUID field passes as a route ID but fails as a measure.
                    return isRouteIDFieldName;

                case (FieldType.Single):
                case (FieldType.Double):
                    // Example: a Double passes as a measure, but a route ID check passes
                    // allowNonInteger false, so it fails.
                    return allowNonInteger;
            }

            // Every type not listed lands here and is rejected whatever the flags are.
            return false;
        }

        /// <summary>
        /// Checks that the event table is still usable and that the event fields still exist with a
        /// type the events can use: the route ID (an integer, String or GUID) and the measure and
        /// offset fields (an integer, Single or Double).
        /// </summary>
        internal static void ValidateEventInfo(EventInfo eventInfo)
        {
            eventInfo._eventTable.ValidateCall();

            var fieldsToCheck = new List<(string fieldName, bool allowNonInteger, bool isRouteIDFieldName)>
            {
                (eventInfo.RouteIDFieldName, false, true)
            };
            // Any other EventInfo subclass is checked for route ID and offset only.
            if (eventInfo is LineEventInfo lineEventInfo)
            {
                fieldsToCheck.Add((lineEventInfo.FromMeasureFieldName, true, false));
                fieldsToCheck.Add((lineEventInfo.ToMeasureFieldName, true, false));
            }
            else if (eventInfo is PointEventInfo pointEventInfo)
            {
                fieldsToCheck.Add((pointEventInfo.MeasureFieldName, true, false));
            }
            // Events built without an offset carry an empty string, so the offset is checked only
            // when one was given.
            if (!string.IsNullOrEmpty(eventInfo.OffsetFieldName))
                fieldsToCheck.Add((eventInfo.OffsetFieldName, true, false));

            using (TableDefinition tableDefinition = eventInfo._eventTable.GetDefinition())
            {
                IReadOnlyList<Field> fields = tableDefinition.GetFields();
                try
                {
                    foreach (var fieldToCheck in fieldsToCheck)
                    {
                        // Matching is exact and case-sensitive.
                        var field = fields.FirstOrDefault(f => f.Name == fieldToCheck.fieldName);
                        if (field == null || !IsValidField(field.FieldType, fieldToCheck.fieldName, fieldToCheck.allowNonInteger, fieldToCheck.isRouteIDFieldName))
                            throw new ArgumentException($"{fieldToCheck.fieldName} not found or invalid data type");
                    }
                }
                finally
                {
                    Internal.Interop.Dispose(fields);
                }
            }
        }
    }
}
