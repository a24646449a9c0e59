/*
 * Bundles two LinkChartExtent values with two counters; MkEmpty starts both extents in the
 * inverted empty state from LinkChartExtent.MkEmpty and zeroes both counters, so the result is a
 * starting value that later code can grow.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

[EditorBrowsable(EditorBrowsableState.Never)]
[ComVisible(true)]
public struct LayoutExtents
{
	public LinkChartExtent fullExtent;

	public LinkChartExtent movedExtent;

	public int countFixedNodesDueToUser;

	public ulong m_countRelationshipsEntityEventsMistmatch;

	public static LayoutExtents MkEmpty()
	{
		LayoutExtents empty = default(LayoutExtents);
		empty.fullExtent = LinkChartExtent.MkEmpty();
		empty.movedExtent = LinkChartExtent.MkEmpty();
		empty.countFixedNodesDueToUser = 0;
		empty.m_countRelationshipsEntityEventsMistmatch = 0uL;
		return empty;
	}
}
