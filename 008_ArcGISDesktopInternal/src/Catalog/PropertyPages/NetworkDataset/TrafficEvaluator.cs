/*
 * Defines a traffic evaluator that stores three attribute names under fixed keys in the base
 * class's data, each exposed as a string property. ResetData lets the base reset first, then sets
 * all three names to empty. CreateDefaultData builds only the common data for version 1 and
 * ignores the data type, so the names are absent from that data until they are reset or assigned.
 */
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Evaluator that reads travel times from the network's traffic data, falling back to the
	/// named attributes where there is none.
	/// </summary>
	public sealed class TrafficEvaluator : EvaluatorBase
	{
		internal TrafficEvaluator()
			: base(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Traffic))
		{
		}

		internal static short DefaultVersion => 1;

		protected override short CurrentVersion => DefaultVersion;

		internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
		{
			return EvaluatorBase.CreateCommonData(DefaultVersion);
		}

		public override void ResetData(esriNetworkAttributeDataType dataType)
		{
			base.ResetData(dataType);
			SetDataValue("WeekdayFallbackAttributeName", string.Empty);
			SetDataValue("WeekendFallbackAttributeName", string.Empty);
			SetDataValue("TimeNeutralAttributeName", string.Empty);
		}

		public string WeekdayFallbackAttributeName
		{
			get { return GetStringDataValue("WeekdayFallbackAttributeName"); }
			set { SetDataValue("WeekdayFallbackAttributeName", value); }
		}

		public string WeekendFallbackAttributeName
		{
			get { return GetStringDataValue("WeekendFallbackAttributeName"); }
			set { SetDataValue("WeekendFallbackAttributeName", value); }
		}

		public string TimeNeutralAttributeName
		{
			get { return GetStringDataValue("TimeNeutralAttributeName"); }
			set { SetDataValue("TimeNeutralAttributeName", value); }
		}
	}
}
