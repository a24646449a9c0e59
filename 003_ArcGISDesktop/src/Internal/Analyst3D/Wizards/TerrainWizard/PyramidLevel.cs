/*
 * Immutable record pairing a window size or z tolerance with a scale denominator; equality
 * compares both values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
    internal record PyramidLevel(double WindowSizeOrZTolerance, int ScaleDenominator)
    {
    }
}
