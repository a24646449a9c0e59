/*
 * Models a utility network association between two elements. It checks the type and percent-along
 * on construction and exposes the values read-only. Public constructors build unsaved associations
 * with no network, so their ObjectID stays -1. The internal constructor also takes a network, an
 * object ID and a global ID, which lets ObjectID be looked up lazily through a native call.
 * Equality compares the type, percent-along, visibility, both elements, ObjectID and GlobalID, and
 * the operators route through it after handling nulls.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  public class Association : IEquatable<Association>
  {
    #region Variables

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly UtilityNetwork _utilityNetwork;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly AssociationType _type;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Element _fromElement;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Element _toElement;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isContentVisible;

    /// <summary>
    /// Not readonly, because the ObjectID getter caches a looked-up value here when it starts at
    /// -1.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private long _objectID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Guid _globalID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly double _percentAlong;

    #endregion Variables

    #region Constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Association(
      AssociationType type, Element fromElement, Element toElement, bool isContentVisible,
      long objectID, Guid globalID, double percentAlong, UtilityNetwork utilityNetwork)
    {
      // Only numeric type values 1 through 6 are accepted; a cast from 0 or 7 throws before the
      // element null checks run.
      if ((int)type < 1 || (int)type > 6)
      {
        throw new ArgumentOutOfRangeException(nameof(type));
      }

      GeodatabaseUtil.ThrowIfArgumentIsNull(fromElement, nameof (fromElement));
      GeodatabaseUtil.ThrowIfArgumentIsNull(toElement, nameof (toElement));
      ThrowIfAssociationTypeRequiresValidPercentAlong(type, percentAlong);
      _type = type;
      _fromElement = fromElement;
      _toElement = toElement;
      _isContentVisible = isContentVisible;
      _objectID = objectID;
      _globalID = globalID;
      _percentAlong = percentAlong;
      _utilityNetwork = utilityNetwork;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void ThrowIfAssociationTypeRequiresValidPercentAlong(AssociationType type, double percentAlong)
    {
      if (type != AssociationType.JunctionEdgeObjectConnectivityMidspan)
      {
        return;
      }

      // Both bounds are exclusive: 0.5 passes, while 0.0 and 1.0 throw. Other association types
      // return early above, so their percentAlong is stored as given.
      if (!(percentAlong > 0.0 && percentAlong < 1.0))
      {
        throw new ArgumentException(
          "JunctionEdgeObjectConnectivityMidspan AssociationType requires a percentAlong value greater than 0.0 and less than 1.0.");
      }
    }

    /// <summary>
    /// Creates an unsaved association with visibility false, ObjectID -1, an empty GlobalID,
    /// percent-along 0.0 and no network. With the midspan type this overload always throws, because
    /// 0.0 fails the percent-along check.
    /// </summary>
    public Association(AssociationType type, Element fromElement, Element toElement)
      : this(
        type, fromElement, toElement, false, -1L, Guid.Empty, 0.0, null)
    {
    }

    /// <summary>
    /// The overload for JunctionEdgeObjectConnectivityMidspan, where percentAlong must lie strictly
    /// between 0 and 1.
    /// </summary>
    public Association(AssociationType type, Element junction, Element edgeObject, double percentAlong)
      : this(type, junction, edgeObject, false, -1L, Guid.Empty, percentAlong, null)
    {
    }

    /// <summary>
    /// Only ContentVisible maps to true for IsContainmentVisible; any other visibility value stores
    /// false.
    /// </summary>
    public Association(
      AssociationType type, Element containerElement, Element contentElement,
      ContainmentVisibility containmentVisibility)
      : this(type, containerElement, contentElement,
        containmentVisibility == ContainmentVisibility.ContentVisible, -1L, Guid.Empty, 0.0, null)
    {
    }

    #endregion Constructors

    #region Public Properties

    public AssociationType Type => _type;

    public Element FromElement => _fromElement;

    public Element ToElement => _toElement;

    public bool IsContainmentVisible => _isContentVisible;

    public double PercentAlong => _percentAlong;

    public long ObjectID
    {
      get
      {
        // A value other than -1 was either given at construction or cached by an earlier lookup,
        // so no native call happens.
        if (_objectID != -1L)
        {
          return _objectID;
        }

        // Associations built through the public constructors have no network and keep returning
        // -1.
        if (_utilityNetwork != null)
        {
          try
          {
            _utilityNetwork.ValidateCall();
            // The B format wraps the GUID in braces, and ToUpper capitalizes its hex digits to
            // form the GLOBALID filter for the native lookup.
            var whereClause = $"GLOBALID = '{ _globalID.ToString("B").ToUpper()}'";
            // The result is cached in _objectID. If any step throws, the catch leaves -1 in place,
            // and the lookup runs again on the next read.
            _objectID = global::ArcGIS.Core.Internal.Interop.UtilityNetwork.UtilityNetwork_GetAssociationObjectID(_utilityNetwork.Handle, whereClause);
          }
          catch
          {/* Handle all exceptions silently, because ObjectID is only a helper variable */}
        }

        return _objectID;
      }
    }

    public Guid GlobalID => _globalID;

    #endregion Public Properties

    #region Object Overrides

    public virtual bool Equals(Association other)
    {
      if (other == null)
      {
        return false;
      }

      if (Type != other.Type)
      {
        return false;
      }

      // Percent-along values within 2.220446049250313e-16 (the double epsilon) of each other count
      // as equal, so tiny rounding differences do not break equality.
      if (Math.Abs(PercentAlong - other.PercentAlong) > 2.220446049250313e-16)
      {
        return false;
      }

      if (IsContainmentVisible != other.IsContainmentVisible)
      {
        return false;
      }

      if (!FromElement.Equals(other.FromElement))
      {
        return false;
      }

      if (!ToElement.Equals(other.ToElement))
      {
        return false;
      }

      // Reading ObjectID can trigger the native lookup on either side, so comparing two
      // network-backed associations may call into the network.
      if (ObjectID != other.ObjectID)
      {
        return false;
      }

      return GlobalID == other.GlobalID;
    }

    /// <summary>
    /// A non-Association argument casts to null and yields false.
    /// </summary>
    public override bool Equals(object obj) => Equals(obj as Association);

    /// <summary>
    /// Hashes only the two elements and the type, so associations that Equals treats as equal hash
    /// alike; the other fields only narrow equality further.
    /// </summary>
    public override int GetHashCode() =>
      FromElement.GetHashCode() * 17 +
      ToElement.GetHashCode() * 17 +
      Type.GetHashCode() * 17;

    /// <summary>
    /// If either side is null, object.Equals returns true only when both are null, which avoids
    /// calling Equals on a null instance.
    /// </summary>
    public static bool operator ==(Association association1, Association association2)
    {
      if (association1 is null || association2 is null)
      {
        return object.Equals(association1, association2);
      }

      return association1.Equals(association2);
    }

    public static bool operator !=(Association association1, Association association2)
    {
      if (association1 is null || association2 is null)
      {
        return !object.Equals(association1, association2);
      }

      return !association1.Equals(association2);
    }

    #endregion
  }
}
