using System;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Enum for custom vertex symbol
  /// </summary>
  internal enum VertexSymbolType { RegularUnselected, RegularSelected, CurrentUnselected, CurrentSelected };
}
