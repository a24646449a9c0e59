using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.Topology
{
	/// <summary>
	/// The result of <see cref="Topology.Validate(ValidationDescription)"/>: the area that was validated.
	/// </summary>
	public sealed class ValidationResult
	{
		internal ValidationResult(Envelope affectedArea)
		{
			AffectedArea = affectedArea;
		}

		/// <summary>Gets the extent of the area that the validation covered.</summary>
		public Envelope AffectedArea { get; }
	}
}
