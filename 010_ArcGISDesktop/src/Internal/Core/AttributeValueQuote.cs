/*
 * Chooses single (0) or double (1) quotes around attribute values.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    public enum AttributeValueQuote // #ArcGIS #ProjectItems
    {
        SingleQuote = 0,
        DoubleQuote = 1
    }
}
