/*
 * Keeps a list of booleans in a java.util.BitSet stored in the inherited elementData field, with
 * the inherited ku counting live entries. Appends write bit ku and then raise ku, inserts shift
 * bits up one at a time, and reads go through get, which rejects indices outside 0 to ku-1. Every
 * mutating method except set raises modCount. The nested iterator reads through get, and alloc and
 * copyOf give the inherited code BitSet storage.
 */
namespace org.renleza.collections
{
	using System.Runtime.CompilerServices;
	using IKVM.Attributes;
	using global::java.lang;

	[Signature("Lorg/renleza/collections/SimpleArrayList<Ljava/util/BitSet;Ljava/lang/Boolean;>;")]
	[Modifiers(Modifiers.Final | Modifiers.Super)]
	public sealed class BooleanList : global::org.renleza.collections.SimpleArrayList
	{
		[LineNumberTable(new byte[] { 159, 140, 130, 105 })]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BooleanList()
		{
		}

		/// <summary>
		/// Writes bit ku and then raises ku; the BitSet grows by itself, so there is no capacity
		/// check first.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 134, 97, 67, 111, 127,
			8
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void add(bool e)
		{
			int value = (e ? 1 : 0);
			this.modCount++;
			((global::java.util.BitSet)this.elementData).set((this.ku++), value != 0);
		}

