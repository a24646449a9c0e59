/*
 * HTML node kinds (document, element, comment and text), numbered 0 to 3.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    public enum HtmlNodeType
    {
        Document,
        Element,
        Comment,
        Text
    }
}
