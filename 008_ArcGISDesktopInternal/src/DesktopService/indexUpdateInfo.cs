/*
 * Holds a double time and a long duration as one value, both assigned by the constructor.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    internal struct indexUpdateInfo
	{
		public double time;
		public long duration;
		public indexUpdateInfo(double t, long d)
        {
			time = t;
			duration = d;
        }
	}
}
