/*
 * Groups a feature class's field names and types, Z flag, shape field name and extent in one
 * record.
 */
using System.Collections.Generic;

using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard;

internal record FeatureClassFieldInfo(IReadOnlyList<(string Name, FieldType Type)> Fields, bool HasZ, string ShapeFieldName, Envelope Extent);
