namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// The behavior of the link chart provenance.
	/// </summary>
	public enum ProvenanceBehavior
	{
		/// <summary>
		/// Provenance sources are hidden with all other relationships.
		/// </summary>
		Exclude = 0,

		/// <summary>
		/// Provenance sources are shown with all other relationships.
		/// </summary>
		Include = 1

		// The search panel's names of the same values (IncludeProvenance chooses UseProvenance);
		// declared after them, so the CIM's JSON still writes Exclude and Include.
		, UseNoProvenance = Exclude
		, UseProvenance = Include
	}
}
