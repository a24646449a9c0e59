using System.ComponentModel;

namespace ArcGIS.Core.Data.LinearReferencing
{
	/// <summary>
	/// The options of a <see cref="RouteEventSource"/> built on point events.
	/// </summary>
	public sealed class PointEventSourceOptions : RouteEventSourceOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PointEventSourceOptions"/> class, without an angle field.
		/// </summary>
		public PointEventSourceOptions()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PointEventSourceOptions"/> class, with an angle field
		/// that holds the angle of the route at each event.
		/// </summary>
		/// <param name="angleType">Whether the angle is normal or tangent to the route.</param>
		public PointEventSourceOptions(AngleType angleType)
		{
			_hasAngleField = true;
			_angleType = angleType;
		}

		/// <summary>Gets whether the source adds a field that holds the angle of the route at each event.</summary>
		public bool HasAngleField => _hasAngleField;

		/// <summary>Gets whether the angle is normal (rather than tangent) to the route.</summary>
		public bool NormalAngle => _hasAngleField && _angleType == AngleType.Normal;

		/// <summary>Gets or sets whether the complement of the angle is written.</summary>
		public bool ComplementAngle { get; set; }

		/// <summary>Gets or sets whether the events come out as multipoint features.</summary>
		public bool AsMultiPointFeature { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly bool _hasAngleField;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly AngleType _angleType;
	}

	/// <summary>
	/// The options of a <see cref="RouteEventSource"/> built on line events.
	/// </summary>
	public sealed class LineEventSourceOptions : RouteEventSourceOptions
	{
	}
}
