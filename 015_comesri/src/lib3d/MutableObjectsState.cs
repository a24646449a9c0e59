/*
 * Captures the vertices of the selected mutable objects so a shape operation can be done and
 * undone. The constructor prunes sub-objects of composites from the selection, packs each
 * remaining object's vertices as x, y, z floats into one array and keeps a working copy. Callers
 * edit CurrentVertices; DoInternal writes them back to the objects and UndoInternal writes the
 * snapshot back, both through UpdateObjects with the same per-object offsets.
 */
using System.Collections.Generic;
using com.esri.collections;
using com.esri.shape;
using com.esri.tool;
using com.esri.util;

namespace com.esri.lib3d
{
    sealed internal class MutableObjectsState : AbstractShapeOperationState
    {
        private IC3DMutableObject[] boundObjects;

        private readonly int[] offsets;
        private readonly int[] counts;
        private readonly float[] startVertices;

        private readonly float[] currentVertices;

        internal MutableObjectsState(ISelectable obj)
            : this((ICollection<ISelectable>)CollectionUtilities.Singleton<ISelectable>(obj))
        {
        }
        internal MutableObjectsState(ICollection<ISelectable> objects)
        {
            // Every selected item must be an IC3DMutableObject, or the cast in SetBoundObjects
            // throws.
            SetBoundObjects(objects);
            
            // Sized from the selection before pruning, so they can be longer than the final
            // boundObjects; trailing entries then stay zero.
            offsets = new int[boundObjects.Length];
            counts = new int[boundObjects.Length];

            var removed = false;
            // Removes from the caller's collection itself; the loop walks the array, so the
            // collection may change underneath it.
            foreach (var o in boundObjects)
                removed |= RemoveSubObjects(o, objects);

            // Rebuilds the array so removed sub-objects are no longer bound.
            if (removed)
                SetBoundObjects(objects);
            
            var c = 0;
            foreach (var o in boundObjects)
                c += o.VertexCount;

            startVertices = new float[c * 3];

            c = 0;
            var i = 0;
            foreach (var o in boundObjects)
            {
                // Offsets count floats while counts count vertices: objects with 4 and 2 vertices
                // get offsets 0 and 12, counts 4 and 2, and an 18-float array.
                offsets[i] = c;
                counts[i] = o.VertexCount;
                i++;
                o.CopyVertices(startVertices, c);
                c += o.VertexCount * 3;
            }
            
            currentVertices = ArrayUtilities.CopyOf(startVertices, startVertices.Length);
        }

        internal IC3DMutableObject[] BoundObjects { get { return boundObjects; } }

        private void SetBoundObjects(ICollection<ISelectable> selection)
        {
            boundObjects = new IC3DMutableObject[selection.Count];
            var idx = 0;
            foreach (var o in selection)
            {
                boundObjects[idx++] = (IC3DMutableObject)o;
            }
        }

        internal int[] Counts { get { return counts; } }

        internal float[] StartVertices { get { return startVertices; } }

        internal float[] CurrentVertices { get { return currentVertices; } }

        /// <summary>
        /// A ToolShape maps to itself, a component object to its SuperObject, anything else to
        /// null.
        /// </summary>
        internal static ToolShape GetShape(ISelectable selection)
        {
            {
                var ts = selection as ToolShape;
                if (ts != null) return ts;
            }
            {
                var co = selection as IC3DComponentObject;
                if (co != null)
                    return (ToolShape)co.SuperObject;
            }
            return null;
        }

        internal IdentityHashSet<ToolShape> BoundShapes
        {
            get
            {
                // Identity set, so a shape owning several bound objects appears once; a new set is
                // built on every read.
                var result = new IdentityHashSet<ToolShape>();
                foreach (var o in BoundObjects)
                {
                    var ts = GetShape(o);
                    if (ts != null) result.Add(ts);
                }
                return result;
            }
        }

        internal void UpdateObjects(float[] vertices)
        {
            // vertices must share the packed layout of StartVertices.
            var idx = 0;
            foreach (var o in boundObjects)
                o.UpdateVertices(vertices, offsets[idx++]);
        }

        private static bool RemoveSubObjects(ISelectable o, ICollection<ISelectable> objects)
        {
            {
                var co = o as IC3DCompositeObject;
                if (co != null)
                {
                    // Walks sub-objects from last to first and recurses so nested ones go too; any
                    // composite returns true even if none of its sub-objects were in the
                    // collection.
                    var i = co.SubObjectCount;
                    while (--i >= 0)
                    {
                        var subobj = co.GetSubObject(i);
                        objects.Remove(subobj);
                        RemoveSubObjects(subobj, objects);
                    }
                    return true;
                }
            }
            return false;
        }

        internal override AbstractShapeOperationState DoInternal()
        {
            UpdateObjects(currentVertices);
            return this;
        }

        internal override AbstractShapeOperationState UndoInternal()
        {
            UpdateObjects(startVertices);
            return this;
        }
    }
}
