/*
 * Replaces the geometry of one or more shapes with the data held in mesh wrappers, as an undoable
 * operation. The constructor takes a deep-copied snapshot of each target shape's current geometry
 * before anything changes, keyed by shape identity. DoInternal loads each wrapper's geometry and
 * name into its shape, and UndoInternal puts the snapshots back, so the state must be built while
 * the shapes still hold their old geometry.
 */
using com.esri.collections ;
using com.esri.lib3d ;
using com.esri.lib3d.buffers ;
using com.esri.prt ;
using com.esri.tool ;
using System;
using System.Collections.Generic ;


using ICollection = System.Collections.ICollection ;
using ISet = System.Collections.Generic.ISet<object>;
using IIterator = System.Collections.Generic.IEnumerator<object>;

namespace com.esri.shape
{
    internal sealed class ReplaceShapeGeometryState : AbstractShapeOperationState
    {
        /// <summary>
        /// Keys are compared by identity, so two distinct shapes that compare equal are still
        /// tracked separately.
        /// </summary>
        internal IdentityHashMap<ToolShape, C3DGeometryData> oldData;
        internal IdentityHashMap<ToolShape, MeshWrapper> m_geomToMesh;

        internal ISet<ToolShape> Geometries
        {
            get
            {
                // Built fresh on each call from both maps' keys; as constructed, oldData is filled
                // from m_geomToMesh, so the two key sets are normally the same.
                var a = new IdentityHashSet<ToolShape>();
                a.AddRange(oldData.Keys);
                a.AddRange(m_geomToMesh.Keys);
                return a;
            }
        }

        internal ReplaceShapeGeometryState(ToolShape shape, MeshWrapper mesh)
            : this(GeomToMesh(shape, mesh))
        {
        }

        private static IdentityHashMap<ToolShape, MeshWrapper> GeomToMesh(ToolShape shape, MeshWrapper mesh)
        {
            var geomToMesh = new IdentityHashMap<ToolShape, MeshWrapper>();
            // A null mesh yields an empty map, so nothing is snapshotted and IsEmpty reports true.
            if (mesh != null)
            {
                geomToMesh[shape] = mesh;
            }
            return geomToMesh;
        }

        internal ReplaceShapeGeometryState(IdentityHashMap<ToolShape, MeshWrapper> geomToMesh)
        {
            oldData = new IdentityHashMap<ToolShape, C3DGeometryData>();
            m_geomToMesh = geomToMesh;
            foreach (var shape in geomToMesh.Keys)
            {
                // Deep copy so later edits to the shape cannot alter the saved geometry that undo
                // relies on.
                bool deepCopy = true;
                var data = new C3DGeometryData(shape, deepCopy);
                oldData[shape] = data;
            }
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            foreach (var shape in m_geomToMesh.Keys)
            {
                var wrapper = m_geomToMesh.GetValueOrNull(shape);
                // A failure on one shape is reported as a warning and the loop moves on, so the
                // remaining shapes are still replaced.
                try
                {
                    // The wrapper's arrays are handed to the shape without copying.
                    bool deepCopyArrays = false;
                    shape.Set(MeshWrapper.GetGeometryData(wrapper, deepCopyArrays), deepCopyArrays);
                    shape.Name = wrapper.Name;
                }
                catch (Exception e)
                {
                    Editor3DState.Warning(e);
                }
            }
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            foreach (var shape in oldData.Keys)
            {
                C3DGeometryData data = oldData.GetValueOrNull(shape);
                if (data != null)
                {
                    shape.Set(data, false);
                    shape.Name = data.Name;
                    // The shape was just given the snapshot's arrays without copying, so the
                    // snapshot then copies its own arrays; otherwise later edits to the shape
                    // would change the data a further undo restores.
                    data.DeepCopyArrays();
                }
            }
            
            return this;
        }

        internal bool IsEmpty
        {
            get
            {
                return m_geomToMesh.Count == 0;
            }
        }
    }
}
