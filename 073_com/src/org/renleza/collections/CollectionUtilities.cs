/*
 * Static helpers over java.util collections: bulk add and remove, reference-identity lookups, list
 * copying and null masking. removeAll picks a strategy from the types and sizes of its arguments.
 * It clears the collection when it is asked to remove itself. It copies a large non-set toRemove
 * into a hash set, then sends sets and ArrayLists to private loops and everything else to the
 * collection's own removeAll. maskNull and unmaskNull swap null for the shared NULL_KEY sentinel
 * and back.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using java.util;
using IKVM.Attributes;

namespace org.renleza.collections
{
	[Modifiers(Modifiers.Super, true)]
	internal class CollectionUtilities : global::java.lang.Object
	{
		[LineNumberTable(11)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CollectionUtilities()
		{
		}

		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.VarArgs)]
		[Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<TT;>;[TT;)Z")]
		[LineNumberTable(new byte[]
		{
			159,
			129,
			130,
			100,
			99,
			101,
			116,
			44,
			169
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SafeVarargs(new object[]
		{
			64,
			"Ljava/lang/SafeVarargs;"
		})]
		public static bool addAll(Collection collection, params object[] toAdd)
		{
			// Returns true if any add changed the collection; the |= keeps adding the remaining
			// elements after the first success.
			int num = toAdd.Length;
			bool flag = false;
			if (num > 0)
			{
				object[] array = toAdd;
				int i = 0;
				int num2 = array.Length;
				while (i < num2)
				{
					object element = array[i];
					flag |= collection.add(element);
					i++;
				}
			}
			return flag;
		}

		[LineNumberTable(new byte[]
		{
			159,
			117,
			98,
			112,
			106,
			103,
			131
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<TT;>;TT;)Z")]
		public static bool removeIdentity(Collection c, object e)
		{
			Iterator iterator = c.iterator();
			while (iterator.hasNext())
			{
				// Compares by reference, not equals, and removes only the first matching element.
				if (iterator.next() == e)
				{
					iterator.remove();
					return true;
				}
			}
			return false;
		}

		[LineNumberTable(new byte[]
		{
			159,
			132,
			66,
			104,
			99,
			101,
			102,
			119,
			143,
			137
		})]
		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		[Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<TT;>;Ljava/util/Collection<+TT;>;)Z")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool addAll(Collection collection, Collection toAdd)
		{
			int num = toAdd.size();
			bool flag = false;
			if (num > 0)
			{
				// Fewer than 10 elements are added one at a time and 10 or more go to
				// collection.addAll; both paths report whether the collection changed.
				if (num < 10)
				{
					Iterator iterator = toAdd.iterator();
					while (iterator.hasNext())
					{
						object element = iterator.next();
						flag |= collection.add(element);
					}
				}
				else
				{
					flag = collection.addAll(toAdd);
				}
			}
			return flag;
		}

		[LineNumberTable(new byte[]
		{
			159,
			126,
			97,
			67,
			106,
			110,
			103,
			163,
			127,
			1,
			159,
			39,
			127,
			11,
			127,
			4,
			105,
			159,
			4
		})]
		[Signature("<T:Ljava/lang/Object;>(Ljava/util/Collection<TT;>;Ljava/util/Collection<*>;)Z")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		public static bool removeAll(Collection collection, Collection toRemove)
		{
			java.util.Collection collection2 = toRemove;
			// Removing a collection from itself empties it, and the result is true only if it held
			// elements beforehand.
			if (collection == collection2)
			{
				bool result = !collection.isEmpty();
				collection.clear();
				return result;
			}
			// A toRemove with more than 128 elements that is not a Set is copied into a hash set,
			// so each contains check is no longer a linear scan. If its class name contains
			// Identity, an IdentityHashSet keeps reference comparison; otherwise a HashSet
			// compares with equals. Example: a 200-element ArrayList becomes a HashSet, while a
			// 100-element one is used as is.
			if (collection2.size() > 128 && !(collection2 is Set))
			{
				string name = ikvm.runtime.Util.getClassFromObject(collection2).getName();
				string text = "Identity";
                if (name.Contains(text))
                {
                    collection2 = new IdentityHashSet((Collection)collection2);
                }
                else
                {
                    collection2 = new java.util.HashSet(collection2);
                }
            }
			// This branch is taken only when the set is no larger than toRemove; it then iterates
			// toRemove and removes each element from the set.
			if (collection is AbstractSet && collection.size() <= collection2.size())
			{
				return removeAllFromSet((AbstractSet)collection, collection2);
			}
			if (collection is ArrayList)
			{
				return removeAllFromArrayList((ArrayList)collection, collection2);
			}
			return collection.removeAll(collection2);
		}

		[LineNumberTable(new byte[]
		{
			159,
			115,
			130,
			103,
			112,
			112
		})]
		[Signature("<T:Ljava/lang/Object;>(Ljava/lang/Iterable<TT;>;)Ljava/util/List<TT;>;")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List toList(Iterable iter)
		{
			// Copies elements into a new ArrayList in iteration order, so later changes to the
			// list do not touch the source.
			ArrayList arrayList = new ArrayList();
			Iterator iterator = iter.iterator();
			while (iterator.hasNext())
			{
				arrayList.add(iterator.next());
			}
			return arrayList;
		}

		public static List toList(object[] array)
		{
			ArrayList arrayList = new ArrayList();
			foreach (object o in array)
			{
				arrayList.add(o);
			}
			return arrayList;
		}

		[LineNumberTable(new byte[]
		{
			159,
			139,
			98,
			119,
			101,
			34,
			163,
			105
		})]
		[Signature("<T:Ljava/lang/Object;>(Ljava/util/List<TT;>;TT;)V")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void addIfUnique(List list, object element)
		{
			// Linear scan by reference; a null element matches a stored null, so null is added at
			// most once this way.
			Iterator iterator = list.iterator();
			while (iterator.hasNext())
			{
				object obj = iterator.next();
				if (obj == element)
				{
					return;
				}
			}
			list.add(element);
		}

		[LineNumberTable(new byte[]
		{
			159,
			122,
			162,
			99,
			119,
			109
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		[Signature("(Ljava/util/AbstractSet<*>;Ljava/util/Collection<*>;)Z")]
		private static bool removeAllFromSet(AbstractSet collection, java.util.Collection toRemove)
		{
			bool flag = false;
			Iterator iterator = toRemove.iterator();
			while (iterator.hasNext())
			{
				object o = iterator.next();
				flag |= collection.remove(o);
			}
			return flag;
		}

		[LineNumberTable(new byte[]
		{
			159,
			120,
			162,
			99,
			112,
			112,
			105,
			133
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("<T:Ljava/lang/Object;>(Ljava/util/ArrayList<TT;>;Ljava/util/Collection<*>;)Z")]
		private static bool removeAllFromArrayList(ArrayList collection, java.util.Collection toRemove)
		{
			bool flag = false;
			int num = collection.size();
			// Walks from the last index down to 0, so removing at num never shifts an element not
			// yet checked; an empty list skips the loop.
			while (--num >= 0)
			{
				if (toRemove.contains(collection.get(num)))
				{
					collection.remove(num);
					flag = true;
				}
			}
			return flag;
		}

		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		public static object NULL_KEY;

		[LineNumberTable(21)]
		public static object maskNull(object key)
		{
			if (key == null)
			{
				return NULL_KEY;
			}
			return key;
		}

		[LineNumberTable(32)]
		public static object unmaskNull(object key)
		{
			if (key == NULL_KEY)
			{
				return null;
			}
			return key;
		}

		[LineNumberTable(36)]
		[Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int identityHashCode(object x)
		{
			// Hashes by object identity and ignores any overridden hashCode, matching the
			// reference comparisons used elsewhere here.
			return java.lang.System.identityHashCode(x);
		}

		[LineNumberTable(24)]
		static CollectionUtilities()
		{
			NULL_KEY = new CollectionUtilities.NullKey();
		}

		[SpecialName]
		[EnclosingMethod(null, null, null)]
		internal sealed class NullKey : global::java.lang.Object, IObjectID
		{
			[LineNumberTable(24)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal NullKey()
			{
			}

			[LineNumberTable(27)]
			public long getObjectID()
			{
				// The sentinel always reports object id 0.
				return 0L;
			}
		}
	}
}
