/*
 * Modification operation choices for an import. SameAsImport is -1, so Clip (0), not SameAsImport,
 * is the default value.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.MaskingAndModification
{
    public enum ImportIMModificationOperationType
    {
        SameAsImport = -1,
        Clip,
        Mask,
        Replace
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.MaskingAndModification
