using ArcGIS.Desktop.Aviation.Controls.QueryBuilder;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
	#region IExtractionQueries Interfaces

	/// <summary>
	/// Interface defining an extraction query used within the QueryBuilder
	/// </summary>
	internal interface IExtractionQuery : IQuery
	{
		string Description { get; set; }
		string TableName { get; set; }
		string Tag { get; set; }
	}

	#endregion
}
