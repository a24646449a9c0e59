using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using System;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// Calculates and represents a forward calculated course in a traverse.
  /// </summary>
  public class Course
  {
    // Fields
    // ======
    private COGOLine _cogoLine;

    // Constructors
    // ============
    internal Course(COGOLine cogoLine)
    {
			if (cogoLine == null) {
				throw new ArgumentNullException("cogoLine");
      }

      // Clones the line so later changes to the caller's COGOLine cannot affect this course.
      _cogoLine = cogoLine.Clone();
      this.UID = Guid.NewGuid();
    }

    /// <summary>
    /// These start as NaN and are set later by the traverse computation; until then, the public
    /// tangent directions are computed from NaN.
    /// </summary>
    internal double EntranceTangentDirectionInternal { get; set; } = Double.NaN;
    internal double ExitTangentDirectionInternal { get; set; } = Double.NaN;

    // Internal properties
    // ============
    internal Guid UID { get; private set; }
    internal COGOLine COGOLine
    {
      get
      {
        return _cogoLine;
      }
    }

    // Methods
    // ============

    internal CourseDetails ToCourseDetails()
    {
      CourseDetails courseInfo;
      courseInfo = new CourseDetails();
      bool isMinor = true;
      bool isCCW = false;

      double bearing = _cogoLine.DirectionPolarDecimalDegrees;
      if (_cogoLine.HasDeflectionAngle)
      {
        // A deflection angle replaces the bearing and is passed in radians, while a direction is
        // passed in polar decimal degrees.
        bearing = _cogoLine.DeflectionAnglePolarRadians;
      }

      if (_cogoLine.IsStraightLine)
      {
        courseInfo.eCogoDefinitionType = _cogoLine.GetCOGODefinitionType();
        courseInfo.bearing = bearing;
        courseInfo.lengthParameter = _cogoLine.Distance.Value;
        courseInfo.deflection = 0.0;
        courseInfo.radius = 0.0;
        courseInfo.isTangentCurve = false;
        courseInfo.isMinor = isMinor;
        courseInfo.isCCW = isCCW;
        courseInfo.eAzimuthType = ServiceContracts.esriAzimuthType.esriAzimuthTypeGrid;
      }
      else if (_cogoLine.IsCircularArc)
      {
        // A negative radius marks a counter-clockwise arc.
        if (_cogoLine.Radius < 0.0)
        {
          isCCW = true;
        }
        double lenParm = 0.0;
        if (_cogoLine.HasChordLength)
        {
          // A negative chord length marks a major arc (isMinor false). In every other case the arc
          // is treated as minor.
          isMinor = _cogoLine.Distance >= 0.0;
          lenParm = _cogoLine.Distance.Value;
        }
        else if (_cogoLine.HasArcLength)
        {
          lenParm = _cogoLine.ArcLength.Value;
        }

        courseInfo.eCogoDefinitionType = _cogoLine.GetCOGODefinitionType();
        
        courseInfo.bearing = bearing;
        
        courseInfo.lengthParameter = lenParm;
        
        // Computing the deflection is correct if it is a centralAngle.
        // If it is not a central angle, it will be calculated in COGOTranslator.cs (when calling ToSegment).
        courseInfo.deflection = _cogoLine.HasCentralAngle ? _cogoLine.CentralAnglePolarDecimalDegrees : 0.0;

        courseInfo.radius = _cogoLine.Radius.Value;
        courseInfo.isMinor = isMinor;
        courseInfo.isCCW = isCCW;

        courseInfo.eAzimuthType = ServiceContracts.esriAzimuthType.esriAzimuthTypeGrid;
        courseInfo.isTangentCurve = _cogoLine.IsTangentCurve;
      }
      return courseInfo;
    }

		/// <summary>
		/// Gets the start tangent direction of this course (in decimal degrees in the North Azimuth format).
		/// </summary>
		public double EntranceTangentDirection
    {
      get
      {
        return TraverseUtils.PolarDecimalDegreesToNorthAzimuthDecimalDegrees(EntranceTangentDirectionInternal);
      }
    }

		/// <summary>
		/// Gets the end tangent direction of this course (in decimal degrees in the North Azimuth format).
		/// </summary>
		public double ExitTangentDirection
    {
      get
      {
        return TraverseUtils.PolarDecimalDegreesToNorthAzimuthDecimalDegrees(ExitTangentDirectionInternal);
      }
    }
  }
}
