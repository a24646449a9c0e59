/*
 * Lays out a complete octree in a flat array: the root is index 0, node i has children 8i+1 to
 * 8i+8, and its parent is (i−1)>>3. With depth d the array holds (8^d − 1)/7 slots, which covers
 * every node of levels 0 to d−1. Node objects are created only when getNode first asks for them,
 * and clear discards them all. The static helpers turn an index into its level and into integer
 * grid coordinates at that level, going through the chain of child slots from the root.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.util;
using org.renleza.math;
using org.renleza.util;

namespace org.renleza.lib3d2
{
	[Modifiers(Modifiers.Super, true)]
	internal class C3DOctree : global::java.lang.Object
	{
		private int depth;
		/// <summary>
		/// Number of node slots for the full tree, set once from the depth.
		/// </summary>
		private int size;
		private C3DObjectOctreeNode[] nodes;
		[Modifiers(Modifiers.Static | Modifiers.Final)]
		internal static int[] tmpChildren;
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public static void ov()
		{
		}

		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		[LineNumberTable(new byte[]
			{
				159, 126, 66, 159, 13, 105, 105, 105, 134, 107,
				105, 105, 134, 105, 107, 105, 134, 107, 107, 105,
				134, 105, 105, 107, 131, 107, 105, 107, 131, 105,
				107, 107, 131, 107, 107, 171
			})]
		public static void getChildNodeCoords(int child, int[] c)
		{
			// Bit 0 of child picks the x half, bit 1 the y half and bit 2 the z half; each axis is
			// doubled and gets the chosen bit. A child outside 0 to 7 leaves c unchanged.
			switch (child)
			{
			case 0:
			    {
			        c[0] = c[0] << 1;
			        c[1] = c[1] << 1;
			        c[2] = c[2] << 1;

			        break;
			    }
			case 1:
			    {
			        c[0] = (c[0] << 1) + 1;
			        c[1] = c[1] << 1;
			        c[2] = c[2] << 1;

			        break;
			    }
			case 2:
			    {
			        c[0] = c[0] << 1;
			        c[1] = (c[1] << 1) + 1;
			        c[2] = c[2] << 1;

			        break;
			    }
			case 3:
			    {
			        c[0] = (c[0] << 1) + 1;
			        c[1] = (c[1] << 1) + 1;
			        c[2] = c[2] << 1;

			        break;
			    }
			case 4:
			    {
			        c[0] = c[0] << 1;
			        c[1] = c[1] << 1;
			        c[2] = (c[2] << 1) + 1;

			        break;
			    }
			case 5:
			    {
			        c[0] = (c[0] << 1) + 1;
			        c[1] = c[1] << 1;
			        c[2] = (c[2] << 1) + 1;

			        break;
			    }
			case 6:
			    {
			        c[0] = c[0] << 1;
			        c[1] = (c[1] << 1) + 1;
			        c[2] = (c[2] << 1) + 1;

			        break;
			    }
			case 7:
			    {
			        c[0] = (c[0] << 1) + 1;
			        c[1] = (c[1] << 1) + 1;
			        c[2] = (c[2] << 1) + 1;

			        break;
			    }
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 139, 98, 105, 104, 115, 114 })]
		public C3DOctree(int depth)
		{
			this.depth = depth;
			// Sum of 8^k for k from 0 to depth−1. For depth 7: (2097152 − 1) / 7 = 299593 =
			// 1+8+64+512+4096+32768+262144.
			size = ((1 << 3 * depth) - 1) / 7;
			nodes = new C3DObjectOctreeNode[size];
		}

		[LineNumberTable(new byte[] { 159, 137, 66, 114 })]
		public virtual void clear()
		{
			nodes = new C3DObjectOctreeNode[size];
		}

		[LineNumberTable(24)]
		public int getDepth()
		{
			return depth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 135, 66, 107, 142 })]
		public C3DObjectOctreeNode getNode(int index)
		{
			// Creates a node the first time its index is asked for, so callers never get null for
			// an index within range.
			if (nodes[index] == null)
			{
				nodes[index] = new C3DObjectOctreeNode();
			}
			return nodes[index];
		}

		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		[LineNumberTable(new byte[]
			{
				159, 134, 162, 99, 101, 101, 103, 135
			})]
		public static int getNodeLevel(int index)
		{
			int num = 0;
			int num2 = index - 1;
			// Moves to the parent's index each step until it passes the root. Index 0 gives 0;
			// indices 1 to 8 give 1; index 9 goes 8 → 0 → −1 and gives 2.
			while (num2 >= 0)
			{
				num2 = (num2 >> 3) - 1;
				num++;
			}
		    return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		[LineNumberTable(new byte[]
			{
				159, 131, 162, 103, 99, 105, 103, 105, 101, 100,
				99, 101, 101, 101, 105, 43, 169
			})]
		public static void getNodeCoordinates(int index, int level, int[] c)
		{
			int[] children = C3DOctree.tmpChildren;
			int num = level;
			// Walks up level times and records each child slot, (index−1) mod 8, deepest first at
			// children[level−1]. For index 12 at level 2 this gives children = {0, 3}.
			while (num-- > 0)
			{
				int num2 = index - 1 >> 3;
				int num3 = index - 1 - (num2 << 3);
				children[num] = num3;
				index = num2;
			}
			c[0] = 0;
			c[1] = 0;
			c[2] = 0;
			// Replays the slots from the root downward; for {0, 3}, child 0 keeps (0,0,0) and
			// child 3 gives (1,1,0) on the 4×4×4 grid of level 2.
			for (int i = 0; i < level; i++)
			{
				C3DOctree.getChildNodeCoords(children[i], c);
			}
		}

		[LineNumberTable(109)]
		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		public static int getChildNode(int child, int index)
		{
			// child must be in 0 to 7; for example, child 3 of node 1 is 8 + 3 + 1 = 12, and
			// getFatherNode(12) returns 1.
			return (index << 3) + child + 1;
		}

		[LineNumberTable(113)]
		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		public static int getFatherNode(int index)
		{
			// The root is treated as its own parent, so repeated calls stop at 0 and never go
			// negative.
			return (index > 0) ? ((index - 1) >> 3) : 0;
		}

		[LineNumberTable(44)]
		static C3DOctree()
		{
			C3DOctree.tmpChildren = new int[16];
		}
	}
}
