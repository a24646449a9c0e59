using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.LinearReferencing
{
    /// <summary>
    /// Base for route events: holds the event table, the route ID field name and the offset field
    /// name. Subclasses validate their own measure fields against the table.
    /// </summary>
    public abstract class EventInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)] 
        internal Table _eventTable;

        [EditorBrowsable(EditorBrowsableState.Never)] 
        private string _offsetFieldName;

        [EditorBrowsable(EditorBrowsableState.Never)] 
        private string _routeIDFieldName;
        
        public abstract EventType EventType { get;}

        /// <summary>
        /// Gets the Route Id's Field Name of the <see cref="EventInfo"/>.
        /// </summary>
        public string RouteIDFieldName => _routeIDFieldName;

        /// <summary>
        /// Gets the Offset Field Name of the <see cref="EventInfo"/>.
        /// </summary>
        public string OffsetFieldName => _offsetFieldName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal EventInfo(Table eventTable, string offsetFieldName, string routeIDFieldName)
        {
            // The table and route ID name must be non-null. The offset name is not checked here,
            // so callers without an offset pass an empty string.
            GeodatabaseUtil.ThrowIfArgumentIsNull(eventTable, nameof(eventTable));
            GeodatabaseUtil.ThrowIfArgumentIsNull(routeIDFieldName, nameof(routeIDFieldName));

            // Validate geodatabase/dataset/table.
            eventTable.ValidateCall();

            // Fields are only assigned after the table has passed ValidateCall.
            _eventTable = eventTable;
            _offsetFieldName = offsetFieldName;
            _routeIDFieldName = routeIDFieldName;
        }

        /// <summary>
        /// Gets the event <see cref="Table"/> of the <see cref="EventInfo"/>.
        /// </summary>
        /// <returns>The event <see cref="Table"/> of the <see cref="EventInfo"/>.</returns>
        public Table GetEventTable()
        {
            return _eventTable;
        }
    }
}
