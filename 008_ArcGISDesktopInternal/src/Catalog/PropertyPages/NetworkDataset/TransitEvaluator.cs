using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Evaluator that reads travel times from the network's public transit schedules; its data
	/// holds only the version.
	/// </summary>
	public sealed class TransitEvaluator : EvaluatorBase
	{
		internal TransitEvaluator()
			: base(NetworkDatasetSchemaProps.QuerySupportedGuidValue(EvaluatorType.Transit))
		{
		}

		internal static short DefaultVersion => 1;

		protected override short CurrentVersion => DefaultVersion;

		internal static Dictionary<string, object> CreateDefaultData(esriNetworkAttributeDataType dataType)
		{
			return EvaluatorBase.CreateCommonData(DefaultVersion);
		}
	}
}
