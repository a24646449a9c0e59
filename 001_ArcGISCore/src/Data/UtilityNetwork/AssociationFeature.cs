/*
 * Extends an association with a required geometry. The internal constructor passes the base fields
 * through with a percent-along of 0.0. Equality also requires the other object to be an
 * AssociationFeature with an equal shape before the base comparison runs, and the hash code
 * multiplies the shape's hash into the base hash.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  public sealed class AssociationFeature : Association
  {
    #region Variables

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ArcGIS.Core.Geometry.Geometry _shape;

    #endregion Variables

    #region Constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssociationFeature(
      AssociationType type, Element fromElement, Element toElement, bool isContentVisible,
      long objectID, Guid globalID, ArcGIS.Core.Geometry.Geometry shape, UtilityNetwork utilityNetwork)
      : base(
        type, fromElement, toElement, isContentVisible, objectID, globalID, 0.0, utilityNetwork)
    {
      // The base constructor runs first, and because percent-along is fixed at 0.0 it throws for
      // the midspan type before this shape check is reached.
      GeodatabaseUtil.ThrowIfArgumentIsNull(shape, nameof (shape));
      _shape = shape;
    }

    #endregion Constructors

    #region Public Methods

    public ArcGIS.Core.Geometry.Geometry Shape => _shape;

    #endregion Public Methods

    #region Object Overrides

    public override bool Equals(Association other)
    {
      // A plain Association, or null, fails this type test, so it is never equal to a feature.
      if (!(other is AssociationFeature associationFeature))
      {
        return false;
      }

      if (!Shape.Equals((object)associationFeature.Shape))
      {
        return false;
      }

      return base.Equals(other);
    }

    public override bool Equals(object obj) => Equals(obj as AssociationFeature);

    public override int GetHashCode() => Shape.GetHashCode() * base.GetHashCode();

    #endregion
  }
}
