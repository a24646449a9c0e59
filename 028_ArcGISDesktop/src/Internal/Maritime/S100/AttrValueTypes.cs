/*
 * Sixteen attribute value kinds numbered 0 to 15 in order; default(AttrValueTypes) is Boolean, not
 * None.
 */
namespace ArcGIS.Desktop.Internal.Maritime.S100
{
  internal enum AttrValueTypes
  {
    Boolean = 0,
    Enumeration = 1,
    Integer = 2,
    Real = 3,
    Text = 4,
    StructuredText = 5,
    Date = 6,
    Time = 7,
    DateTime = 8,
    URI = 9,
    URL = 10,
    URN = 11,
    S100_CodeList = 12,
    S100_TruncatedDate = 13,
    InvalidAttributeType = 14,
    None = 15
  }
}
