namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>The text alignment a model builder ribbon toggle reads and sets on the model's elements.</summary>
	internal enum FontAlignemt
	{
		Left,
		Center,
		Right
	}
}
