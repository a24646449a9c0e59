/*
 * Keeps value snapshots of a line-of-sight analysis and a threat-dome analysis. OperationType
 * compares a snapshot with another item of the same kind and classifies what differs. UpdateValue
 * copies the other item's values into this one. An item of the other kind yields WrongItemType
 * from OperationType and is ignored by UpdateValue.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  internal abstract class InteractiveAnalysisItem
  {
    public abstract InteractiveAnalysisOperationType OperationType(InteractiveAnalysisItem item);
    public abstract void UpdateValue(InteractiveAnalysisItem item);
  }

  internal class LineOfSightValues : InteractiveAnalysisItem
  {
    private ArcGIS.Desktop.Internal.DesktopService.WKSPointZ _startPosition;
    /// <summary>
    /// A flat list of target coordinates, three values per target, in X, Y, Z order, as the
    /// modulo-3 test in OperationType reads it.
    /// </summary>
    private List<double> _endPositions = new List<double>();
    private double _minDistance;
    private double _maxDistance;

    public LineOfSightValues(ArcGIS.Desktop.Internal.DesktopService.WKSPointZ startPosition, double[] endPositions, double minDistance, double maxDistance)
    {
      // Copied field by field into this object's own point.
      _startPosition.X = startPosition.X;
      _startPosition.Y = startPosition.Y;
      _startPosition.Z = startPosition.Z;
      if (endPositions != null)
        _endPositions.AddRange(endPositions);
      _minDistance = minDistance;
      _maxDistance = maxDistance;
    }

    /// <summary>
    /// Checks run in order. A start XY change wins over a start Z change. A distance change after a
    /// position change becomes Multiple, which returns at once. Otherwise a changed minimum wins
    /// over a changed maximum. A different end-position count then returns Add or Delete, even
    /// after an earlier position or distance result.
    /// </summary>
    public override InteractiveAnalysisOperationType OperationType(InteractiveAnalysisItem item)
    {
      InteractiveAnalysisOperationType retVal = InteractiveAnalysisOperationType.None;
      if (!(item is LineOfSightValues))
        return InteractiveAnalysisOperationType.WrongItemType;

      var loSItem = item as LineOfSightValues;
      if (loSItem.StartPositionX != StartPositionX || loSItem.StartPositionY != StartPositionY)
        retVal = InteractiveAnalysisOperationType.PositionXY;
      if (loSItem.StartPositionZ != StartPositionZ && retVal == InteractiveAnalysisOperationType.None)
        retVal = InteractiveAnalysisOperationType.PositionZ;
      if (loSItem.MinDistance != MinDistance || loSItem.MaxDistance != MaxDistance)
      {
        if (retVal != InteractiveAnalysisOperationType.None)
          retVal = InteractiveAnalysisOperationType.Multiple;
        else
          retVal = loSItem.MinDistance != MinDistance ? InteractiveAnalysisOperationType.MinDistance : InteractiveAnalysisOperationType.MaxDistance;
      }
      if (retVal == InteractiveAnalysisOperationType.Multiple)
        return retVal;
      if (loSItem.EndPositions.Count != EndPositions.Count)
      {
        if (loSItem.EndPositions.Count > EndPositions.Count)
          return InteractiveAnalysisOperationType.Add;
        else
          return InteractiveAnalysisOperationType.Delete;
      }
      // The counts are equal at this point, so indexing the other list is in range.
      if (_endPositions.Count > 0)
      {
        var existingEndPositions = loSItem.EndPositions;
        for (int i = 0; i < _endPositions.Count; i++)
        {
          if (_endPositions[i] != existingEndPositions[i])
          {
            // Index 5, the third value of the second target, gives TargetZ. Index 3 gives
            // TargetXY.
            var operationType = i % 3 == 2 ? InteractiveAnalysisOperationType.TargetZ : InteractiveAnalysisOperationType.TargetXY;
            // Repeats of the same kind keep the result. Mixing target Z and target XY returns
            // TargetXY. A target change after a start or distance change returns Multiple.
            if ((retVal == InteractiveAnalysisOperationType.None) || (retVal == operationType))
              retVal = operationType;
            else
              return (retVal == InteractiveAnalysisOperationType.TargetXY || retVal == InteractiveAnalysisOperationType.TargetZ) ?
                InteractiveAnalysisOperationType.TargetXY : InteractiveAnalysisOperationType.Multiple;
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// The end positions are replaced as a whole, so the count may change.
    /// </summary>
    public override void UpdateValue(InteractiveAnalysisItem item)
    {
      var otherItem = item as LineOfSightValues;
      if (otherItem == null)
        return;
      _startPosition.X = otherItem.StartPositionX;
      _startPosition.Y = otherItem.StartPositionY;
      _startPosition.Z = otherItem.StartPositionZ;
      _endPositions.Clear();
      _endPositions.AddRange(otherItem.EndPositions);
      _minDistance = otherItem.MinDistance;
      _maxDistance = otherItem.MaxDistance;
    }

    public ArcGIS.Desktop.Internal.DesktopService.WKSPointZ StartPosition
    {
      get { return _startPosition; }
    }
    public double StartPositionX
    {
      get { return _startPosition.X; }
    }
    public double StartPositionY
    {
      get { return _startPosition.Y; }
    }
    public double StartPositionZ
    {
      get { return _startPosition.Z; }
    }

    /// <summary>
    /// Returns the internal list itself, so it reflects later UpdateValue calls.
    /// </summary>
    public IReadOnlyList<double> EndPositions
    {
      get { return _endPositions; }
    }
    public double MinDistance
    {
      get { return _minDistance; }
    }
    public double MaxDistance
    {
      get { return _maxDistance; }
    }
  }

  /// <summary>
  /// Follows the same comparison rules as LineOfSightValues, but for a single position with no
  /// targets.
  /// </summary>
  internal class ThreatDomeValues : InteractiveAnalysisItem
  {
    private ArcGIS.Desktop.Internal.DesktopService.WKSPointZ _position;
    private double _minDistance;
    private double _maxDistance;

    public ThreatDomeValues(ArcGIS.Desktop.Internal.DesktopService.WKSPointZ position, double minDistance, double maxDistance)
    {
      _position.X = position.X;
      _position.Y = position.Y;
      _position.Z = position.Z;
      _minDistance = minDistance;
      _maxDistance = maxDistance;
    }

    public override InteractiveAnalysisOperationType OperationType(InteractiveAnalysisItem item)
    {
      InteractiveAnalysisOperationType retVal = InteractiveAnalysisOperationType.None;
      if (!(item is ThreatDomeValues))
        return InteractiveAnalysisOperationType.WrongItemType;

      var otherItem = item as ThreatDomeValues;
      if (otherItem.PositionX != PositionX || otherItem.PositionY != PositionY)
        retVal = InteractiveAnalysisOperationType.PositionXY;
      if (otherItem.PositionZ != PositionZ && retVal == InteractiveAnalysisOperationType.None)
        retVal = InteractiveAnalysisOperationType.PositionZ;
      if (otherItem.MinDistance != MinDistance || otherItem.MaxDistance != MaxDistance)
      {
        if (retVal != InteractiveAnalysisOperationType.None)
          retVal = InteractiveAnalysisOperationType.Multiple;
        else
          retVal = (otherItem.MinDistance != MinDistance) ? InteractiveAnalysisOperationType.MinDistance : InteractiveAnalysisOperationType.MaxDistance;
      }

      return retVal;
    }

    public override void UpdateValue(InteractiveAnalysisItem item)
    {
      var otherItem = item as ThreatDomeValues;
      if (otherItem == null)
        return;
      _position.X = otherItem.PositionX;
      _position.Y = otherItem.PositionY;
      _position.Z = otherItem.PositionZ;
      _minDistance = otherItem.MinDistance;
      _maxDistance = otherItem.MaxDistance;
    }

    public ArcGIS.Desktop.Internal.DesktopService.WKSPointZ Position
    {
      get { return _position; }
    }
    public double PositionX
    {
      get { return _position.X; }
    }
    public double PositionY
    {
      get { return _position.Y; }
    }
    public double PositionZ
    {
      get { return _position.Z; }
    }

    public double MinDistance
    {
      get { return _minDistance; }
    }
    public double MaxDistance
    {
      get { return _maxDistance; }
    }
  }
}
