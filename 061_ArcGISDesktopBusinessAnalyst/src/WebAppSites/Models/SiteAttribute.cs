namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models
{
	/// <summary>
	/// An attribute shown in a site's details; no file reads its members.
	/// </summary>
	internal class SiteAttribute
	{
	}
}
