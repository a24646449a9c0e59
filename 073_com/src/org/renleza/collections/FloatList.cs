/*
 * Keeps a growable list of floats in a float[] held in the inherited elementData field, with ku
 * counting live entries. Appends and inserts first ask base.ensureCapacity for room, then write
 * into the array and raise ku. get checks indices against ku, while set does not. Lookups come in
 * exact and tolerance-based forms.
 */
namespace org.renleza.collections
{
	using System.Runtime.CompilerServices;
	using IKVM.Attributes;
	using global::java.lang;

	[Signature("Lorg/renleza/collections/SimpleArrayList<[FLjava/lang/Float;>;")]
	[Modifiers(Modifiers.Final | Modifiers.Super)]
	internal sealed class FloatList : global::org.renleza.collections.SimpleArrayList
	{
		[LineNumberTable(new byte[] { 159, 140, 98, 105 })]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FloatList()
		{
		}

		/// <summary>
		/// Fewer than 16 values are copied one by one and larger runs go through System.arraycopy.
		/// Returns true only when src was non-empty, and leaves modCount unchanged.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 129, 130, 100, 111, 102,
			103, 63, 4, 169, 117, 143
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool addAll(float[] src)
		{
			int srcLen = src.Length;
			base.ensureCapacity(this.ku + srcLen);
			if (srcLen < 16)
			{
				for (int i = 0; i < srcLen; i = checked(i + 1))
				{
					((float[])this.elementData)[this.ku++] = src[i];
				}
			}
			else
			{
				global::java.lang.System.arraycopy(src, 0, this.elementData, this.ku, srcLen);
				this.ku += srcLen;
			}
			return srcLen > 0;
		}

