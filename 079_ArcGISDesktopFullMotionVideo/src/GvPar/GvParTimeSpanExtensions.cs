/*
 * Converts between player positions and TimeSpan ticks at 100 position units per tick, so a
 * position unit is one nanosecond. It also reads an IPositionInfo's start, end and current values
 * as TimeSpans.
 */
using System;
using AvDLL;

namespace ArcGIS.Desktop.FullMotionVideo.GvPar
{
    internal static class GvParTimeSpanExtensions
    {
        public static long PositionToTicks(long position)
        {
            // Integer division truncates. For example, 250 becomes 2 ticks, and converting back
            // gives 200.
            return position/100; // 100-nanosecond (1 ten-millionth of a second)
        }

        public static long TicksToPosition(this long ticks)
        {
            // Overflows for tick counts above long.MaxValue / 100.
            return ticks*100; // 100-nanosecond (1 ten-millionth of a second) units
        }

        public static long AsPosition(this TimeSpan timeSpan)
        {
            return TicksToPosition(timeSpan.Ticks);
        }

        public static TimeSpan StartTimeSpan(this IPositionInfo positionInfo)
        {
            return new TimeSpan(PositionToTicks(positionInfo.Start));
        }

        public static TimeSpan EndTimeSpan(this IPositionInfo positionInfo)
        {
            return new TimeSpan(PositionToTicks(positionInfo.End));
        }

        public static TimeSpan CurrentTimeSpan(this IPositionInfo positionInfo)
        {
            return new TimeSpan(PositionToTicks(positionInfo.Current));
        }
    }
}
