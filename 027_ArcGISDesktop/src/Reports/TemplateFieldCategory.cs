/*
 * Sorts template fields as any, text, numeric, date or explicit.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Reports
{
    public enum TemplateFieldCategory
    {
        Any,
        Text,
        Numeric,
        Date,
        Explicit
    }
}
