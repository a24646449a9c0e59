/*
 * Static helpers that build new arrays by appending, inserting, removing, splicing or trimming
 * elements. Others rotate or reverse an index range in place, or convert between int arrays, boxed
 * Integer arrays and BitSets. rotateArrayRange and reverseArrayRange modify the array passed in;
 * the other array methods return a new array, except that remove(object[], object) returns its
 * argument when nothing matches. Object-array versions allocate through Arrays.copyOf, so the
 * result keeps the runtime element type of the argument. A 65536-entry identity table, built once
 * in the static constructor, backs countUp.
 */
namespace org.renleza.util
{
	using global::IKVM.Runtime;
	using global::java.lang;
	using global::java.util;
	
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class ArrayUtilities : global::java.lang.Object
	{
		/// <summary>
		/// Holds 0..65535 at matching indexes.
		/// </summary>
		private static int[] COUNT_UP;
		
		public static void rotateArrayRange(int[] array, int from, int to, int n)
		{
			// The range is copied first because the rotation overwrites the same slots it reads
			// from.
			ArrayUtilities.rotateArrayRange(array, from, to, n, Arrays.copyOfRange(array, from, to));
		}
		
		public static void reverseArrayRange(int[] array, int start, int end)
		{
			// end is exclusive, and decrementing makes it the last index swapped; for [1,2,3,4]
			// with start 0 and end 4, index 0 swaps with 3 and index 1 with 2.
			end--;
			while (start < end)
			{
				int a = array[start];
				array[start] = array[end];
				array[end] = a;
				start++;
				end--;
			}
		}
		
		[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final)]
		public static int[] countUp(int size)
		{
			// For a size up to 65536, the copy already holds 0..size-1 and the loop does not run;
			// for a larger size, copyOf pads with zeros and the loop writes the remaining indexes.
			int[] a = Arrays.copyOf(ArrayUtilities.COUNT_UP, size);
			for (int i = ArrayUtilities.COUNT_UP.Length; i < size; i++)
				a[i] = i;
			return a;
		}
		
