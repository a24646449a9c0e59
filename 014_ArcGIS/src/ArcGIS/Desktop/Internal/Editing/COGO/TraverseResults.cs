using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// Store the traverse closure results.
  /// </summary>
  public class TraverseClosure
  {
    internal TraverseClosure(double miscloseX, double miscloseY, double miscloseDistance, double miscloseDirection, double miscloseRatio, double calculatedArea)
    {
      MiscloseX = miscloseX;
      MiscloseY = miscloseY;
      MiscloseDistance = miscloseDistance;
      MiscloseDirection = miscloseDirection;
      MiscloseRatio = miscloseRatio;
      CalculatedArea = calculatedArea;
    }

		/// <summary>
		/// Starts at 100000.0 and is not set by the constructor; only internal code can change it.
		/// </summary>
		public double RelativeError { get; internal set; } = 100000.0;

		/// <summary>
		/// Gets the misclose direction in decimal degrees in the NorthAzimuth format.
		/// </summary>
		/// <remarks>
		/// The misclose direction points to the calculated traverse closure point from the starting/known
		/// point of the traverse. 
		/// </remarks>
		public double MiscloseDirection { get; internal set; }

		/// <summary>
		/// Gets the misclose distance in user units.
		/// </summary>
		public double MiscloseDistance { get; internal set; }

		/// <summary>
		/// Misclose in user units but in the direction of X
		/// </summary>
		public double MiscloseX { get; internal set; }

		/// <summary>
		/// Misclose in user units but in the direction of Y
		/// </summary>
		public double MiscloseY { get; internal set; }

		/// <summary>
		/// Gets the misclose ratio.
		/// </summary>
		public double MiscloseRatio { get; internal set; }

		/// <summary>
		/// Gets the calculated area of the traverse.
		/// </summary>
		public double CalculatedArea { get; internal set; }
	}

  /// <summary>
  /// One course of the adjusted traverse, holding the adjusted values and residuals copied from a
  /// ComputedCourse. Directions are stored in polar decimal degrees.
  /// </summary>
  public class AdjustedCourse
  {
    // Fields
    // =========
    private double _residualDirection;
    private double _residualDistance;
    private double _adjustedDirection;
    private double _adjustedDistance;

    internal AdjustedCourse(ComputedCourse computedCourse)
    {
      _adjustedDirection = computedCourse.adjustedDirection;
      _adjustedDistance = computedCourse.adjustedDistance;
      _residualDirection = computedCourse.residualAngle;
      _residualDistance = computedCourse.residualDistance;
    }

    internal double AdjustedDirectionPolarDecimalDegrees
    {
      get
      {
        return _adjustedDirection;
      }
    }

    internal double ResidualDirectionPolarDecimalDegrees
    {
      get
      {
        return _residualDirection;
      }
    }
    internal double DirectionPolarDecimalDegrees
    {
      get
      {
				// The unadjusted direction is found by adding the residual back to the adjusted
				// direction. Example: 45.0 adjusted plus a residual of 0.01 gives 45.01, in polar
				// degrees.
				return _adjustedDirection + _residualDirection;
      }
    }

    public double AdjustedDirection
    {
      get
      {
				return TraverseUtils.PolarDecimalDegreesToNorthAzimuthDecimalDegrees(_adjustedDirection);
			}
		}

    public double AdjustedDistance
    {
      get
      {
				return _adjustedDistance;
      }
    }

    public double ResidualDirection
    {
      get
      {
				// The residual is returned in polar degrees without north azimuth conversion,
				// unlike AdjustedDirection and Direction.
				return ResidualDirectionPolarDecimalDegrees;
      }
    }

    public double ResidualDistance
    {
      get
      {
				return _residualDistance;
			}
		}

		/// <summary>
		/// Gets the adjusted direction of this course (in decimal degrees in the North Azimuth format).
		/// </summary>
    public double Direction
    {
      get
      {
				return TraverseUtils.PolarDecimalDegreesToNorthAzimuthDecimalDegrees(DirectionPolarDecimalDegrees);
			}
		}

		/// <summary>
		/// Gets the adjusted distance of this course.
		/// </summary>
    public double Distance
    {
      get
      {
				// The distance adds the residual, as Direction adds its residual. Example:
				// an adjusted distance of 100.0 with a residual of 0.02 gives 100.02.
				return this.AdjustedDistance + this.ResidualDistance;
			}
		}
	}

	/// <summary>
	/// A collection of computed courses (adjusted traverse) 
	/// </summary>
	public class TraverseAdjustmentResults
  {
    List<ComputedCourse> _courses;
    private double _startX;
    private double _startY;
    private double _startZ;
    private List<AdjustedCourse> _adjustedCourses;
    private TraverseClosure _closure;

    internal TraverseAdjustmentResults()
    {
      _courses = new List<ComputedCourse>();
    }

    internal void AddComputedCourse(ComputedCourse course)
    {
      _courses.Add(course);
    }

    internal void SetStartPt(double x, double y, double z)
    {
      _startX = x;
      _startY = y;
      _startZ = z;
    }

    /// <summary>
    /// Gets the adjusted coordinates.
    /// </summary>
    /// <value>
    /// The adjusted coordinates (including the starting point).
    /// </value>
    public IReadOnlyList<Coordinate3D> AdjustedCoordinates
    {
      get
      {
        List<ArcGIS.Core.Geometry.Coordinate3D> retList = new List<ArcGIS.Core.Geometry.Coordinate3D>();
        // The start point comes first, so the list always has one more entry than there are
        // courses. With no courses it holds only the start point, which is (0,0,0) if SetStartPt
        // was never called.
        retList.Add(new Coordinate3D(_startX, _startY, _startZ));
        foreach (ComputedCourse course in _courses)
        {
          retList.Add(new Coordinate3D(course.endX, course.endY, course.endZ));
        }
        return retList;
      }
    }

    /// <summary>
    /// Gets the adjusted courses.
    /// </summary>
    /// <value>
    /// The adjusted courses.
    /// </value>
    public IReadOnlyList<AdjustedCourse> AdjustedCourses
    {
      get
      {
        // Built on first access and then cached. Courses added afterwards through
        // AddComputedCourse do not show up in this list.
        if (_adjustedCourses == null)
          BuildAdjustedCourses();

        return _adjustedCourses;
      }
    }

    private void BuildAdjustedCourses()
    {
      _adjustedCourses = new List<AdjustedCourse>();
      foreach (ComputedCourse cc in _courses)
      {
        _adjustedCourses.Add(new AdjustedCourse(cc));
      }
    }

    /// <summary>
    /// Gets the directional residuals.
    /// </summary>
    /// <value>
    /// The directional residuals.
    /// </value>
    public IReadOnlyList<double> DirectionalResiduals
    {
      get
      {
        // Built from the cached AdjustedCourses, so the residual lists have the same order, length
        // and staleness as that cache.
        return this.AdjustedCourses.Select(c => c.ResidualDirection).ToList();
      }
    }

    /// <summary>
    /// Gets the distance residuals.
    /// </summary>
    /// <value>
    /// The distance residuals.
    /// </value>
    public IReadOnlyList<double> DistanceResiduals
    {
      get
      {
        return this.AdjustedCourses.Select(c => c.ResidualDistance).ToList();
      }
    }

    internal void AddMisclosure(double miscloseX, double miscloseY, double miscloseDistance, double miscloseDirection, double miscloseRatio, double calculatedArea)
    {
			_closure = null;
			// A new call replaces the previous closure. TraverseClosure stays null until this
			// method has been called.
			_closure = new TraverseClosure(miscloseX, miscloseY, miscloseDistance, miscloseDirection, miscloseRatio, calculatedArea);
    }

    /// <summary>
    /// Gets the traverse closure. Specifies the closure error of the traverse adjustment.
    /// </summary>
    /// <value>
    /// The traverse closure.
    /// </value>
    public TraverseClosure TraverseClosure
    {
      get
      {
        return _closure;
      }
    }
  }
}
