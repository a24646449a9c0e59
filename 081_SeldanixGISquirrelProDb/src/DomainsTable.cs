using System;
using System.Collections.Generic;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Represents an equality comparer for comparing instances of <see cref="DomainsTableRow"/>.
    /// </summary>
    public class DomainsTableRowEqualityComparer : EqualityComparer<DomainsTableRow>
    {
        /// <inheritdoc/>
        public override bool Equals(DomainsTableRow x, DomainsTableRow y)
        {
            if (x is null)
            {
                return y is null;
            }
            else if (y is null)
            {
                return false;
            }
            // Two rows are the same when both the feature class name and the column name match,
            // ignoring case, so a set holds one row per column of a feature class.
            return String.Equals(x.FeatureClassName, y.FeatureClassName, StringComparison.OrdinalIgnoreCase)
                && String.Equals(x.ColName, y.ColName, StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc/>
        public override int GetHashCode(DomainsTableRow obj)
        {
            if (obj is null)
            {
                return -1;
            }

            // Both names are upper-cased with the invariant culture before hashing so that rows equal
            // under the ignore-case comparison also hash alike; a null name is passed on as null.
            return WinApi.ComputeHash(obj.FeatureClassName?.ToUpperInvariant(), obj.ColName?.ToUpperInvariant());
        }
    }

    /// <summary>
    /// Represents a <see cref="HashSet{DomainsTableRow}"/> with custom comparer of <see cref="DomainsTableRow"/>.
    /// </summary>
    public class DomainsTable : HashSet<DomainsTableRow>
    {
        /// <summary>
        /// Every instance uses the ignore-case comparer, so adding a row that differs only in
        /// letter case is ignored as a duplicate.
        /// </summary>
        public DomainsTable() : base(new DomainsTableRowEqualityComparer())
        {

        }
    }
}
