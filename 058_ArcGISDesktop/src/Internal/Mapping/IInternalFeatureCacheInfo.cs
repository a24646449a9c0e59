/*
 * Reports whether the feature class supports the feature cache manager, and gives the feature
 * cache type.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalFeatureCacheInfo
	{
		bool FeatureClassSupportsFeatureCacheMgr { get; }

		FeatureCacheType FeatureCacheType { get; }
	}
}
