/*
 * Orders values by a projected key. Compare maps both sides through the projection and compares
 * the results with the given comparer, or with Comparer<V>.Default when none is given. Nulls are
 * handled before projection. The non-generic subclass projects objects to strings for callers that
 * need the non-generic IComparer.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Indoors
{
    class ProjectComparer<T, V> : IComparer<T>
    {
        private readonly IComparer<V> _comparison;
        private readonly Func<T, V> _project;

        public ProjectComparer(Func<T, V> project) : this(project, null) { }

        public ProjectComparer(Func<T, V> project, IComparer<V> comparison)
        {
            _comparison = comparison ?? Comparer<V>.Default;
            _project = project;
        }

        public int Compare(T x, T y)
        {
            // Nulls sort first and never reach the projection: (null, "a") gives -1 and (null,
            // null) gives 0.
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            return _comparison.Compare(_project(x), _project(y));
        }
    }

    /// <summary>
    /// The single-argument base constructor is used, so strings compare with
    /// Comparer&lt;string&gt;.Default.
    /// </summary>
    class ProjectComparer : ProjectComparer<object, string>, System.Collections.IComparer
    {
        public ProjectComparer(Func<object, string> project) : base(project) { }
    }
}
