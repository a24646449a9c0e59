namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	/// <summary>
	/// The image viewer's contents control (TOCControlViewModel); no caller asks it for members.
	/// </summary>
	internal interface ITOCControl
	{
	}
}
