namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The vertex marker types
	/// 
	/// These values correspond to the ids that the UI uses to list the vertex symbol types
	/// </summary>
	public enum VertexMarkerType
	{
		/// <summary>
		/// A circle marker
		/// </summary>
		Circle,

		/// <summary>
		/// A Square marker
		/// </summary>
		Square,

		/// <summary>
		/// A triangle marker
		/// </summary>
		Triangle,

		/// <summary>
		/// A rounded square marker
		/// </summary>
		RoundedSquare,

		/// <summary>
		/// A rounded triangle marker
		/// </summary>
		RoundedTriangle,

		/// <summary>
		/// A push pin marker
		/// </summary>
		PushPin,

		/// <summary>
		/// A diamond marker
		/// </summary>
		Diamond,

		/// <summary>
		/// A star marker
		/// </summary>
		Star,

		/// <summary>
		/// A cross marker
		/// </summary>
		Cross,

		/// <summary>
		/// A rod marker
		/// </summary>
		Rod,

		/// <summary>
		/// A rectangle marker
		/// </summary>
		Rectangle,

		/// <summary>
		/// A rounded rectangle marker
		/// </summary>
		RoundedRectangle,

		/// <summary>
		/// A hexagon marker
		/// </summary>
		Hexagon,

		/// <summary>
		/// A stretched hexagon marker
		/// </summary>
		StretchedHexagon,

		/// <summary>
		/// A disco rectangle marker (there is another type of rectangle marker that has no settings)
		/// </summary>
		DiscoRectangle,

		/// <summary>
		/// Text marker
		/// </summary>
		Text,

		/// <summary>
		/// A circle with centered text
		/// </summary>
		CircleWithCenteredText,

        /// <summary>
        /// Rod with perpendicular text
        /// </summary>
        RodWithPerpendicularText
	}

}