		[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>([TT;TT;)[TT;")]
		public static object[] append(object[] array, object elem)
		{
			array = Arrays.copyOf(array, array.Length + 1);
			array[array.Length - 1] = elem;
			return array;
		}
		
		[global::IKVM.Attributes.Signature("<E:Ljava/lang/Object;T:TE;>([TE;TT;)[TE;")]
		public static object[] remove(object[] array, object elem)
		{
			int i = 0;
			foreach (object obj in array)
			{
				// Matches by reference, not by equals; this first pass counts matches so the
				// result can be sized exactly, e.g. [x,y,x] minus x gives a length-1 array [y].
				if (obj == (object)elem)
					i++;
			}
			if (i > 0)
			{
				object[] array2 = ArrayUtilities.alloc1D(array, array.Length - i);
				int num = 0;
				foreach (object obj2 in array)
				{
					if (obj2 != (object)elem)
					{
						object[] array3 = array2;
						array3[num++] = obj2;
					}
				}
				return array2;
			}
			// With no match, the same array instance is returned rather than a copy.
			return array;
		}
		
		public static float[] append(float[] array, float[] array2)
		{
			array = Arrays.copyOf(array, array.Length + array2.Length);
			// After the resize, array.Length - array2.Length equals the old length, so array2
			// lands right after the original elements.
			global::System.Array.Copy(array2, 0, array, array.Length - array2.Length, array2.Length);
			return array;
		}
		
		[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>([TT;TT;I)[TT;")]
		public static object[] insert(object[] array, object elem, int idx)
		{
			// idx may range from 0 to the old length; inserting c at 1 into [a,b] gives [a,c,b].
			object[] array2 = array;
			array = ArrayUtilities.alloc1D(array, array2.Length + 1);
			global::java.lang.System.arraycopy(array2, 0, array, 0, idx);
			array[idx] = elem;
			global::java.lang.System.arraycopy(array2, idx, array, idx + 1, array2.Length - idx);
			return array;
		}
		
		public static int[] remove(int[] array, int index)
		{
			// index must be a valid position; an empty array fails here because the new length
			// would be -1.
			int[] array2 = new int[array.Length - 1];
			global::System.Array.Copy(array, 0, array2, 0, index);
			global::System.Array.Copy(array, index + 1, array2, index, array2.Length - index);
			return array2;
		}
		
		[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>([TT;I)[TT;")]
		public static object[] remove(object[] array, int index)
		{
			object[] array2 = ArrayUtilities.alloc1D(array, array.Length - 1);
			global::java.lang.System.arraycopy(array, 0, array2, 0, index);
			global::java.lang.System.arraycopy(array, index + 1, array2, index, array2.Length - index);
			return array2;
		}
		
		public static bool hasDuplicate(int[] a, int refObjIndex)
		{
			// Compares the value at refObjIndex with every other slot, so true means some other
			// index holds the same value.
			int num = a[refObjIndex];
			for (int i = 0; i < a.Length; i++)
				if (i != refObjIndex && a[i] == num)
					return true;
			return false;
		}
		
		public static int[] append(int[] array, int[] array2)
		{
			array = Arrays.copyOf(array, array.Length + array2.Length);
			global::System.Array.Copy(array2, 0, array, array.Length - array2.Length, array2.Length);
			return array;
		}
		
		public static int[] insert(int[] array, int elem, int idx)
		{
			int[] array2 = array;
			array = new int[array2.Length + 1];
			global::System.Array.Copy(array2, 0, array, 0, idx);
			array[idx] = elem;
			global::System.Array.Copy(array2, idx, array, idx + 1, array2.Length - idx);
			return array;
		}
		
		public static Integer[] toObjectArray(int[] primitiveArray)
		{
			Integer[] array = new Integer[primitiveArray.Length];
			int num = 0;
			int[] array2 = primitiveArray;
			foreach (int num2 in array2)
			{
				Integer[] array3 = array;
				array3[num++] = Integer.valueOf(num2);
			}
			return array;
		}
		
		public static int[] toIntArray(Integer[] data)
		{
			int[] array = new int[data.Length];
			for (int i = 0; i < data.Length; i++)
				array[i] = data[i].intValue();
			return array;
		}
		
		public static int[] append(int[] array, int elem)
		{
			array = Arrays.copyOf(array, array.Length + 1);
			array[array.Length - 1] = elem;
			return array;
		}
		
		public static int[] splice(int[] array, int start, int deleteCount, int[] elements)
		{
			// A negative start counts back from the end. For example, [1,2,3,4] with start -1,
			// deleteCount 1 and elements [9,8] gives start 3, result length 5 and result
			// [1,2,3,9,8].
			if (start < 0)
				start += array.Length;
			int[] array2 = new int[array.Length - deleteCount + elements.Length];
			global::System.Array.Copy(array, 0, array2, 0, start);
			global::System.Array.Copy(elements, 0, array2, start, elements.Length);
			global::System.Array.Copy(array, start + deleteCount, array2, start + elements.Length, array2.Length - (start + elements.Length));
			return array2;
		}
		
		public static BitSet toBitSet(int[] a)
		{
			// Duplicate values set the same bit only once; a negative value makes BitSet.set
			// throw.
			BitSet bitSet = new BitSet();
			int[] array = a;
			foreach (int num in array)
				bitSet.set(num);
			return bitSet;
		}
		
		public static bool contains(object[] a, object element)
		{
			foreach (object obj in a)
			{
				// Uses reference comparison, the same as remove(object[], object).
				if (element == obj)
					return true;
			}
			return false;
		}
		
		public static int[][] deepClone(int[][] source)
		{
			int[][] array = new int[source.Length][];
			for (int i = 0; i < source.Length; i++)
				array[i] = Arrays.copyOf(source[i], source[i].Length);
			return array;
		}
		
		public static int[] remove(int[] array, int index, int count)
		{
			// Drops count elements starting at index; index + count must not exceed the length.
			int[] array2 = new int[array.Length - count];
			global::System.Array.Copy(array, 0, array2, 0, index);
			global::System.Array.Copy(array, index + count, array2, index, array2.Length - index);
			return array2;
		}
		
		public static float[] remove(float[] array, int index, int count)
		{
			float[] array2 = new float[array.Length - count];
			global::System.Array.Copy(array, 0, array2, 0, index);
			global::System.Array.Copy(array, index + count, array2, index, array2.Length - index);
			return array2;
		}
		
		public static bool contains(int[] a, int element)
		{
			foreach (int value in a)
			{
				if (element == value)
					return true;
			}
			return false;
		}
		
		[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>([TT;I)[TT;")]
		internal static object[] alloc1D(object[] emptyProtottype, int size)
		{
			// Copying from the prototype keeps its element type; the callers then overwrite the
			// copied slots.
			return Arrays.copyOf(emptyProtottype, size);
		}
		
		public static void rotateArrayRange(int[] array, int from, int to, int n, int[] copyOfRange)
		{
			// Performs a left rotation by n: [a,b,c,d,e] with from 1, to 4 and n 1 becomes
			// [a,c,d,b,e]. A negative n is turned into the matching left shift, so -1 over three
			// slots becomes 2; n must not be below -(to-from). An empty range skips the loop, so
			// the modulo by zero is never reached.
			int num = to - from;
			if (n < 0)
				n = to - from + n;
			for (int i = 0; i < num; i++)
				array[from + i] = copyOfRange[(i + n) % num];
		}
		
		public ArrayUtilities()
		{
		}
		
		public static bool[] remove(bool[] array, int index)
		{
			bool[] array2 = new bool[array.Length - 1];
			global::System.Array.Copy(array, 0, array2, 0, index);
			global::System.Array.Copy(array, index + 1, array2, index, array2.Length - index);
			return array2;
		}
		
		public static float[] remove(float[] array, int index)
		{
			float[] array2 = new float[array.Length - 1];
			global::System.Array.Copy(array, 0, array2, 0, index);
			global::System.Array.Copy(array, index + 1, array2, index, array2.Length - index);
			return array2;
		}
		
		public static int[] toIntArray(BitSet bs)
		{
			// Sized by the number of set bits; the loop walks the set bits upward, so bits {5,2}
			// yield [2,5].
			int[] array = new int[bs.cardinality()];
			int num = 0;
			int num2 = bs.nextSetBit(0);
			while (num2 >= 0)
			{
				int[] array2 = array;
				array2[num++] = num2;
				num2 = bs.nextSetBit(num2 + 1);
			}
			return array;
		}
		
		[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>(I[TT;)[TT;")]
		public static object[] dropLast(int c, object[] a)
		{
			// Removes the last c elements; a c larger than the length gives a negative size, and
			// Arrays.copyOf throws.
			return Arrays.copyOf(a, a.Length - c);
		}
		
		static ArrayUtilities()
		{
			// Built once at class load, so countUp pays for filling indexes only beyond 65535.
			ArrayUtilities.COUNT_UP = new int[65536];
			for (int a = 0; a < ArrayUtilities.COUNT_UP.Length; a++)
				ArrayUtilities.COUNT_UP[a] = a;
		}
	}
}
