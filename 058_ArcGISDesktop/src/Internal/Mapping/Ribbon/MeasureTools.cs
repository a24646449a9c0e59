namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  /// <summary>Measures the length of a path drawn on the view.</summary>
  internal class MeasureDistanceTool : MeasureTool { }

  /// <summary>Measures the area and perimeter of a polygon drawn on the view.</summary>
  internal class MeasureAreaTool : MeasureTool { }

  /// <summary>Measures the feature clicked on the view (length, perimeter and area, or location).</summary>
  internal class MeasureFeaturesTool : MeasureTool { }

  /// <summary>Measures the vertical distance between two points of a 3D view.</summary>
  internal class MeasureVerticalTool : MeasureTool { }

  /// <summary>Measures the length of a path along the ground of the view.</summary>
  internal class MeasureTerrainDistanceTool : MeasureTool { }
}
