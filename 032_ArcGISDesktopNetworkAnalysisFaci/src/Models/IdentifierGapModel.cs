using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
    /// <summary>
    /// Model class bridging identifier gap view and view model
    /// </summary>
    internal class IdentifierGapModel : PropertyChangedBase
    {
        /// <summary>
        /// Both ends are plain longs with no ordering check, so a gap whose start exceeds its end
        /// is stored as given.
        /// </summary>
        private long _startUnitId;
        /// <summary>
        /// Get and set the starting unit id.
        /// </summary>
        public long StartUnitId { get { return _startUnitId; } set { SetProperty(ref _startUnitId, value, "StartUnitId"); } }

        private long _endUnitId;
        /// <summary>
        /// Get and set the ending unit id.
        /// </summary>
        public long EndUnitId { get { return _endUnitId; } set { SetProperty(ref _endUnitId, value, "EndUnitId"); } }

        /// <summary>
        /// Assigning through the properties raises change notifications during construction, which
        /// is harmless because no view can be bound yet.
        /// </summary>
        public IdentifierGapModel(long startUnitId, long endUnitId)
        {
            StartUnitId = startUnitId;
            EndUnitId = endUnitId;
        }
    }
}
