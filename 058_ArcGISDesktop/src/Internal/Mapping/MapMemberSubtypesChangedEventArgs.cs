using System;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
    /// <summary>
    /// Args for MapMemberSubtypesChanged event
    /// </summary>
    public sealed class MapMemberSubtypesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and exposed read-only. A null member is not rejected.
        /// </summary>
        private MapMember _mapMember;

        /// <summary>
        /// Creates new instance of MapMemberSubtypesChangedEventArgs for the specified map member
        /// </summary>
        public MapMemberSubtypesChangedEventArgs(MapMember mapMember)
        {
            _mapMember = mapMember;
        }

        /// <summary>
        /// Gets the MapMember associated with this event
        /// </summary>
        public MapMember MapMember
        {
            get { return _mapMember; }
        }
    }
}
