namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>The text style a model builder ribbon toggle reads and sets on the model's elements.</summary>
	internal enum FontStyleCommand
	{
		Bold,
		Italic,
		Underline
	}
}
