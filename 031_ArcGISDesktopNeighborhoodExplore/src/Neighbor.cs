/*
 * Holds one neighbouring feature's identifiers, weight, map coordinate, selection flag and list
 * index, and converts it to and from a text form. ToString joins six fields in a fixed order, and
 * FromString expects a list of the same six strings in that order. Equality and hashing ignore the
 * OID, so matching relies on the unique ID and coordinate. Only Weight and Index raise change
 * notifications.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    internal class Neighbor : PropertyChangedBase
    {
        #region fields

        private long _uniqueID;
        private double _weight;

        private long _oid;

        public Coordinate2D _coordinate2D;

        private bool _isSelectedNeighbor;

        /// <summary>
        /// A value of -1 means no index is assigned; Index is not serialized, so FromString leaves
        /// it at -1.
        /// </summary>
        private int _index = -1;
        #endregion
        /// <summary>
        /// The first argument becomes UniqueID and the second becomes OID, so callers must pass the
        /// unique ID first.
        /// </summary>
        public Neighbor(long objId, long oid, Coordinate2D coordinate2D, double weight = 0, bool isSelectedNeighbor = false, int index = -1)
        {
            _uniqueID = objId;
            _oid = oid;
            _weight = weight;
            _coordinate2D = coordinate2D;
            _isSelectedNeighbor = isSelectedNeighbor;
            _index = index;
        }

        #region properties

        public long OID
        {
            get => _oid;
            set => _oid = value;
        }

        public long UniqueID
        {
            get => _uniqueID;
            set => _uniqueID = value;
        }

        public double Weight
        {
            get => _weight;
            // Weight and Index notify bindings through SetProperty, while the other setters write
            // their fields silently.
            set => SetProperty(ref _weight, value, () => Weight);
        }

        public Coordinate2D Coordinate2D
        {
            get => _coordinate2D;
            set => _coordinate2D = value;
        }

        public bool IsSelectedNeighbor
        {
            get => _isSelectedNeighbor;
            set => _isSelectedNeighbor = value;
        }

        public int Index
        {
            get => _index;
            set => SetProperty(ref _index, value, () => Index);
        }

        #endregion

        #region overrided methods

        /// <summary>
        /// Equality uses the unique ID, the weight (compared exactly) and the coordinate, and
        /// ignores OID, IsSelectedNeighbor and Index, so two neighbours differing only in those are
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Neighbor other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // the OID is not stable through switch workspaces, so comparing based on unique ID and coordinates instead
            return _uniqueID == other._uniqueID && _weight == other._weight && _coordinate2D.Equals(other.Coordinate2D);
        }

        public override int GetHashCode()
        {
            // Hashing uses only UniqueID and Coordinate2D, a subset of the fields Equals compares,
            // so equal neighbours hash alike. For example, UniqueID 5 gives 17*23+5 = 396 before
            // the coordinate is mixed in.
            var hash = 17;
            hash = hash * 23 + UniqueID.GetHashCode();
            hash = hash * 23 + Coordinate2D.GetHashCode();

            return hash;
        }


        public override string ToString()
        {
            var list = new List<string>
            {
                _oid.ToString(),
                _uniqueID.ToString(),
                _weight.ToString(),
                _coordinate2D.X.ToString(),
                _coordinate2D.Y.ToString(),
                _isSelectedNeighbor.ToString()
            };
            // For example, OID 3, unique ID 7, weight 1.5 at (2,4), not selected gives
            // "3@@@7@@@1.5@@@2@@@4@@@False"; numbers use the current culture's formatting.
            return string.Join("@@@", list);
        }

        /// <summary>
        /// Returns null unless the list has exactly six entries and each one parses, so a malformed
        /// entry produces no partial object.
        /// </summary>
        public static Neighbor FromString(List<string> parameters)
        {
            if (parameters == null || parameters.Count != 6)
            {
                return null;
            }

            var ok = long.TryParse(parameters[0], out var oid);
            if (!ok)
            {
                return null;
            }

            ok = long.TryParse(parameters[1], out var uniqueID);
            if (!ok)
            {
                return null;
            }

            ok = double.TryParse(parameters[2], out var weight);
            if (!ok)
            {
                return null;
            }

            ok = double.TryParse(parameters[3], out var x);
            if (!ok)
            {
                return null;
            }


            ok = double.TryParse(parameters[4], out var y);
            if (!ok)
            {
                return null;
            }

            ok = bool.TryParse(parameters[5], out var isSelectedNode);
            if (!ok)
            {
                return null;
            }

            var coord = new Coordinate2D(x, y);
            // The unique ID is passed before the OID here to match the constructor's parameter
            // order.
            return new Neighbor(uniqueID, oid, coord, weight, false, -1)
            {
                IsSelectedNeighbor = isSelectedNode
            };
        }

        #endregion
    }
}
