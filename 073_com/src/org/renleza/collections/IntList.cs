namespace org.renleza.collections
{
	using global::System;

	/// <summary>
	/// Growable list of ints, the int sibling of FloatList and BooleanList.
	/// </summary>
	public sealed class IntList : SimpleArrayList
	{
		public IntList()
		{
		}

		public IntList(int capacity) : base(capacity)
		{
		}

		public IntList(int[] values) : base(values.Length)
		{
			this.addAll(values);
		}

		public IntList(IntList values) : base(values.size())
		{
			this.addAll(values);
		}

		private int[] data()
		{
			return (int[])this.elementData;
		}

		protected internal override object alloc(int count)
		{
			return new int[count];
		}

		protected internal override object copyOf(object original, int newLength)
		{
			return global::java.util.Arrays.copyOf((int[])original, newLength);
		}

		protected internal override object copyOf(object[] array, int newLength)
		{
			int[] result = new int[newLength];
			for (int i = 0; i < Math.Min(array.Length, newLength); i++)
			{
				result[i] = ((global::java.lang.Integer)array[i]).intValue();
			}
			return result;
		}

		public void add(int e)
		{
			this.ensureCapacity(this.ku + 1);
			this.modCount++;
			this.data()[this.ku++] = e;
		}

		public void add(int idx, int e)
		{
			this.ensureCapacity(this.ku + 1);
			this.modCount++;
			Array.Copy(this.data(), idx, this.data(), idx + 1, this.ku - idx);
			this.data()[idx] = e;
			this.ku++;
		}

		public bool addAll(int[] src)
		{
			this.ensureCapacity(this.ku + src.Length);
			this.modCount++;
			Array.Copy(src, 0, this.data(), this.ku, src.Length);
			this.ku += src.Length;
			return src.Length != 0;
		}

		public bool addAll(IntList src)
		{
			return this.addAll((int[])src.toSimpleArray());
		}

		public override bool addAll(object array)
		{
			return array is IntList list ? this.addAll(list) : this.addAll((int[])array);
		}

		/// <summary>
		/// Adds e unless the list already holds it; true if it was added.
		/// </summary>
		public bool addIfUnique(int e)
		{
			if (this.contains(e))
			{
				return false;
			}
			this.add(e);
			return true;
		}

		public bool addAllIfUnique(int[] src)
		{
			bool changed = false;
			foreach (int e in src)
			{
				changed |= this.addIfUnique(e);
			}
			return changed;
		}

		public bool addAllIfUnique(IntList src)
		{
			return this.addAllIfUnique((int[])src.toSimpleArray());
		}

		public int get(int i)
		{
			if (i >= this.ku || i < 0)
			{
				throw new global::java.util.NoSuchElementException(global::java.lang.Integer.toString(i));
			}
			return this.data()[i];
		}

		public void set(int i, int v)
		{
			this.data()[i] = v;
		}

		public int indexOf(int v)
		{
			return Array.IndexOf(this.data(), v, 0, this.ku);
		}

		public bool contains(int v)
		{
			return this.indexOf(v) >= 0;
		}

		/// <summary>
		/// Removes the entry at index and returns its value.
		/// </summary>
		public int remove(int index)
		{
			int old = this.get(index);
			this.modCount++;
			Array.Copy(this.data(), index + 1, this.data(), index, this.ku - index - 1);
			this.ku--;
			return old;
		}

		/// <summary>
		/// Removes every entry whose value is in values; true if any was removed.
		/// </summary>
		public bool removeValues(IntList values)
		{
			int w = 0;
			for (int r = 0; r < this.ku; r++)
			{
				if (!values.contains(this.data()[r]))
				{
					this.data()[w++] = this.data()[r];
				}
			}
			bool changed = w != this.ku;
			if (changed)
			{
				this.modCount++;
			}
			this.ku = w;
			return changed;
		}

		public void sort()
		{
			Array.Sort(this.data(), 0, this.ku);
		}

		public new int[] toSimpleArray()
		{
			return (int[])base.toSimpleArray();
		}

		public override object clone()
		{
			return new IntList(this);
		}
	}
}
