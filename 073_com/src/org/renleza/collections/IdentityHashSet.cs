/*
 * Keeps a set of objects told apart by reference, not by equals. A hash set with a reference
 * comparer answers membership, and a parallel list keeps insertion order for iteration; add and
 * remove update both together, so the list holds each member once.
 */
namespace org.renleza.collections
{
	using global::System.Collections.Generic;

	/// <summary>
	/// Set that tells its elements apart by reference, not by equals, in insertion order.
	/// </summary>
	public class IdentityHashSet : global::java.util.AbstractSet
	{
		private readonly HashSet<object> set = new HashSet<object>(ReferenceEqualityComparer.Instance);

		private readonly List<object> order = new List<object>();

		public IdentityHashSet()
		{
		}

		public IdentityHashSet(int capacity)
		{
		}

		public IdentityHashSet(global::java.util.Collection c)
		{
			this.addAll(c);
		}

		public override int size()
		{
			return this.set.Count;
		}

		public override bool contains(object o)
		{
			return this.set.Contains(o);
		}

		public override bool add(object o)
		{
			if (!this.set.Add(o))
			{
				return false;
			}
			this.order.Add(o);
			return true;
		}

		public override bool remove(object o)
		{
			if (!this.set.Remove(o))
			{
				return false;
			}
			// The list is searched by reference too, so an equal but distinct object cannot be
			// taken out in its place.
			this.order.RemoveAt(this.order.FindIndex(x => ReferenceEquals(x, o)));
			return true;
		}

		public override void clear()
		{
			this.set.Clear();
			this.order.Clear();
		}

		public override global::java.util.Iterator iterator()
		{
			// Iteration walks a copy of the order list, so removing elements mid-loop does not
			// disturb the walk.
			var snapshot = new global::java.util.ArrayList();
			foreach (object o in this.order)
			{
				snapshot.add(o);
			}
			return new Itr(this, snapshot.iterator());
		}

		private sealed class Itr : global::java.lang.Object, global::java.util.Iterator
		{
			private readonly IdentityHashSet owner;
			private readonly global::java.util.Iterator inner;
			private object last;

			internal Itr(IdentityHashSet owner, global::java.util.Iterator inner)
			{
				this.owner = owner;
				this.inner = inner;
			}

			public bool hasNext()
			{
				return this.inner.hasNext();
			}

			public object next()
			{
				return this.last = this.inner.next();
			}

			public void remove()
			{
				// Removes the element last returned by next from the owning set and its order
				// list; the snapshot being iterated is unaffected.
				this.owner.remove(this.last);
			}
		}
	}
}
