/*
 * Include and exclude choices. SameAsImport is -1, so the default value is Include (0).
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.MaskingAndModification
{
    public enum ImportMaskingOperationType
    {
        SameAsImport = -1,
        Include,
        Exclude
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.MaskingAndModification
