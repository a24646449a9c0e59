/*
 * Compares values by reference and hashes them with RuntimeHelpers.GetHashCode, ignoring any
 * Equals or GetHashCode overrides on T.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace com.esri.collections
{
    internal sealed class IdentityEqualityComparer<T> : IEqualityComparer<T>
    {
        public int GetHashCode(T value)
        {
            return RuntimeHelpers.GetHashCode(value);
        }

        public bool Equals(T left, T right)
        {
            return ReferenceEquals(left, right);
        }
    }
}
