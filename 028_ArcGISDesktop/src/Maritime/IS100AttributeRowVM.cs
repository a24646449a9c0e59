/*
 * Exposes the attribute group behind an S-100 attribute row view model.
 */
using ArcGIS.Desktop.Maritime.S101;
using ArcGIS.Desktop.Maritime.ViewModels;
using AttributeGroup = ArcGIS.Desktop.Internal.Maritime.AttributeGroup;

namespace ArcGIS.Desktop.Maritime
{
    interface IS100AttributeRowVM
    {
        AttributeGroup AttributeGroup { get; }
    }
}
