/*
 * A SimpleList of ints; the array constructor presizes capacity to the array length before copying
 * the values in.
 */
namespace com.esri.collections
{
    public sealed class IntList : SimpleList<int>
    {
        internal IntList() : base()
        {
        }

        internal IntList(int size) : base(size)
        {
        }

        internal IntList(int[] vs) : base(vs.Length)
        {
            AddRange(vs);
        }
    }
}
