/*
 * A SimpleList of floats that adds a tolerance-based search.
 */
using System;

namespace com.esri.collections
{
    internal sealed class FloatList : SimpleList<float>
    {
        /// <summary>
        /// Linear scan that returns the first index whose value lies strictly within eps of v, else
        /// -1; [1, 2] with v 2.05 and eps 0.1 gives 1.
        /// </summary>
        internal int Find(float v, float eps)
        {
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                if (Math.Abs(this[i] - v) < eps)
                {
                    return i;
                }
            }
            return -1;
        }

        public FloatList() : base()
        {
        }
    }
}
