/*
 * Declares page creators that each add a new page to a given presentation at insertIndex. The page
 * can come from a CIM page definition, a blank template, an image or video URI, or a map view, a
 * map or a bookmark.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;


namespace ArcGIS.Desktop.Presentations
{
    public interface IPresentationPageFactory
    {
        PresentationPage CreatePage(Presentation presentation, CIMPresentationPage cimPageDefinition, int insertIndex);

        PresentationPage CreateBlankPage(Presentation presentation, BlankPageTemplateType templateType, int insertIndex);

        ImagePresentationPage CreateImagePage(Presentation presentation, string imageURI, int insertIndex);

        VideoPresentationPage CreateVideoPage(Presentation presentation, string videoURI, int insertIndex);

        MapPresentationPage CreateMapPage(Presentation presentation, MapView mapView, int insertIndex);

        MapPresentationPage CreateMapPage(Presentation presentation, Map map, int insertIndex);

        MapPresentationPage CreateMapPage(Presentation presentation, Bookmark bookmark, int insertIndex);
    }
}
