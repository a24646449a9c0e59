/*
 * Element kinds for the image viewer. None is 0, so it is the default.
 */
namespace ServiceContracts
{
	public enum ImageViewerElementType
	{
		None = 0,
		Point = 1,
		Line = 2
	}
}
