/*
 * Declares creators for report content inside an element container: paragraph text in a rectangle,
 * dynamic pictures, attachment, chart and map frames, and text bound to a field value or a field
 * statistic. Each creator takes an Envelope that sets the new element's extent.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Reports
{
    public interface IReportElementFactory
    {
        /// <summary>
        /// A call that passes container, envelope and text binds to this overload, because it needs
        /// no default filled in, while the next overload would need textSymbol defaulted.
        /// </summary>
        GraphicElement CreateRectangleParagraphGraphicElement(IElementContainer elementContainer, Envelope envelope, string text = null);

        /// <summary>
        /// Passing a textSymbol argument is what selects this overload over the one above.
        /// </summary>
        GraphicElement CreateRectangleParagraphGraphicElement(IElementContainer elementContainer, Envelope envelope, string text = null, CIMTextSymbol textSymbol = null);

        /// <summary>
        /// The two overloads differ only in the picture source: a fixed url string here, a
        /// CIMReportField in the next one.
        /// </summary>
        GraphicElement CreateDynamicPictureGraphicElement(IElementContainer elementContainer, Envelope envelope, string url);

        GraphicElement CreateDynamicPictureGraphicElement(IElementContainer elementContainer, Envelope envelope, CIMReportField reportField);

        AttachmentFrame CreateAttachmentFrame(IElementContainer elementContainer, Envelope envelope);

        ChartFrame CreateChartFrame(IElementContainer elementContainer, Envelope envelope, MapMember mapMember, string chartName);

        MapFrame CreateMapFrame(IElementContainer elementContainer, Envelope envelope, Map map, string mapFrameName);

        GraphicElement CreateFieldStatisticTextElement(IElementContainer elementContainer, Envelope envelope, ReportFieldStatistic reportFieldStatistic, CIMTextSymbol textSymbol = null);

        GraphicElement CreateFieldValueTextElement(IElementContainer elementContainer, Envelope envelope, CIMReportField reportField, CIMTextSymbol textSymbol = null);
    }
}
