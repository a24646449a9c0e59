namespace org.renleza.collections
{
	using global::System;

	/// <summary>
	/// Growable list over a primitive array held in elementData, of which the first ku entries are
	/// used. Subclasses pick the array type through alloc and copyOf and add the typed accessors.
	/// </summary>
	public abstract class SimpleArrayList : global::java.lang.Object, global::java.lang.Cloneable
	{
		protected internal object elementData;

		protected internal int ku;

		protected internal int modCount;

		protected SimpleArrayList() : this(10)
		{
		}

		protected SimpleArrayList(int capacity)
		{
			this.elementData = this.alloc(Math.Max(capacity, 1));
		}

		protected internal abstract object alloc(int count);

		protected internal abstract object copyOf(object original, int newLength);

		protected internal abstract object copyOf(object[] array, int newLength);

		/// <summary>
		/// Appends all entries of a primitive array of the list's element type.
		/// </summary>
		public virtual bool addAll(object array)
		{
			Array src = (Array)array;
			this.ensureCapacity(this.ku + src.Length);
			this.modCount++;
			Array.Copy(src, 0, (Array)this.elementData, this.ku, src.Length);
			this.ku += src.Length;
			return src.Length != 0;
		}

		public virtual int size()
		{
			return this.ku;
		}

		public virtual bool isEmpty()
		{
			return this.ku == 0;
		}

		public virtual void clear()
		{
			this.modCount++;
			this.ku = 0;
		}

		/// <summary>
		/// Grows the backing array to at least minCapacity, by half again its size or more.
		/// </summary>
		public virtual void ensureCapacity(int minCapacity)
		{
			int capacity = ((Array)this.elementData).Length;
			if (minCapacity > capacity)
			{
				this.modCount++;
				this.elementData = this.copyOf(this.elementData, Math.Max(minCapacity, capacity + (capacity >> 1) + 1));
			}
		}

		/// <summary>
		/// The backing array itself; only the first size() entries are in use.
		/// </summary>
		public virtual object _getArray()
		{
			return this.elementData;
		}

		/// <summary>
		/// A new array of exactly size() entries.
		/// </summary>
		public virtual object toSimpleArray()
		{
			Array result = Array.CreateInstance(this.elementData.GetType().GetElementType(), this.ku);
			Array.Copy((Array)this.elementData, result, this.ku);
			return result;
		}

		/// <summary>
		/// Iterates the used entries as Java boxed values.
		/// </summary>
		public virtual global::java.util.Iterator iterator()
		{
			var items = new global::java.util.ArrayList(this.ku);
			Array a = (Array)this.elementData;
			for (int i = 0; i < this.ku; i++)
			{
				object v = a.GetValue(i);
				items.add(v switch
				{
					int n => global::java.lang.Integer.valueOf(n),
					float f => global::java.lang.Float.valueOf(f),
					bool b => global::java.lang.Boolean.valueOf(b),
					_ => v,
				});
			}
			return items.iterator();
		}

		public override string toString()
		{
			var sb = new global::System.Text.StringBuilder("[");
			Array a = (Array)this.elementData;
			for (int i = 0; i < this.ku; i++)
			{
				sb.Append(i == 0 ? "" : ", ").Append(global::java.lang.String.valueOf(a.GetValue(i)));
			}
			return sb.Append(']').ToString();
		}
	}
}
