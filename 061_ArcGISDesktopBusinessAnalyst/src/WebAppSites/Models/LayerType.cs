namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models
{
	/// <summary>
	/// The kind of layer a node of the Web App sites tree stands for; no file names its members.
	/// </summary>
	internal enum LayerType
	{
	}
}
