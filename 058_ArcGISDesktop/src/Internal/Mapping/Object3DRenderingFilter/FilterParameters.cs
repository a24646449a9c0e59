/*
 * A plain value bag for the 3D rendering filter. Copying the struct copies only references, so the
 * dictionaries, mode list and fields are shared between copies, and default(FilterParameters)
 * leaves all of them null.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter;

public struct FilterParameters
{
    internal Dictionary<string, List<string>> FieldTypeToValues;
    internal Dictionary<string, List<string>> VisibleFilterTypes;
    internal Object3DRenderingMode Object3DRenderingMode;
    internal IEnumerable<Object3DRenderingMode> AvailableObject3DRenderingModes;
    internal Fields Fields;
    internal string DemolishedPhaseFieldType;
    internal string CreatedPhaseFieldType;
    internal string Title;
    internal bool IncludeNullDemolishedFeatures;
}
