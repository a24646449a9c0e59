namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>The kind of a node of the model report tree (ModelElement's Init methods set it).</summary>
	internal enum enumModelElementType
	{
		metModelContainer,
		metProcess,
		metVariable,
		metToolParameter,
		metParametersContainer,
		metMessagesContainer,
		metMessage,
		metSummaryItem
	}
}
