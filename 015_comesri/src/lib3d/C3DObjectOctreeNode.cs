using ArcGIS.Core.CIM;

namespace com.esri.lib3d
{
    /// <summary>
    /// Open-addressing set of objects keyed by identity, plus a counter of objects in this node's
    /// whole subtree. The table length is always a power of two so the mask can replace a modulo.
    /// </summary>
    sealed internal class C3DObjectOctreeNode
    {
        int idxMask = 0x1ff;

        IC3DIntersectableObject[] objects = null;
        int size, count;

        internal void Add(IC3DIntersectableObject obj)
        {
            if (objects == null)
            {
                objects = new IC3DIntersectableObject[idxMask + 1];
            }

            // Grows when the table is full. Doubling the mask keeps the length a power of two
            // (512, 1024, ...). Existing entries are reinserted so each sits on its probe chain
            // in the larger table.
            if (count >= objects.Length)
            {
                idxMask <<= 1;
                idxMask |= 1;
                var old = objects;
                objects = new IC3DIntersectableObject[idxMask + 1];
                count = 0;
                foreach (var o in old)
                    if (o != null) Add(o);
            }

            var idx = obj.GetHashCode();
            while (true)
            {
                idx = idx & idxMask;
                // Reference equality, so adding the same object twice stores it once and leaves
                // count unchanged.
                if (ReferenceEquals(objects[idx], obj)) return;
                else if (objects[idx] == null)
                {
                    objects[idx] = obj;
                    count++;
                    return;
                }
                else
                {
                    idx++;
                    continue;
                }
            }
        }

        internal void Remove(IC3DIntersectableObject obj)
        {
            var idx = obj.GetHashCode();
            // Scans at most the whole table from the hash slot, so an absent object just falls
            // through. Entries after a cleared slot are reinserted so their probe chains stay intact.
            for (int i = 0; i <= idxMask; i++)
            {
                int j = (i + idx) & idxMask;
                if (ReferenceEquals(objects[j], obj))
                {
                    objects[j] = null;
                    count--;
                    int k = (j + 1) & idxMask;
                    while (objects[k] != null)
                    {
                        var moved = objects[k];
                        objects[k] = null;
                        count--;
                        Add(moved);
                        k = (k + 1) & idxMask;
                    }
                    // Dropping the table when empty is what makes IsNodeEmpty true.
                    if (count == 0)
                        objects = null;
                    return;
                }
            }
        }

        internal void Dec() { size--; }

        internal void Inc() { size++; }

        internal bool IsNodeEmpty { get { return objects == null; } }

        internal bool IsSubtreeEmpty { get { return size == 0; } }

        internal IC3DIntersectableObject[] AllObjects { get { return objects; } }
    }
}
