namespace ArcGIS.Desktop.Internal.Mapping;

public enum RelateRole
{
	/// <summary>
	/// The numbering starts at 1, so 0 is not a named role.
	/// </summary>
	RelateRoleAny = 1,
	RelateRoleOrigin,
	RelateRoleDestination,
	/// <summary>The names the reports' relate lookups use.</summary>
	Destination = RelateRoleDestination,
	origin = RelateRoleOrigin
}