		[LineNumberTable(new byte[]
		{
			159, 129, 130, 110, 146
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool get(int i)
		{
			// The upper test also rejects i equal to ku; BitSet would answer false for that unused
			// slot instead of throwing.
			if ((i >= this.ku) || (i < 0))
			{
				throw new global::java.util.NoSuchElementException(global::java.lang.Integer.toString(i));
			}
			return ((global::java.util.BitSet)this.elementData).get(i);
		}

		/// <summary>
		/// Scans indices 0 to ku-1 for a bit equal to v, so an empty list returns false.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 122, 65, 67, 108, 117,
			3, 199
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool contains(bool v)
		{
			int value = (v ? 1 : 0);
			for (int i = 0; i < this.ku; i++)
			{
				if ((((global::java.util.BitSet)this.elementData).get(i) ? 1 : 0) == value)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ORs this list's bits into the new list's BitSet and then copies the count ku.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 127, 130, 103, 124, 109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object clone()
		{
			global::org.renleza.collections.BooleanList result = new global::org.renleza.collections.BooleanList();
			((global::java.util.BitSet)result.elementData).or((global::java.util.BitSet)this.elementData);
			result.ku = this.ku;
			return result;
		}

		/// <summary>
		/// Clones original and ignores newLength, because a BitSet has no fixed size.
		/// </summary>
		[LineNumberTable(29)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal global::java.util.BitSet copyOf(global::java.util.BitSet original, int newLength)
		{
			return (global::java.util.BitSet)original.clone();
		}

		[LineNumberTable(new byte[]
		{
			159, 137, 66, 104, 99, 116,
			51, 137
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal global::java.util.BitSet copyOf(global::java.lang.Boolean[] array, int newSize)
		{
			global::java.util.BitSet res = new global::java.util.BitSet(newSize);
			int pos = 0;
			global::java.lang.Boolean[] obj = array;
			int len = obj.Length;
			for (int i = 0; i < len; i = checked(i + 1))
			{
				global::java.lang.Boolean v = obj[i];
				// pos is advanced first and the minus one recovers its old value, so element i of
				// array becomes bit i.
				res.set((pos = checked(pos + 1)) - 1, v.booleanValue());
			}
			return res;
		}

		/// <summary>
		/// Gives the inherited code a BitSet with room for count bits, all of them clear.
		/// </summary>
		[LineNumberTable(15)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override object alloc(int count)
		{
			return new global::java.util.BitSet(count);
		}

		/// <summary>
		/// A list filled only this way holds at most two entries, one false and one true; a skipped
		/// value leaves modCount unchanged.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 133, 129, 67, 106, 130,
			111, 127, 8
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void addIfUnique(bool e)
		{
			int value = (e ? 1 : 0);
			if (contains(value != 0))
			{
				return;
			}
			this.modCount++;
			((global::java.util.BitSet)this.elementData).set((this.ku++), value != 0);
		}

		/// <summary>
		/// Moves each bit from ku-1 down to idx one place up, then writes idx. For [true, false],
		/// add(1, true) moves bit 1 to 2, sets ku to 3 and sets bit 1, giving [true, true, false].
		/// If idx equals ku nothing moves and e is appended; idx is not range-checked.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 131, 129, 67, 111, 112,
			127, 8, 111, 117
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void add(int idx, bool e)
		{
			int value = (e ? 1 : 0);
			this.modCount++;
			// Walking downward moves each bit before the bit below it can overwrite it.
			for (int i = this.ku - 1; i >= idx; i--)
			{
				((global::java.util.BitSet)this.elementData).set(i + 1, ((global::java.util.BitSet)this.elementData).get(i));
			}
			this.ku++;
			((global::java.util.BitSet)this.elementData).set(idx, value != 0);
		}

		/// <summary>
		/// Clears every bit as well as ku, so later appends start from an all-false BitSet.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 125, 130, 111, 104, 115
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void clear()
		{
			this.modCount++;
			this.ku = 0;
			((global::java.util.BitSet)this.elementData).clear();
		}

		/// <summary>
		/// Skips the ku check and changes neither ku nor modCount, so a write at or above ku does
		/// not lengthen the list.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 123, 65, 67, 117
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void set(int i, bool v)
		{
			int value = (v ? 1 : 0);
			((global::java.util.BitSet)this.elementData).set(i, value != 0);
		}

		/// <summary>
		/// Returns the first index below ku that holds val, or -1, which includes the empty list.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 120, 65, 67, 108, 117,
			3, 199
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int indexOf(bool val)
		{
			int value = (val ? 1 : 0);
			for (int i = 0; i < this.ku; i++)
			{
				if ((((global::java.util.BitSet)this.elementData).get(i) ? 1 : 0) == value)
				{
					return i;
				}
			}
			return -1;
		}

		[LineNumberTable(96)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool getFirst()
		{
			return get(0);
		}

		/// <summary>
		/// On an empty list this asks get for index -1, which throws NoSuchElementException.
		/// </summary>
		[LineNumberTable(100)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool getLast()
		{
			return get(this.ku - 1);
		}

		/// <summary>
		/// Packs eight entries per byte with the first entry in the high bit. With ku = 10 the
		/// array has (10+7)/8 = 2 bytes: entry 0 sets 0x80 of byte 0, entry 9 sets 128 &gt;&gt; 1 =
		/// 0x40 of byte 1, and the unused low bits stay 0.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 116, 66, 113, 108, 63,
			27, 135
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] toPackedByteArray()
		{
			byte[] res = new byte[(this.ku + 7) / 8];
			for (int i = 0; i < this.ku; i++)
			{
				int bit = ((global::java.util.BitSet)this.elementData).get(i) ? 128 : 0;
				res[i >> 3] = (byte)(res[i >> 3] | (bit >> (i % 8)));
			}
			return res;
		}

		/// <summary>
		/// Left empty because the BitSet grows when bits are set.
		/// </summary>
		[LineNumberTable(112)]
		public override void ensureCapacity(int minCapacity)
		{
		}

		/// <summary>
		/// The iterator reads the list live and ignores modCount.
		/// </summary>
		[LineNumberTable(116)]
		[Signature("()Ljava/util/Iterator<Ljava/lang/Boolean;>;")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override global::java.util.Iterator iterator()
		{
			return new global::org.renleza.collections.BooleanList.BooleanIterator(this);
		}

		[LineNumberTable(new byte[]
		{
			159, 108, 98, 109, 108, 53,
			135
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool[] toBooleanArray()
		{
			bool[] res = new bool[this.ku];
			for (int i = 0; i < this.ku; i = checked(i + 1))
			{
				res[i] = ((global::java.util.BitSet)this.elementData).get(i);
			}
			return res;
		}

		/// <summary>
		/// Untyped overloads for the inherited code; each casts its argument and forwards to the
		/// typed copyOf.
		/// </summary>
		[LineNumberTable(9)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Protected | Modifiers.Bridge | Modifiers.Synthetic)]
		protected internal override object copyOf(object obj, int i)
		{
			return copyOf((global::java.util.BitSet)obj, i);
		}

		[LineNumberTable(9)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Protected | Modifiers.Bridge | Modifiers.Synthetic)]
		protected internal override object copyOf(object[] objarr, int i)
		{
			return copyOf((global::java.lang.Boolean[])objarr, i);
		}

		[SpecialName]
		[Signature("Ljava/lang/Object;Ljava/util/Iterator<Ljava/lang/Boolean;>;")]
		[EnclosingMethod(null, "iterator", "()Ljava.util.Iterator;")]
		internal class BooleanIterator : global::java.lang.Object, global::java.util.Iterator
		{
			private readonly global::org.renleza.collections.BooleanList list;

			/// <summary>
			/// Index of the next entry to return, starting at 0.
			/// </summary>
			private int pos;

			/// <summary>
			/// Boxes get(pos) as a shared Boolean constant; reading past the end makes get throw
			/// NoSuchElementException.
			/// </summary>
			[LineNumberTable(126)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual object next()
			{
				return this.list.get(pos++) ? global::java.lang.Boolean.TRUE : global::java.lang.Boolean.FALSE;
			}

			[LineNumberTable(116)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal BooleanIterator(global::org.renleza.collections.BooleanList list)
			{
				this.list = list;
			}

			/// <summary>
			/// Compares pos with the list's current ku, so entries appended during iteration are
			/// also visited.
			/// </summary>
			[LineNumberTable(121)]
			public virtual bool hasNext()
			{
				return pos < this.list.ku;
			}

			[LineNumberTable(131)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public virtual void remove()
			{
				throw new global::java.lang.UnsupportedOperationException();
			}

			/// <summary>
			/// A null obj throws before any element is read.
			/// </summary>
			public virtual void forEachRemaining(global::java.util.function.Consumer obj)
			{
				global::java.util.Objects.requireNonNull(obj);
				while (hasNext())
				{
					obj.accept(next());
				}
			}
		}
	}
}
