namespace org.renleza.collections
{
	using global::System;

	/// <summary>
	/// Map kept as two parallel arrays sorted by key: keys (a primitive array made by allocKeys)
	/// and the values in oc, od entries long. Subclasses find the index with a binary search and
	/// pass it on: a negative index (-insertionPoint - 1) means the key is absent.
	/// </summary>
	public abstract class SimpleSortedMap : global::java.lang.Object
	{
		protected internal object keys;

		protected internal object[] oc;

		protected internal int od;

		protected SimpleSortedMap() : this(8)
		{
		}

		protected SimpleSortedMap(int capacity)
		{
			capacity = Math.Max(capacity, 1);
			this.keys = this.allocKeys(capacity);
			this.oc = new object[capacity];
		}

		protected internal abstract object allocKeys(int size);

		protected internal abstract object copyKeys(object keys, int size);

		protected internal abstract void clearKeys();

		protected internal abstract string keyValueToString(char defChar, char seperator);

		/// <summary>
		/// Sets the value at index, or opens a slot at the insertion point of a negative index
		/// (the caller then writes the key there). Returns the value replaced, or null.
		/// </summary>
		protected internal virtual object _put(int index, object value)
		{
			if (index >= 0)
			{
				object old = this.oc[index];
				this.oc[index] = value;
				return old;
			}
			this.insertAt(-index - 1, value);
			return null;
		}

		protected void insertAt(int at, object value)
		{
			if (this.od == this.oc.Length)
			{
				int capacity = this.oc.Length * 2;
				this.keys = this.copyKeys(this.keys, capacity);
				Array.Resize(ref this.oc, capacity);
			}
			Array.Copy((Array)this.keys, at, (Array)this.keys, at + 1, this.od - at);
			Array.Copy(this.oc, at, this.oc, at + 1, this.od - at);
			this.oc[at] = value;
			this.od++;
		}

		protected internal virtual object _get(int index)
		{
			return index >= 0 ? this.oc[index] : null;
		}

		/// <summary>
		/// Removes the entry at index and returns its value; a negative index removes nothing.
		/// </summary>
		protected internal virtual object _remove(int index)
		{
			if (index < 0)
			{
				return null;
			}
			object old = this.oc[index];
			Array.Copy((Array)this.keys, index + 1, (Array)this.keys, index, this.od - index - 1);
			Array.Copy(this.oc, index + 1, this.oc, index, this.od - index - 1);
			this.od--;
			this.oc[this.od] = null;
			return old;
		}

		public virtual int size()
		{
			return this.od;
		}

		public virtual bool isEmpty()
		{
			return this.od == 0;
		}

		public virtual void clear()
		{
			this.clearKeys();
			Array.Clear(this.oc);
			this.od = 0;
		}

		/// <summary>
		/// The keys in ascending order, in a new array of the key type.
		/// </summary>
		public virtual object keySet()
		{
			return this.copyKeys(this.keys, this.od);
		}

		/// <summary>
		/// The values in key order, in a new array.
		/// </summary>
		public virtual object[] values()
		{
			return global::java.util.Arrays.copyOf(this.oc, this.od);
		}

		public override string toString()
		{
			return "{" + this.keyValueToString('=', ',') + "}";
		}
	}
}
