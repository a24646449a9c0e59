using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ArcGIS.Core.Data.LinearReferencing
{
    /// <summary>
    /// Line event setup: a route ID field plus from and to measure fields, and optionally an offset
    /// field.
    /// </summary>
    public class LineEventInfo : EventInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string _fromMeasureFieldName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string _toMeasureFieldName;

        /// <summary>
        /// Gets the From Measure Field Name of the <see cref="LineEventInfo"/>.
        /// </summary>
        public string FromMeasureFieldName => _fromMeasureFieldName;

        /// <summary>
        /// Gets the To Measure Field Name of the <see cref="LineEventInfo"/>.
        /// </summary>
        public string ToMeasureFieldName => _toMeasureFieldName;

        public override EventType EventType => EventType.Line;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineEventInfo"/> class.
        /// </summary>
        /// <param name="lineEventTable">Line event <see cref="Table"/>.</param>
        /// <param name="routeIDFieldName">Route Field name. Must be a valid field of an integer type, String or GUID.</param>
        /// <param name="fromMeasureFieldName">From measure Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        /// <param name="toMeasureFieldName">To measure Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        public LineEventInfo(Table lineEventTable, string routeIDFieldName, string fromMeasureFieldName, string toMeasureFieldName)
                                               : base(lineEventTable, "", routeIDFieldName)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(fromMeasureFieldName, nameof(fromMeasureFieldName));
            GeodatabaseUtil.ThrowIfArgumentIsNull(toMeasureFieldName, nameof(toMeasureFieldName));

            // Check Field Names
            using (TableDefinition tableDefinition = lineEventTable.GetDefinition())
            {
                IReadOnlyList<Field> fields = tableDefinition.GetFields();
                try
                {
                    // Each entry is (name, allowNonInteger, isRouteID). The route ID accepts
                    // integers, String or GUID. The measures accept integers, Single or Double.
                    var tableFieldsToCheck = new List<(string fieldName, bool allowNonInteger, bool isRouteIDFieldName)>()
                {
                    (routeIDFieldName, false, true),
                    (fromMeasureFieldName, true, false),
                    (toMeasureFieldName, true, false),
                };

                    foreach (var fieldToCheck in tableFieldsToCheck)
                    {
                        // The match is exact and case-sensitive. A missing name gives null, which
                        // is reported the same way as a wrong type.
                        var field = fields.FirstOrDefault(field => field.Name == fieldToCheck.fieldName);
                        if (field == null || !LinearReferencingUtil.IsValidField(field.FieldType, fieldToCheck.fieldName, fieldToCheck.allowNonInteger, fieldToCheck.isRouteIDFieldName))
                        {
                            // The first failing field throws, and nothing is assigned for the
                            // remaining entries.
                            throw new ArgumentException($"{fieldToCheck.fieldName} not found or invalid data type");
                        }
                    }

                    // Measure names are stored only after every field has passed validation.
                    _fromMeasureFieldName = fromMeasureFieldName;
                    _toMeasureFieldName = toMeasureFieldName;
                }
                finally
                {
                    // The field list is disposed even when validation throws. The definition is
                    // released by the enclosing using.
                    Internal.Interop.Dispose(fields);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineEventInfo"/> class.
        /// </summary>
        /// <param name="lineEventTable">Line event <see cref="Table"/>.</param>
        /// <param name="routeIDFieldName">Route Field name. Must be a valid field of an integer type, String or GUID.</param>
        /// <param name="fromMeasureFieldName">From measure Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        /// <param name="toMeasureFieldName">To measure Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        /// <param name="offsetFieldName">Offset Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        public LineEventInfo(Table lineEventTable, string routeIDFieldName, string fromMeasureFieldName, string toMeasureFieldName, string offsetFieldName)
                                                      : base(lineEventTable, offsetFieldName, routeIDFieldName)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(fromMeasureFieldName, nameof(fromMeasureFieldName));
            GeodatabaseUtil.ThrowIfArgumentIsNull(toMeasureFieldName, nameof(toMeasureFieldName));
            GeodatabaseUtil.ThrowIfArgumentIsNull(offsetFieldName, nameof(offsetFieldName));

            // Check Field Names
            using (TableDefinition tableDefinition = lineEventTable.GetDefinition())
            {
                IReadOnlyList<Field> fields = tableDefinition.GetFields();
                try
                {
                    // Same checks as the three-field overload, plus the offset field, which also
                    // allows Single or Double.
                    var tableFieldsToCheck = new List<(string fieldName, bool allowNonInteger, bool isRouteIDFieldName)>()
                {
                    (routeIDFieldName, false, true),
                    (fromMeasureFieldName, true, false),
                    (toMeasureFieldName, true, false),
                    (offsetFieldName, true, false)
                };

                    foreach (var fieldToCheck in tableFieldsToCheck)
                    {
                        var field = fields.FirstOrDefault(field => field.Name == fieldToCheck.fieldName);
                        if (field == null || !LinearReferencingUtil.IsValidField(field.FieldType, fieldToCheck.fieldName, fieldToCheck.allowNonInteger, fieldToCheck.isRouteIDFieldName))
                        {
                            throw new ArgumentException($"{fieldToCheck.fieldName} not found or invalid data type");
                        }
                    }

                    // The offset name was already stored by the base constructor before this
                    // validation ran.
                    _fromMeasureFieldName = fromMeasureFieldName;
                    _toMeasureFieldName = toMeasureFieldName;
                }
                finally
                {
                    Internal.Interop.Dispose(fields);
                }
            }
        }
    }
}
