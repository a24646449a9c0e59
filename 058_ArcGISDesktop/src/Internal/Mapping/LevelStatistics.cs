/*
 * A minimum and maximum pair of doubles exposed to COM; with the default sequential layout, min
 * precedes max in memory.
 */
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping;

[ComVisible(true)]
internal struct LevelStatistics
{
	public double min;
	public double max;
}
