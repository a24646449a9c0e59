using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils.OM
{
    /// <summary>
    /// The object ids of the control features of the ortho mapping feature classes and the control
    /// ids they hold, looked up either way.
    /// </summary>
    internal class D2MControlIdToOMFeatureClassMapper
    {
        private readonly Dictionary<long, string> _controlIdsByObjectId = new Dictionary<long, string>();
        private readonly Dictionary<string, long> _objectIdsByControlId = new Dictionary<string, long>();

        public void Add(long objectId, string controlId)
        {
            if (controlId == null)
                return;
            _controlIdsByObjectId[objectId] = controlId;
            _objectIdsByControlId[controlId] = objectId;
        }

        public void Remove(long objectId, string controlId)
        {
            _controlIdsByObjectId.Remove(objectId);
            if (controlId != null)
                _objectIdsByControlId.Remove(controlId);
        }

        /// <summary>The object id of the control id; null when it is not known.</summary>
        public long? Get(string controlId) =>
            controlId != null && _objectIdsByControlId.TryGetValue(controlId, out var objectId) ? objectId : null;

        /// <summary>The control id of the object id; null when it is not known.</summary>
        public string Get(long objectId) =>
            _controlIdsByObjectId.TryGetValue(objectId, out var controlId) ? controlId : null;
    }
}
