namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Common
{
	/// <summary>
	/// A node of the Web App sites tree, as the comparers tell nodes apart: by id and name, or by symbol.
	/// </summary>
	internal interface IContentItem
	{
		long Id { get; }
		string Name { get; }
		string Symbol { get; }
	}
}
