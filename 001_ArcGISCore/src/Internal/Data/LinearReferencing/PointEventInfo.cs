using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ArcGIS.Core.Data.LinearReferencing
{
    /// <summary>
    /// Point event setup: a route ID field and one measure field, optionally with an offset field.
    /// </summary>
    public class PointEventInfo : EventInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string _measureFieldName;

        /// <summary>
        /// Gets the Measure Field Name of the <see cref="PointEventInfo"/>.
        /// </summary>
        public string MeasureFieldName => _measureFieldName;

        public override EventType EventType => EventType.Point;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointEventInfo"/> class.
        /// </summary>
        /// <param name="pointEventTable">Point event <see cref="Table"/>.</param>
        /// <param name="routeIDFieldName">Route Field name. Must be a valid field of an integer type, String or GUID.</param>
        /// <param name="measureFieldName">Measure Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        public PointEventInfo(Table pointEventTable, string routeIDFieldName, string measureFieldName)
                                                  : base(pointEventTable, "", routeIDFieldName)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(measureFieldName, nameof(measureFieldName));

            // Check Field Names
            using (TableDefinition tableDefinition = pointEventTable.GetDefinition())
            {
                IReadOnlyList<Field> fields = tableDefinition.GetFields();
                try
                {
                    // Entries are (name, allowNonInteger, isRouteID). The route ID must be an
                    // integer, String or GUID. The measure may also be Single or Double.
                    var tableFieldsToCheck = new List<(string fieldName, bool allowNonInteger, bool isRouteIDFieldName)>();
                    tableFieldsToCheck.Add((routeIDFieldName, false, true));
                    tableFieldsToCheck.Add((measureFieldName, true, false));

                    foreach (var fieldToCheck in tableFieldsToCheck)
                    {
                        // A missing field name gives null and throws the same error as a field
                        // with an unsuitable type.
                        var field = fields.FirstOrDefault(field => field.Name == fieldToCheck.fieldName);
                        if (field == null || !LinearReferencingUtil.IsValidField(field.FieldType, fieldToCheck.fieldName, fieldToCheck.allowNonInteger, fieldToCheck.isRouteIDFieldName))
                        {
                            throw new ArgumentException($"{fieldToCheck.fieldName} not found or invalid data type");
                        }
                    }

                    // The measure name is stored only after all fields have been validated.
                    _measureFieldName = measureFieldName;
                }
                finally
                {
                    // The field list is disposed whether or not validation throws.
                    Internal.Interop.Dispose(fields);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointEventInfo"/> class.
        /// </summary>
        /// <param name="pointEventTable">Point event <see cref="Table"/>.</param>
        /// <param name="routeIDFieldName">Route Field name. Must be a valid field of an integer type, String or GUID.</param>
        /// <param name="measureFieldName">Measure Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        /// <param name="offsetFieldName">Offset Field name. Must be a valid field of an integer type, Single or Double (non-integer allowed).</param>
        public PointEventInfo(Table pointEventTable, string routeIDFieldName, string measureFieldName, string offsetFieldName)
                                                 : base(pointEventTable, offsetFieldName, routeIDFieldName)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(offsetFieldName, nameof(offsetFieldName));
            GeodatabaseUtil.ThrowIfArgumentIsNull(measureFieldName, nameof(measureFieldName));

            // Check Field Names
            using (TableDefinition tableDefinition = pointEventTable.GetDefinition())
            {
                IReadOnlyList<Field> fields = tableDefinition.GetFields();
                try
                {
                    // Adds the offset field to the checks, with the same numeric types as the
                    // measure.
                    var tableFieldsToCheck = new List<(string fieldName, bool allowNonInteger, bool isRouteIDFieldName)>()
                {
                    (routeIDFieldName, false, true),
                    (measureFieldName, true, false),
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

                    _measureFieldName = measureFieldName;
                }
                finally
                {
                    Internal.Interop.Dispose(fields);
                }
            }
        }
    }
}
