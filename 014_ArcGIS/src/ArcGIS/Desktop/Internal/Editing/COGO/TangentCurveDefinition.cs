using System;

namespace ArcGIS.Desktop.Internal.Editing.COGO
{
  /// <summary>
  /// A definition of a tangent curve. You need to define the radius and one of the following: arc
  /// length, chord length or cental angle. 
  /// </summary>
  public class TangentCurveDefinition : BaseCurveDefinition
  {

    /// <summary>
    /// Initializes a new instance of the TangentCurveDefinition
    /// </summary>
    public TangentCurveDefinition()
      : base()
    {
    }

    /// <summary>
    /// checks if the computed COGO line construction is valid
    /// </summary>
    public bool IsValid()
    {
      Validate(false);
      return _isValid;
    }

    /// <summary>
    /// Validates radius, arc lenth/chord length/cental angle parameters to see
    /// if the requirements are met depending on what is going to be done with the object
    /// </summary>
    internal void Validate(bool throwExceptions)
    {
      // The same pattern as the arc validation, without the direction rule, because a tangent
      // curve takes its direction from the course before it.
      _isValid = true;
      if (!HasRadius)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Radius");
      }

      // Exactly one of arc length, chord length or central angle must be supplied alongside the
      // radius.
      int numOfAngleParams = 0;
      if (HasArcLength)
      {
        numOfAngleParams++;
      }
      if (HasChordLength)
      {
        numOfAngleParams++;
      }
      if (HasCentralAngle)
      {
        numOfAngleParams++;
      }
      if (numOfAngleParams == 0)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Missing ArcLength, ChordLength or CentralAngle");
      }
      else if (numOfAngleParams > 1)
      {
        _isValid = false;
        if (throwExceptions)
          throw new ArgumentException("Must have only one ArcLength, ChordLength or CentralAngle");
      }
    }
  }
}
