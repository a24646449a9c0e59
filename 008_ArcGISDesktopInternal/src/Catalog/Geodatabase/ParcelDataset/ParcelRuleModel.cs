/*
 * Holds one parcel rule for display: a rule name and rule type, plus a feature class and a subtype
 * for each of two sides. Every setter raises a change notice through SetProperty. RuleType is the
 * CIM parcel rule enumeration under an alias.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

using RuleType = ArcGIS.Core.Internal.CIM.esriParcelRuleType;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset
{
    internal class ParcelRuleModel : ViewModelBase
    {
        /// <summary>
        /// Fields ending in 1 describe the first side of the rule and those ending in 2 the second.
        /// </summary>
        private string _featureClass1;
        private string _subtype1;
        private string _ruleName;
        private RuleType _ruleType;
        private string _featureClass2;
        private string _subtype2;

        public string FeatureClass1
        {
            get
            {
                return _featureClass1;
            }
            set
            {
                SetProperty(ref _featureClass1, value, () => this.FeatureClass1);
            }
        }

        public string SubType1
        {
            get
            {
                return _subtype1;
            }
            set
            {
                SetProperty(ref _subtype1, value, () => this.SubType1);
            }
        }

        public string RuleName
        {
            get
            {
                return _ruleName;
            }
            set
            {
                // This lambda lacks the this. qualifier the other setters use, but it names the
                // same RuleName property.
                SetProperty(ref _ruleName, value, () => RuleName);
            }
        }
        /// <summary>
        /// The property has the same name as the RuleType alias, so in this class RuleType means
        /// the enum where a type is expected and this property inside expressions.
        /// </summary>
        public RuleType RuleType
        {
            get
            {
                return _ruleType;
            }
            set
            {
                SetProperty(ref _ruleType, value, () => this.RuleType);
            }
        }
        public string FeatureClass2
        {
            get
            {
                return _featureClass2;
            }
            set
            {
                SetProperty(ref _featureClass2, value, () => this.FeatureClass2);
            }
        }
        public string SubType2
        {
            get
            {
                return _subtype2;
            }
            set
            {
                SetProperty(ref _subtype2, value, () => this.SubType2);
            }
        }
    }
}
