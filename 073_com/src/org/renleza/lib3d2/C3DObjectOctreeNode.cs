/*
 * Stores one octree node's objects in an open-addressing hash table with linear probing over a
 * power-of-two array, matching entries by reference. add doubles the table and reinserts every
 * entry once it is full, and only then probes. remove clears the slot, then takes out the rest of
 * that probe cluster and reinserts it, so later lookups are not cut short by the new gap. The
 * array is created on the first add and dropped when the last entry goes, which is what
 * isNodeEmpty reports; size is a separate counter changed only by inc and dec and read by
 * isSubtreeEmpty.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java.util;
using org.renleza.collections;
using org.renleza.math;
using org.renleza.util;

namespace org.renleza.lib3d2
{
	[Modifiers(Modifiers.Final | Modifiers.Super, true)]
	internal sealed class C3DObjectOctreeNode : global::java.lang.Object
	{
		/// <summary>
		/// Slot array of idxMask + 1 entries; null slots are free, and callers of getObjects must
		/// skip them.
		/// </summary>
		private IC3DIntersectableObject[] objects;
		private int size;
		private int count;
		/// <summary>
		/// Always of the form 2^n − 1, so hc &amp; idxMask is a valid slot even for a negative hash
		/// code; it starts at 511 for 512 slots.
		/// </summary>
		private int idxMask;
		[LineNumberTable(new byte[] { 159, 128, 130, 111 })]
		public void inc()
		{
			size++;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 141, 162, 105, 232, 70 })]
		public C3DObjectOctreeNode()
		{
			objects = null;
			idxMask = 511;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 138, 98, 105, 148, 112, 111, 111, 159, 0, 104, 106, 108, 130, 107, 106, 111, 226, 56 })]
		public void add(IC3DIntersectableObject obj)
		{
			if (objects == null)
			{
				objects = new IC3DIntersectableObject[idxMask + 1];
			}
			if (count >= objects.Length)
			{
				IC3DIntersectableObject[] old = objects;
				// Shifting and setting the low bit keeps the 2^n − 1 form: 511 becomes 1023, so
				// the new table has 1024 slots.
				idxMask <<= 1;
				idxMask |= 1;
				objects = new IC3DIntersectableObject[idxMask + 1];
				// count restarts at zero because each recursive add below counts its entry again.
				count = 0;
				for (int k = 0; k < old.Length; k++)
				{
					if (old[k] != null)
					{
						add(old[k]);
					}
				}
			}
			int hc = global::java.lang.Object.instancehelper_hashCode(obj);
			// The growth step above leaves at least one free slot, so this probe always ends;
			// re-adding an object that is already stored stops at its slot without counting it
			// twice.
			while (true)
			{
				hc &= idxMask;
				if (objects[hc] == obj)
				{
					break;
				}
				if (objects[hc] == null)
				{
					objects[hc] = obj;
					count++;
					break;
				}
				hc++;
			}
		}

		[LineNumberTable(70)]
		public IC3DIntersectableObject[] getObjects()
		{
			return objects;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[] { 159, 133, 162, 104, 108, 108, 108, 106, 111, 105, 136, 226, 56, 231, 75 })]
		public void remove(IC3DIntersectableObject obj)
		{
			int hc = global::java.lang.Object.instancehelper_hashCode(obj);
			// Visits every slot once, starting at the hash slot and wrapping; an object that is
			// not stored leaves the table unchanged after a full scan.
			for (int j = 0; j <= idxMask; j++)
			{
				int i = j + hc & idxMask;
				if (objects[i] != obj)
				{
					continue;
				}
				objects[i] = (IC3DIntersectableObject)null;
				count--;
				// Each later entry in the cluster is removed and re-added, since it may have been
				// placed past the freed slot and would otherwise become unreachable.
				for (int k = (i + 1) & idxMask; objects[k] != null; k = (k + 1) & idxMask)
				{
					IC3DIntersectableObject moved = objects[k];
					objects[k] = (IC3DIntersectableObject)null;
					count--;
					add(moved);
				}
				if (count != 0)
				{
					break;
				}
				objects = (IC3DIntersectableObject[])null;
				break;
			}
		}

		[LineNumberTable(66)]
		internal bool isSubtreeEmpty()
		{
			return size == 0;
		}

		[LineNumberTable(62)]
		internal bool isNodeEmpty()
		{
			return objects == null;
		}

		[LineNumberTable(new byte[] { 159, 129, 130, 111 })]
		public void dec()
		{
			size--;
		}
	}
}
