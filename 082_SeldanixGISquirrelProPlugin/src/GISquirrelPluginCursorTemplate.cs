/*
 * Walks a fixed list of object IDs one at a time and turns each into a PluginRow by asking a row
 * provider, which is the table template that created the cursor. MoveNext advances through a
 * queue. GetCurrentRow reads the cached row and, on a miss, has the provider load a batch starting
 * at the current ID before looking again.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Plugin
{
    public class GISquirrelPluginCursorTemplate : PluginCursorTemplate
    {
        private Queue<int> _oids;
        private string[] _columns;
        private SpatialReference _spatRefOut;
        private IPluginRowProvider _provider;
        /// <summary>
        /// Static, so this one lock is shared by every cursor instance rather than one lock per
        /// cursor.
        /// </summary>
        private static readonly object _lock = new object();
        internal GISquirrelPluginCursorTemplate(IPluginRowProvider provider, IEnumerable<int> oids, IEnumerable<string> columns, SpatialReference srout)
        {
            _provider = provider;
            _oids = new Queue<int>(oids);
            _columns = columns.ToArray();
            _spatRefOut = srout;
            // Stays -1 until the first MoveNext, so a GetCurrentRow before that looks up ID -1.
            CurrentId = -1;
        }
        private int CurrentId { get; set; }
        public override PluginRow GetCurrentRow()
        {
            int oid = -1;
            lock (_lock)
            {
                oid = CurrentId;
            }
            PluginRow row = _provider.FindRow(oid, _columns, _spatRefOut);
            if (row != null)
            {
                return row;
            }
            else
            {
                // Loads up to 200 IDs: the current one plus the next 199 still queued. Take does
                // not dequeue, so later MoveNext calls still visit those IDs and find them already
                // cached.
                _provider.LoadRows(new QueryFilter { ObjectIDs = (new[] { oid }.Concat(_oids.Take(199))).ToList().ConvertAll(e => (long)e) });
                return _provider.FindRow(oid, _columns, _spatRefOut);
            }
        }

        public override bool MoveNext()
        {
            if (_oids.Count == 0)
            {
                return false;
            }

            lock (_lock)
            {
                CurrentId = _oids.Dequeue();
            }

            return true;
        }
    }
}
