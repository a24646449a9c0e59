/*
 * Nineteen overlay kinds numbered 0 to 18 in declaration order, covering text, image and shape
 * overlays plus a group.
 */
namespace ArcGIS.Desktop.Internal.Mapping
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
    VoxelFilterText,
    VoxelSurfaceText,
    TimeText,
    RangeText,
    CameraText,
    Group,
    ShapePoint,
    ShapeRectangle,
    ShapeEllipse,
    ShapeArrow,
  }
}
