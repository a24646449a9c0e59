/*
 * Lists the kinds of overlay placed on an animation screen: titles and paragraphs with their
 * outline and shadow variants, plus images, watermark and text readouts.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
	internal enum AnimationScreenOverlayType
	{
		Title,
		TitleOutline,
		TitleShadow,
		Paragraph,
		ParagraphOutline,
		Copyright,
		Image,
		Watermark,
		ImageFullScreen,
		TimeText,
		RangeText,
		CameraText
	}
}
