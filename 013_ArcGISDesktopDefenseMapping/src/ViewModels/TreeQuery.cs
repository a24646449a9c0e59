/*
 * Implements the COM query contract by holding a map, a layer and an object-ID array as inputs,
 * and filing each result passed to Add into three dictionaries keyed by object ID.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DefenseMapping.ViewModels
{
    internal class TreeQuery : ServiceContracts.ITreeQuery
    {
        private Map _map;
        private MapMember _member;
        private long[] _oids;

        public TreeQuery(Map map, Layer layer, IEnumerable<long> oidSet)
        {
            _map = map;
            _member = layer;
            // A null set stays null, so OIDSet then returns null rather than an empty array.
            _oids = oidSet != null ? oidSet.ToArray() : null;

            Exists = new Dictionary<long, bool>();
            HasChildren = new Dictionary<long, bool>();
            DisplayExpression = new Dictionary<long, string>();
        }

        public Dictionary<long, bool> Exists { get; private set; }
        public Dictionary<long, string> DisplayExpression { get; private set; }
        public Dictionary<long, bool> HasChildren { get; private set; }

        int ServiceContracts.ITreeQuery.MapID()
        {
            // Casting to the internal interface throws InvalidCastException if the map does not
            // implement it.
            return ((IInternalMap)_map).ID;
        }

        int ServiceContracts.ITreeQuery.LayerID()
        {
            return ((IInternalMapMember)_member).ID;
        }

        long[] ServiceContracts.ITreeQuery.OIDSet()
        {
            return _oids;
        }

        void ServiceContracts.ITreeQuery.Add(long oid, bool exists, string displayExpression, bool hasChildren)
        {
            // Indexer assignment lets a repeated object ID overwrite its earlier values in all
            // three dictionaries instead of throwing.
            Exists[oid] = exists;
            DisplayExpression[oid] = displayExpression;
            HasChildren[oid] = hasChildren;
        }
    }
}
