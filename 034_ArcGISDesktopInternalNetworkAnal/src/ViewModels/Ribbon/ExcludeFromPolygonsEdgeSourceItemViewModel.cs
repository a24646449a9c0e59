/*
 * Wraps one named edge source as a toggle item for polygon exclusion. The factory returns null for
 * a source with no name or a non-edge type, and passes the rest to the constructor. The
 * constructor stores the element type as an esriNetworkElementType shifted by OffsetToInternal,
 * and ElementType reverses that shift.
 */
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

public sealed class ExcludeFromPolygonsEdgeSourceItemViewModel : NamedToggleItemViewModelBase
{
    internal ExcludeFromPolygonsEdgeSourceItemViewModel(string sourceName, NDElementType elementType, bool? isActive, bool isReadOnly) :
        base(sourceName, isActive, isReadOnly)
    {
        // Convert.ToInt32 reads the enum's underlying value and adds the offset of -1; an
        // underlying value of 2, for example, is stored as 1.
        InternalElementType = (esriNetworkElementType)(Convert.ToInt32(elementType) + OffsetToInternal);
    }

    internal static ExcludeFromPolygonsEdgeSourceItemViewModel ExcludeFromPolygonsEdgeSourceItemViewModelFactory(NDXBasicSource ndxBasicSource, bool? isActive, bool isReadOnly)
    {
        if (string.IsNullOrEmpty(ndxBasicSource.Name) || ndxBasicSource.ElementType != NDElementType.Edge)
        {
            //'tunnel' should not be issued as it is not a fundamental element type.
            return null;
        }

        return new ExcludeFromPolygonsEdgeSourceItemViewModel(ndxBasicSource.Name, ndxBasicSource.ElementType, isActive, isReadOnly);
    }

    private static int OffsetToInternal => -1;
    public esriNetworkElementType InternalElementType { get; set; }
    internal NDElementType ElementType
    {
        // Subtracting the -1 offset adds 1 back, so ElementType returns the same NDElementType
        // that was passed to the constructor.
        get => (NDElementType)((int)InternalElementType - OffsetToInternal);
    }
}
