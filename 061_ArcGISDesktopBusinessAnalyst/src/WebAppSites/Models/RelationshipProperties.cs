namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models
{
	/// <summary>
	/// A table related to a site layer; no file reads its members.
	/// </summary>
	internal class RelationshipProperties
	{
	}
}
