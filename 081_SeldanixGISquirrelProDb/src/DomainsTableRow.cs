using ArcGIS.Core.Internal.CIM;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// One row of the domains table: the domain of one column of a feature class.
    /// </summary>
    public class DomainsTableRow
    {
        public string FeatureClassName { get; set; }
        public string ColName { get; set; }
        public esriDomainType DomainType { get; set; }
        public float RangeDomainMin { get; set; }
        public float RangeDomainMax { get; set; }
        public string LutSchema { get; set; }
        public string LutName { get; set; }
        public esriSplitPolicyType SplitPolicy { get; set; }
        public esriMergePolicyType MergePolicy { get; set; }
    }
}
