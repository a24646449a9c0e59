using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.COGO;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// Stand-in for the native engine's traverse details (ITraverseDetails): it keeps the courses,
  /// the start and closing points and the adjustment settings a traverse hands it, and adjusts
  /// nothing, since the engine is not rebuilt here: ConstructAdjustedTraverse computes no course
  /// and gives no results.
  /// </summary>
  internal sealed class TraverseDetails
  {
    private readonly List<CourseDetails> _courses = new List<CourseDetails>();
    private double[] _startPoint;
    private double[] _closingPoint;

    internal ServiceContracts.esriTraverseClosureType eClosureType { get; set; }

    internal ServiceContracts.esriTraverseAdjustmentMethod eAdjustmentMethod { get; set; }

    internal double ClosingTolerance { get; set; }

    internal bool UseGroundToGridCorrections { get; set; }

    internal bool HasClosingPoint { get; set; }

    internal void AddCourse(CourseDetails course) => _courses.Add(course);

    internal void AddStartPoint(double x, double y, double z) => _startPoint = new[] { x, y, z };

    internal void AddClosingPoint(double x, double y, double z) => _closingPoint = new[] { x, y, z };

    internal bool ConstructAdjustedTraverse(TraverseDetails details, Map map, int linearUnitCode, int areaUnitCode) => false;

    internal int ComputedCourseCount() => 0;

    internal ComputedCourse GetComputedCourse(int index) => default;

    internal TraverseAdjustmentResults GetAdjustmentResults() => null;
  }
}
