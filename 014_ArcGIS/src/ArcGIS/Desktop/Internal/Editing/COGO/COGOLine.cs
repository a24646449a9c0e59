using System;

using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// Defines a line to be used in computing traverse results.
  /// </summary>
  public class COGOLine
  {
		// Fields
		// ======
		private double? _direction;
    private double? _deflectionAngle;
    private double? _distance;

    private double? _radius;
    private double? _arcLength;
    private double? _centralAngle;

    private COGOLineGeometryType _lineGeometryType;
    private BearingTypeEnum _chordBearingType;
    private CurveParameterEnum _curveParameter;

    // Constructor suitable for internal usage
    // ===============================
    internal COGOLine(double angle, double distance, bool isDirection)
    {
      // Direction and deflection angle share the angle parameter; isDirection picks which field stores it and
      // which error message is used.
      if (Double.IsNaN(angle))
      {
				if (isDirection)
					throw new ArgumentException("Direction cannot be double.NaN");
				else
					throw new ArgumentException("Deflection angle cannot be double.NaN");
			}
      if (Double.IsNaN(distance))
      {
        throw new ArgumentException("distance cannot be double.NaN");
      }
      // A zero-length course is rejected. Negative distances pass this check.
      if (distance == 0.0)
      {
        throw new ArgumentException("Distance cannot be 0");
      }

      _lineGeometryType = COGOLineGeometryType.Straight;

      if (isDirection)
        _direction = angle;
      else
        _deflectionAngle = angle;

      _distance = distance;
      // Straight lines still get default bearing and curve parameter values, so
      // GetCOGODefinitionType never reads unset fields.
      _chordBearingType = BearingTypeEnum.entranceTangentBearing;
      _curveParameter = CurveParameterEnum.arcLength;
    }

		/// <summary>
		/// Constructor suitable for internal usage
		/// </summary>
    internal COGOLine(CircularArcDefinition arcDefinition)
    {
			if (arcDefinition == null) {
				throw new ArgumentNullException("arcDefinition");
      }

      // Throws on an invalid definition. After this, exactly one direction and exactly one length
      // or angle parameter are present.
      arcDefinition.Validate(true);

      _lineGeometryType = COGOLineGeometryType.CircularArc;

      IsTangentCurve = false;

      // Radius.Value is safe here because Validate(true) has already thrown if no radius was
      // given.
      _radius = arcDefinition.Radius.Value;
      _chordBearingType = BearingTypeEnum.entranceTangentBearing;
      _curveParameter = CurveParameterEnum.arcLength;

      if (arcDefinition.HasChordDirection)
      {
        _direction = arcDefinition.ChordDirection.Value;
        _chordBearingType = BearingTypeEnum.chordBearing;
      }
      else if (arcDefinition.HasTangentDirection)
      {
        _direction = arcDefinition.TangentDirection.Value;
        _chordBearingType = BearingTypeEnum.entranceTangentBearing;
      }
      else if (arcDefinition.HasRadialDirection)
      {
        _direction = arcDefinition.RadialDirection.Value;
        _chordBearingType = BearingTypeEnum.entranceRadialBearing;
      }

      if (arcDefinition.HasArcLength)
      {
        _arcLength = arcDefinition.ArcLength.Value;
        _curveParameter = CurveParameterEnum.arcLength;
      }
      else if (arcDefinition.HasChordLength)
      {
        // A chord length is stored in _distance, the same field a straight line uses for its
        // distance. HasChordLength uses _curveParameter to tell the two apart.
        _distance = arcDefinition.ChordLength.Value;
        _curveParameter = CurveParameterEnum.chordLength;
      }
      else if (arcDefinition.HasCentralAngle)
      {
        _centralAngle = arcDefinition.CentralAngle.Value;
        _curveParameter = CurveParameterEnum.deltaAngle;
      }
    }

		/// <summary>
		/// Constructor suitable for internal usage
		/// </summary>
    internal COGOLine(TangentCurveDefinition tangentCurveDefinition)
    {
			if (tangentCurveDefinition == null) {
				throw new ArgumentNullException("tangentCurveDefinition");
      }
      tangentCurveDefinition.Validate(true);

      _lineGeometryType = COGOLineGeometryType.CircularArc;

      IsTangentCurve = true;

      _radius = tangentCurveDefinition.Radius.Value;
      // A tangent curve has no direction of its own, so _direction stays null and
      // HasTangentDirection returns false.
      _chordBearingType = BearingTypeEnum.entranceTangentBearing;
      _curveParameter = CurveParameterEnum.arcLength;

      if (tangentCurveDefinition.HasArcLength)
      {
        _arcLength = tangentCurveDefinition.ArcLength.Value;
        _curveParameter = CurveParameterEnum.arcLength;
      }
      else if (tangentCurveDefinition.HasChordLength)
      {
        _distance = tangentCurveDefinition.ChordLength.Value;
        _curveParameter = CurveParameterEnum.chordLength;
      }
      else if (tangentCurveDefinition.HasCentralAngle)
      {
        _centralAngle = tangentCurveDefinition.CentralAngle.Value;
        _curveParameter = CurveParameterEnum.deltaAngle;
      }
    }

    /// <summary>
    /// Gets the direction. Must be null if DeflectionAngle is provided.
    /// </summary>
    public double? Direction
    {
      get
      {
        return _direction;
      }
    }

    internal bool HasDirection
    {
      get
      {
        if (Direction.HasValue)
          return !Double.IsNaN(Direction.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the direction is a chord bearing.
    /// </summary>
    /// <value>
    ///   <c>true</c> if HasChordDirection; otherwise, <c>false</c>.
    /// </value>
    public bool HasChordDirection
    {
      get
      {
        // The three direction flags are mutually exclusive because _chordBearingType holds only
        // one kind, and all three are false for straight lines.
        return IsCircularArc && _chordBearingType == BearingTypeEnum.chordBearing && HasDirection;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the direction is a tangent bearing.
    /// </summary>
    /// <value>
    ///   <c>true</c> if HasTangentDirection; otherwise, <c>false</c>.
    /// </value>
    public bool HasTangentDirection
    {
      get
      {
        return IsCircularArc && _chordBearingType == BearingTypeEnum.entranceTangentBearing && HasDirection;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the direction is a radial bearing.
    /// </summary>
    /// <value>
    ///   <c>true</c> if HasRadialDirection; otherwise, <c>false</c>.
    /// </value>
    public bool HasRadialDirection
    {
      get
      {
        return IsCircularArc && _chordBearingType == BearingTypeEnum.entranceRadialBearing && HasDirection;
      }
    }

    /// <summary>
    /// Gets the deflection angle. Must be null if Direction is provided.
    /// </summary>
    public double? DeflectionAngle
    {
      get
      {
        return _deflectionAngle;
      }
    }

    internal bool HasDeflectionAngle
    {
      get
      {
        if (DeflectionAngle.HasValue)
          return !Double.IsNaN(DeflectionAngle.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    public double? Distance
    {
      get
      {
        return _distance;
      }
    }

    internal bool HasDistance
    {
      get
      {
        if (Distance.HasValue)
          return !Double.IsNaN(Distance.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the distance is a chord length.
    /// </summary>
    /// <value>
    ///   <c>true</c> if HasChordLength; otherwise, <c>false</c>.
    /// </value>
    public bool HasChordLength
    {
      get
      {
        return _curveParameter == CurveParameterEnum.chordLength && HasDistance;
      }
    }

    /// <summary>
    /// Gets the radius value.
    /// </summary>
    public double? Radius
    {
      get
      {
        return _radius;
      }
    }

    internal bool HasRadius
    {
      get
      {
        if (Radius.HasValue)
          return !Double.IsNaN(Radius.Value);
        else
          return false;
      }
    }
    /// <summary>
    /// Gets the arc length value.
    /// </summary>
    public double? ArcLength
    {
      get
      {
        return _arcLength;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the distance is an arc length.
    /// </summary>
    /// <value>
    ///   <c>true</c> if HasArcLength; otherwise, <c>false</c>.
    /// </value>
    public bool HasArcLength
    {
      get
      {
        if (ArcLength.HasValue)
          return !Double.IsNaN(ArcLength.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// Gets the the central angle value.
    /// </summary>
    public double? CentralAngle
    {
      get
      {
        return _centralAngle;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the line has a central angle.
    /// </summary>
    /// <value>
    ///   <c>true</c> if HasCentralAngle; otherwise, <c>false</c>.
    /// </value>
    public bool HasCentralAngle
    {
      get
      {
        if (CentralAngle.HasValue)
          return !Double.IsNaN(CentralAngle.Value);
        else
          return false;
      }
    }

    /// <summary>
    /// The  COGO line geometry type; i.e. Straight, Circular Arc or Spiral
    /// </summary>
    public COGOLineGeometryType COGOLineGeometryType
    {
      get
      {
        return _lineGeometryType;
      }
    }

    /// <summary>
    /// Checks whether the line is a circular arc.
    /// </summary>
    public bool IsCircularArc
    {
      get
      {
				return this.COGOLineGeometryType == COGOLineGeometryType.CircularArc;
			}
		}

    /// <summary>
    /// Checks whether the line is a straight line.
    /// </summary>
    public bool IsStraightLine
    {
      get
      {
				return this.COGOLineGeometryType == COGOLineGeometryType.Straight;
			}
		}

    /// <summary>
    /// Checks whether the line is a spiral.
    /// </summary>
    public bool IsClothoidSpiral
    {
      get
      {
				return this.COGOLineGeometryType == COGOLineGeometryType.ClothoidSpiral;
			}
		}

    public bool IsTangentCurve
    {
      get;
      internal set;
    }

    #region Internal use methods
    internal double DirectionPolarRadians
    {
      get
      {
				// The stored direction is a north azimuth in decimal degrees; it is converted to
				// polar form for computation. NaN is returned when no direction is set.
				return HasDirection == false ? Double.NaN : TraverseUtils.NorthAzimuthDecimalDegreesToPolarRadians(Direction.Value);
			}
		}
    internal double DirectionPolarDecimalDegrees
    {
      get
      {
				return HasDirection == false ? Double.NaN : TraverseUtils.NorthAzimuthDecimalDegreesToPolarDecimalDegrees(Direction.Value);
			}
		}

    internal double CentralAnglePolarRadians
    {
      get
      {
				return HasCentralAngle == false ? Double.NaN : TraverseUtils.PolarDecimalDegreesToPolarRadians(CentralAngle.Value);
			}
		}
    internal double CentralAnglePolarDecimalDegrees
    {
      get
      {
				return HasCentralAngle == false ? Double.NaN : CentralAngle.Value;
			}
		}

    internal double DeflectionAnglePolarRadians
    {
      get
      {
				return HasDeflectionAngle == false ? Double.NaN : TraverseUtils.PolarDecimalDegreesToPolarRadians(DeflectionAngle.Value);
			}
		}
    internal double DeflectionAnglePolarDecimalDegrees
    {
      get
      {
				// The deflection angle is returned without conversion, unlike the direction, which
				// goes through the north azimuth conversion.
				return HasDeflectionAngle == false ? Double.NaN : DeflectionAngle.Value;
			}
		}

    /// <summary>
    /// Neither a tangent curve nor a deflection angle can start a traverse, because both are
    /// defined relative to a previous course.
    /// </summary>
    internal bool CanBeFirstCourseInTraverse()
    {
      if (IsTangentCurve)
        return false;
      if (HasDeflectionAngle)
        return false;
      return true;
    }

    internal CircularArcDefinition ToCircularArcDefinition()
    {
			if (this.COGOLineGeometryType != COGOLineGeometryType.CircularArc)
				return null;
      if (IsTangentCurve)
        return null;

      CircularArcDefinition arcDefinition = new CircularArcDefinition();
      arcDefinition.Radius = _radius;
      arcDefinition.ArcLength = _arcLength;
      // _distance holds the chord length only for arcs defined by chord length; otherwise it is
      // null for arcs.
      arcDefinition.ChordLength = _distance;
      arcDefinition.CentralAngle = _centralAngle;

      if (HasChordDirection)
      {
        arcDefinition.ChordDirection = _direction;
      }
      else if (HasTangentDirection)
      {
        arcDefinition.TangentDirection = _direction;
      }
      else if (HasRadialDirection)
      {
        arcDefinition.RadialDirection = _direction;
      }

      return arcDefinition;
    }

    internal TangentCurveDefinition ToTangentCurveDefinition()
    {
			if (this.COGOLineGeometryType != COGOLineGeometryType.CircularArc)
				return null;
      if (!IsTangentCurve)
        return null;

      TangentCurveDefinition tangentCurveDefinition = new TangentCurveDefinition();
      tangentCurveDefinition.Radius = _radius;
      tangentCurveDefinition.ArcLength = _arcLength;
      tangentCurveDefinition.ChordLength = _distance;
      tangentCurveDefinition.CentralAngle = _centralAngle;
      return tangentCurveDefinition;
    }

    internal ServiceContracts.esriCOGODefinitionType GetCOGODefinitionType()
    {
      if (IsStraightLine)
        return ServiceContracts.esriCOGODefinitionType.esriCOGODirectionDistance;
      else if (IsCircularArc)
      {
        return TraverseUtils.GetCOGODefinitionType(_chordBearingType, _curveParameter);
      }
      return ServiceContracts.esriCOGODefinitionType.esriCOGODirectionDistance;
    }

    /// <summary>
    /// Rebuilds through the constructors, so the copy is checked again, shares no state with the
    /// source, and keeps the same direction-or-deflection choice. Spirals return null.
    /// </summary>
    internal COGOLine Clone()
    {
      if (this.COGOLineGeometryType == COGOLineGeometryType.Straight)
      {
        if (HasDeflectionAngle)
          return new COGOLine(DeflectionAngle.Value, Distance.Value, false);
        else
          return new COGOLine(Direction.Value, Distance.Value, true);
      }
      else if (this.COGOLineGeometryType == COGOLineGeometryType.CircularArc)
      {
        if (IsTangentCurve)
        {
          TangentCurveDefinition tangentCurveDefinition = ToTangentCurveDefinition();
          if (tangentCurveDefinition.IsValid())
            return new COGOLine(tangentCurveDefinition);
          else
            throw new ArgumentException("Cannot clone the COGOLine. The tangent curve definition is invalid.");
        }
        else
        {
          CircularArcDefinition arcDefinition = ToCircularArcDefinition();
          if (arcDefinition.IsValid())
            return new COGOLine(arcDefinition);
          else
            throw new ArgumentException("Cannot clone the COGOLine. The circular arc definition is invalid.");
        }
      }
      return null;
    }
    #endregion
  }
}
