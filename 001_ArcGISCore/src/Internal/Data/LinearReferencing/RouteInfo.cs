using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.LinearReferencing
{
    /// <summary>
    /// Route layer setup: an M-enabled polyline feature class plus a route ID field, with an
    /// optional selection of routes.
    /// </summary>
    public class RouteInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private FeatureClass _featureClass;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private string _routeIDFieldName = string.Empty;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private Selection? _selection;

        /// <summary>
        /// Gets the Route ID Field Name of the <see cref="RouteInfo"/>.
        /// </summary>
        public string RouteIDFieldName => _routeIDFieldName;

        /// <summary>
        /// The selection must come from this route feature class.
        /// </summary>
        public Selection? SelectedRoutes 
        {
            get => _selection;
            set 
            { 
                var selection = value;
                // A null selection, or one without a table, is ignored, so the previous selection
                // is kept. This setter cannot clear the selection.
                if (selection == null || selection.SelectionTable == null)
                {
                    return;
                }

                // Validate geodatabase/dataset/table.
                selection.SelectionTable.ValidateCall();

                //If not from the same table
                if (selection.SelectionTable.Handle != _featureClass.Handle)
                {
                    // Compares native handles, so a different table object over the same class
                    // still matches.
                    throw new InvalidOperationException("The new query should belong to the same feature class.");
                }

                _selection = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteInfo"/> class.
        /// </summary>
        /// <param name="routeFeatureClass">Route <see cref="FeatureClass"/>. Must be an M-enabled polyline class..</param>
        /// <param name="routeIDFieldName">Route identifier field. Must be a valid field of type String or (Integer).</param>
        public RouteInfo(FeatureClass routeFeatureClass, string routeIDFieldName)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(routeIDFieldName, nameof(routeIDFieldName));
            GeodatabaseUtil.ThrowIfArgumentIsNull(routeFeatureClass, nameof(routeFeatureClass));

            // Validate geodatabase/dataset/table.
            routeFeatureClass.ValidateCall();

            // route feature class must have M enabled
            // route feature class shape type must be Polyline
            using (FeatureClassDefinition fcDefinition = routeFeatureClass.GetDefinition())
            {
                // Routes need M values on polyline geometry, so any other shape type, or a class
                // without M, is rejected.
                if (!fcDefinition.HasM() || fcDefinition.GetShapeType() != GeometryType.Polyline)
                {
                    throw new ArgumentException("Feature class is not a M-enabled polyline", routeIDFieldName);
                }

                // Check Route identifier field
                using (Field field = fcDefinition.GetField(routeIDFieldName))
                {
                    // Uses the route ID rules: integer, String or GUID. Single and Double are
                    // refused.
                    if (field == null || !LinearReferencingUtil.IsValidField(field.FieldType, routeIDFieldName, false, true))
                    {
                        throw new ArgumentException($"{routeIDFieldName} not found or invalid data type");
                    }
                }

                // Both fields are assigned only after every check has passed.
                _routeIDFieldName = routeIDFieldName;
                _featureClass = routeFeatureClass;
            }
        }

        /// <summary>
        /// Gets the feature class of the <see cref="RouteInfo"/>.
        /// </summary>
        /// <returns>The feature class of the <see cref="RouteInfo"/>.</returns>
        public FeatureClass GetRouteFeatureClass()
        {
            return _featureClass;
        }
    }
}
