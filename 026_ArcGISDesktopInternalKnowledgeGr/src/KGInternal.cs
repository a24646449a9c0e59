/*
 * Exposes one shared instance, made by the static constructor, whose two properties pass on the
 * link chart and utility singletons.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class KGInternal : IKGInternal
  {
	private static readonly KGInternal _helper;

	private KGInternal() { }

	static KGInternal()
	{
	  if (_helper == null)
		_helper = new KGInternal();
	}

	public static IKGInternal Instance => _helper;

	public IKGLinkChartInternal LinkChartMap => KGLinkChartInternal.Instance;
	public IKGUtilInternal Utils => KGUtilsInternal.Instance;
  }
}
