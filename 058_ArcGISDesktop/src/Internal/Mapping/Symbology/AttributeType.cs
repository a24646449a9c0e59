/*
 * Value kinds for attributes; Unknown is 0, so an unset value reads as Unknown.
 */
using System;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology;

public enum AttributeType
{
    Unknown,
    String,
    Integer,
    Float,
    Color,
    Boolean,
    Enum,
    Double,
    Size,
    Template,
    Image
}
