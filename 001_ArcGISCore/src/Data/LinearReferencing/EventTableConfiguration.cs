using System;

namespace ArcGIS.Core.Data.LinearReferencing
{
	/// <summary>
	/// The event table that <see cref="RouteInfo.LocateFeatures(FeatureClass, double, EventTableConfiguration)"/>
	/// writes: its name, its route ID field and how the located events are kept.
	/// </summary>
	public abstract class EventTableConfiguration
	{
		/// <summary>Creates the configuration of an event table.</summary>
		/// <param name="eventTableName">The name of the event table to write.</param>
		/// <param name="routeIDFieldName">The name of the route ID field of the event table.</param>
		protected EventTableConfiguration(string eventTableName, string routeIDFieldName)
		{
			ThrowIfNullOrEmpty(eventTableName, nameof(eventTableName));
			ThrowIfNullOrEmpty(routeIDFieldName, nameof(routeIDFieldName));
			EventTableName = eventTableName;
			RouteIDFieldName = routeIDFieldName;
		}

		/// <summary>Gets the name of the event table.</summary>
		public string EventTableName { get; }

		/// <summary>Gets the name of the route ID field.</summary>
		public string RouteIDFieldName { get; }

		/// <summary>Gets whether the events are points or lines.</summary>
		public abstract EventType EventType { get; }

		/// <summary>Gets or sets whether the event table keeps every field of the input features.</summary>
		public bool KeepAllFields { get; set; }

		/// <summary>Gets or sets whether the offsets follow the measure direction of the routes.</summary>
		public bool MDirectionOffset { get; set; }

		internal static void ThrowIfNullOrEmpty(string value, string name)
		{
			if (string.IsNullOrEmpty(value))
				throw new ArgumentException("This argument cannot be null or empty.", name);
		}
	}

	/// <summary>The configuration of an event table of line events.</summary>
	public sealed class LineEventTableConfiguration : EventTableConfiguration
	{
		/// <summary>Creates the configuration of an event table of line events.</summary>
		public LineEventTableConfiguration(string eventTableName, string routeIDFieldName,
		                                   string fromMeasureFieldName, string toMeasureFieldName)
			: base(eventTableName, routeIDFieldName)
		{
			ThrowIfNullOrEmpty(fromMeasureFieldName, nameof(fromMeasureFieldName));
			ThrowIfNullOrEmpty(toMeasureFieldName, nameof(toMeasureFieldName));
			FromMeasureFieldName = fromMeasureFieldName;
			ToMeasureFieldName = toMeasureFieldName;
		}

		/// <inheritdoc/>
		public override EventType EventType => EventType.Line;

		/// <summary>Gets the name of the from-measure field.</summary>
		public string FromMeasureFieldName { get; }

		/// <summary>Gets the name of the to-measure field.</summary>
		public string ToMeasureFieldName { get; }
	}

	/// <summary>The configuration of an event table of point events.</summary>
	public sealed class PointEventTableConfiguration : EventTableConfiguration
	{
		/// <summary>Creates the configuration of an event table of point events.</summary>
		public PointEventTableConfiguration(string eventTableName, string routeIDFieldName, string measureFieldName)
			: base(eventTableName, routeIDFieldName)
		{
			ThrowIfNullOrEmpty(measureFieldName, nameof(measureFieldName));
			MeasureFieldName = measureFieldName;
		}

		/// <inheritdoc/>
		public override EventType EventType => EventType.Point;

		/// <summary>Gets the name of the measure field.</summary>
		public string MeasureFieldName { get; }
	}
}
