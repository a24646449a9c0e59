namespace ArcGIS.Desktop.Internal.Editing.COGO
{
	/// <summary>
	/// Options for traverse adjustment method.
	/// </summary>
	public enum TraverseAdjustmentMethod
	{
		/// <summary>
		/// Snap Last Line.  A closed loop or a connection to a line are supported.
		/// No adjustment is made to courses are returned.
		/// </summary>
		SnapLastLine,

		/// <summary>
		/// Adjust a traverse to close against the compass rule.
		/// </summary>
		Compass,

		/// <summary>
		/// Adjust a traverse to close against the transit rule.
		/// </summary>
		Transit,

		/// <summary>
		/// Adjust a traverse using the Crandall rule.  IterativeBowditch = Crandall
		/// </summary>
		Crandall,
	}
}
