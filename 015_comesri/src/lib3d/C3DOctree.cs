/*
 * Stores octree nodes in one flat array laid out level by level: the root sits at index 0 and the
 * children of node n at 8n+1 to 8n+8. GetNode creates nodes on first use, and the static helpers
 * move between an index, its parent, its children, its level and its integer cell coordinates
 * without touching any node.
 */
namespace com.esri.lib3d
{
    internal class C3DOctree
    {
        /// <summary>
        /// Scratch buffer for GetNodeCoordinates, shared by all calls; it holds one child slot per
        /// level, so at most 16 levels fit.
        /// </summary>
        internal static readonly int[] tmpChildren = new int[16];

        private readonly int depth;
        private readonly int size;
        private C3DObjectOctreeNode[] nodes;
        internal C3DOctree(int depth)
        {
            this.depth = depth;
            // Node count of a full tree with depth levels, (8^depth - 1) / 7; depth 3 gives (512 -
            // 1) / 7 = 73 = 1 + 8 + 64.
            this.size = ((1 << 3 * depth) - 1) / 7;
            this.nodes = new C3DObjectOctreeNode[size];
        }
        internal virtual void Clear()
        {
            nodes = new C3DObjectOctreeNode[size];
        }
        internal int Depth
        {
            get { return depth; }
        }
        internal C3DObjectOctreeNode GetNode(int index)
        {
            if (nodes[index] == null)
            {
                nodes[index] = new C3DObjectOctreeNode();
            }
            return nodes[index];
        }
        /// <summary>
        /// Counts the parent steps up to the root: index 0 gives 0, indices 1 to 8 give 1, index 9
        /// gives 2.
        /// </summary>
        internal static int GetNodeLevel(int index)
        {
            int level = 0;
            int i = index - 1;
            while (i >= 0)
            {
                i = (i >> 3) - 1;
                level++;
            }
            return level;
        }
        internal static void GetNodeCoordinates(int index, int level, int[] c)
        {
            var t = tmpChildren;

            // Walks up first, storing the child slot taken at each level, then replays the slots
            // from the root down; index 10 yields slots 0 then 1, so c ends as (1, 0, 0) at level
            // 2.
            var l = level;
            while (l-- > 0)
            {
                int p = ((index - 1) >> 3);
                int ch = index - 1 - (p << 3);
                t[l] = ch;
                index = p;
            }

            c[0] = 0; c[1] = 0; c[2] = 0;
            for (int i = 0; i < level; i++)
            {
                GetChildNodeCoords(t[i], c);
            }
        }
        /// <summary>
        /// Descends one level: each coordinate doubles, and bits 0, 1 and 2 of the slot add one to
        /// x, y and z, so level L coordinates run from 0 to 2^L - 1.
        /// </summary>
        internal static void GetChildNodeCoords(int child, int[] c)
        {
            switch (child)
            {
                case 0:
                    c[0] = c[0] << 1; c[1] = c[1] << 1; c[2] = c[2] << 1;
                    break;
                case 1:
                    c[0] = (c[0] << 1) + 1; c[1] = c[1] << 1; c[2] = c[2] << 1;
                    break;
                case 2:
                    c[0] = c[0] << 1; c[1] = (c[1] << 1) + 1; c[2] = c[2] << 1;
                    break;
                case 3:
                    c[0] = (c[0] << 1) + 1; c[1] = (c[1] << 1) + 1; c[2] = c[2] << 1;
                    break;
                case 4:
                    c[0] = c[0] << 1; c[1] = c[1] << 1; c[2] = (c[2] << 1) + 1;
                    break;
                case 5:
                    c[0] = (c[0] << 1) + 1; c[1] = c[1] << 1; c[2] = (c[2] << 1) + 1;
                    break;
                case 6:
                    c[0] = c[0] << 1; c[1] = (c[1] << 1) + 1; c[2] = (c[2] << 1) + 1;
                    break;
                case 7:
                    c[0] = (c[0] << 1) + 1; c[1] = (c[1] << 1) + 1; c[2] = (c[2] << 1) + 1;
                    break;
                default:
                    break;
            }
        }
        internal static int GetChildNode(int child, int index)
        {
            return (index << 3) + child + 1;
        }
        /// <summary>
        /// Inverse of GetChildNode; the root and negative indices map to 0.
        /// </summary>
        internal static int GetParentNode(int index)
        {
            return index <= 0 ? 0 : ((index - 1) >> 3);
        }
    }
}