		[LineNumberTable(new byte[]
		{
			159, 122, 66, 111, 127, 3
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void add(float e)
		{
			base.ensureCapacity(checked(this.ku + 1));
			((float[])this.elementData)[this.ku++] = e;
		}

		/// <summary>
		/// Returns the first index whose value is strictly less than eps away from v, or -1. For
		/// [1.0, 2.05], find(2.0, 0.1) gives |2.05 - 2.0| = 0.05 &lt; 0.1, so 1. With eps 0, or a
		/// NaN on either side, nothing matches.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 116, 98, 108, 123, 3,
			199
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int find(float v, float eps)
		{
			for (int i = 0; i < this.ku; i++)
			{
				if (global::java.lang.Math.abs((float)(((float[])this.elementData)[i] - (float)v)) < (float)eps)
				{
					return i;
				}
			}
			return -1;
		}

		[LineNumberTable(new byte[]
		{
			159, 134, 66, 110, 146
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float get(int i)
		{
			// Only indices below ku are live; i equal to ku or beyond throws, as does a negative i.
			if ((i >= this.ku) || (i < 0))
			{
				throw new global::java.util.NoSuchElementException(global::java.lang.Integer.toString(i));
			}
			return ((float[])this.elementData)[i];
		}

		/// <summary>
		/// Moves ku - idx entries up one place with arraycopy, which handles the overlapping
		/// ranges. For [a, b, c], add(1, x) moves b and c to indices 2 and 3, giving [a, x, b, c].
		/// If idx equals ku, e is appended.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 112, 98, 111, 126, 111,
			112
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void add(int idx, float e)
		{
			base.ensureCapacity(checked(this.ku + 1));
			global::java.lang.System.arraycopy(this.elementData, idx, this.elementData, idx + 1, checked(this.ku - idx));
			this.ku++;
			((float[])this.elementData)[idx] = e;
		}

		/// <summary>
		/// Arrays.copyOf truncates to newLength or pads the tail with 0.0f.
		/// </summary>
		[LineNumberTable(28)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal float[] copyOf(float[] original, int newLength)
		{
			return global::java.util.Arrays.copyOf(original, newLength);
		}

		/// <summary>
		/// newSize must be at least array.Length, or the writes run past the end of res.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 138, 162, 104, 99, 116,
			47, 137
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal float[] copyOf(global::java.lang.Float[] array, int newSize)
		{
			float[] res = new float[newSize];
			int pos = 0;
			global::java.lang.Float[] obj = array;
			int len = obj.Length;
			for (int i = 0; i < len; i = checked(i + 1))
			{
				global::java.lang.Float v = obj[i];
				res[(pos = checked(pos + 1)) - 1] = v.floatValue();
			}
			return res;
		}

		[LineNumberTable(14)]
		protected internal override object alloc(int count)
		{
			return new float[count];
		}

		/// <summary>
		/// Copies only the ku live entries, so the clone's array length equals its size.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 132, 66, 103, 125, 109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object clone()
		{
			global::org.renleza.collections.FloatList ftl = new global::org.renleza.collections.FloatList();
			ftl.elementData = global::java.util.Arrays.copyOf((float[])this.elementData, this.ku);
			ftl.ku = this.ku;
			return ftl;
		}

		/// <summary>
		/// Old values stay in the array until later appends overwrite them.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 130, 66, 111, 104
		})]
		public override void clear()
		{
			this.modCount++;
			this.ku = 0;
		}

		/// <summary>
		/// Works like addAll(src) but takes count values starting at src[off]; off and count are
		/// not checked here.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 126, 162, 99, 111, 102,
			103, 63, 6, 169, 117, 143
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool addAll(float[] src, int off, int count)
		{
			int srcLen = count;
			base.ensureCapacity(this.ku + srcLen);
			if (srcLen < 16)
			{
				for (int i = 0; i < srcLen; i = checked(i + 1))
				{
					((float[])this.elementData)[this.ku++] = src[off + i];
				}
			}
			else
			{
				global::java.lang.System.arraycopy(src, off, this.elementData, this.ku, srcLen);
				this.ku += srcLen;
			}
			return srcLen > 0;
		}

		/// <summary>
		/// Skips the ku check, so a slot at or above ku can be written without joining the list.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 121, 98, 112
		})]
		public void set(int i, float v)
		{
			((float[])this.elementData)[i] = v;
		}

		/// <summary>
		/// Compares with exact ==, so NaN is never found and 0.0 matches -0.0.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 120, 98, 108, 114, 3,
			199
		})]
		public bool contains(float v)
		{
			for (int i = 0; i < this.ku; i++)
			{
				if (((float[])this.elementData)[i] == (float)v)
				{
					return true;
				}
			}
			return false;
		}

		[LineNumberTable(new byte[]
		{
			159, 118, 98, 108, 123, 3,
			199
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool contains(float v, float eps)
		{
			for (int i = 0; i < this.ku; i++)
			{
				if (global::java.lang.Math.abs((float)(((float[])this.elementData)[i] - (float)v)) < (float)eps)
				{
					return true;
				}
			}
			return false;
		}

		[LineNumberTable(113)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float getFirst()
		{
			return get(0);
		}

		/// <summary>
		/// On an empty list this asks get for index -1, which get rejects.
		/// </summary>
		[LineNumberTable(117)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public float getLast()
		{
			return get(this.ku - 1);
		}

		[LineNumberTable(new byte[]
		{
			159, 110, 66, 108
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void addFirst(float e)
		{
			add(0, e);
		}

		/// <summary>
		/// Sorts only indices 0 to ku-1, leaving the spare slots untouched.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 109, 66, 122
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void sort()
		{
			global::java.util.Arrays.sort((float[])this.elementData, 0, this.ku);
		}

		[LineNumberTable(8)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Public | Modifiers.Bridge | Modifiers.Synthetic)]
		public override bool addAll(object obj)
		{
			return addAll((float[])obj);
		}

		[LineNumberTable(8)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Protected | Modifiers.Bridge | Modifiers.Synthetic)]
		protected internal override object copyOf(object obj, int i)
		{
			return copyOf((float[])obj, i);
		}

		[LineNumberTable(8)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Protected | Modifiers.Bridge | Modifiers.Synthetic)]
		protected internal override object copyOf(object[] objarr, int i)
		{
			return copyOf((global::java.lang.Float[])objarr, i);
		}
	}
}
