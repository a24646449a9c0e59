/*
 * Pairs a double time with an Int64 duration in one mutable struct.
 */
using System;

namespace ArcGIS.Desktop.Internal.Mapping
{
		public struct indexUpdateInfo
		{
			public double time;
			public Int64 duration;

			/// <summary>
			/// Stores both arguments as given, without checking either value.
			/// </summary>
			public indexUpdateInfo(double t, Int64 d)
			{
				this.time = t;
				this.duration = d;
			}
		}
}
