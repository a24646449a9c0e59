/*
 * Holds generic array helpers: one builds an array filled with new instances, the other rotates an
 * array to the right in place by following index cycles.
 */
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class ArrayUtility
    {
        // Methods:

        public static T[] CreateInitializedArray<T>(int size)
           where
              T : new()
        {
            // Each slot gets its own new T, so reference types are not shared between slots.
            T[] array = new T[size];

            for (int k = 0; k < size; ++k)
                array[k] = new T();

            return array;
        }

        public static void Rotate<T>(T[] values, int n)        // rotates the array to the right
        {
            int length = values?.Length ?? 0;

            if (length == 0)
                return;

            // This reduces n to a right shift within 0..length-1, so a negative n rotates left.
            // For example, n = -1 with length 4 gives -1, then 3.
            n %= length;       // for safety

            if (n < 0)         // for safety
                n += length;

            if (n == 0)       // nothing to do
                return;

            // The element at index i goes to (i + n) % length. The carried element is swapped
            // forward along that cycle. With length 6 and n = 2, the cycles are 0→2→4→0 and then
            // 1→3→5→1, so there are exactly length writes.
            int start = 0;
            int cycleStart = 0;
            var element = values.First();

            for (int count = 0; count < length; ++count)
            {
                start = (start + n) % length;
                (values[start], element) = (element, values[start]);

                if (start == cycleStart && count + 1 < length)   // cycle closed, continue with the next one
                {
                    start = ++cycleStart;
                    element = values[start];
                }
            }
        }
    }
}
