/*
 * Kinds of HTML sanitizer check: a URL or an allowed attribute.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Popups.Html;

public enum HtmlSanitizerCheckType
{
    Url,
    AllowAttribute
}
