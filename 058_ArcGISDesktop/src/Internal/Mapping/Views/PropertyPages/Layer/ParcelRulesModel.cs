/*
 * Holds one parcel rule for binding: its name and type plus two feature class and subtype pairs.
 * Each value is a property whose setter goes through SetProperty to raise change notification.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	internal class ParcelRulesModel : ViewModelBase
	{
		private string _featureClass1;
		private string _subtype1;
		private string _ruleName;
		/// <summary>
		/// The rule type is stored directly as the CIM parcel rule enumeration, without conversion.
		/// </summary>
		private ArcGIS.Core.Internal.CIM.esriParcelRuleType _ruleType;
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
				SetProperty(ref _featureClass1, value, () => FeatureClass1);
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
				SetProperty(ref _subtype1, value, () => SubType1);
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
				SetProperty(ref _ruleName, value, () => RuleName);
			}
		}

		public ArcGIS.Core.Internal.CIM.esriParcelRuleType RuleType
		{
			get
			{
				return _ruleType;
			}
			set
			{
				SetProperty(ref _ruleType, value, () => RuleType);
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
				SetProperty(ref _featureClass2, value, () => FeatureClass2);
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
				SetProperty(ref _subtype2, value, () => SubType2);
			}
		}
	}
}
