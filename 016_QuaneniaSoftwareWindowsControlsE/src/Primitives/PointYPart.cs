/*
 * Steps the Y coordinate of a nullable Point through PointHelper.IncrementY.
 * ApplyIncrementalChange takes the Y components of the request's small and large changes as step
 * sizes. It hands the point, the signed step, the bounds, the wrapping flag and the rounding place
 * to the helper, writes the result into request.Value, and reports whether the point differs from
 * the one it started with.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Windows;
  using System;

  internal class PointYPart : DoublePart, ISpinnablePart<Point?>, IPart
  {
    public bool ApplyIncrementalChange(IncrementalChangeRequest<Point?> request)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      Point? value = request.Value;
      // With a null point there is nothing to step, so the request stays as it is and false is
      // returned.
      if (!value.HasValue)
        return false;
      Point? pointValue = request.Value;
      value = request.SmallChange;
      // Only the Y of each change Point counts, so a SmallChange of (3, 0.25) gives a step of
      // 0.25. A missing change defaults to 1.0 for both the small and the large step.
      double smallChange = value.HasValue ? value.GetValueOrDefault().Y : 1.0;
      value = request.LargeChange;
      double largeChange = value.HasValue ? value.GetValueOrDefault().Y : 1.0;
      switch (request.Kind)
      {
        case IncrementalChangeRequestKind.Decrease:
          // A zero step skips the helper entirely, which leads to a false result.
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Point?> changeRequest = request;
            value = request.Value;
            // Decrease kinds negate the step, so a LargeChange Y of 2 becomes -2 for
            // MultipleDecrease.
            Point? newValue = new Point?(PointHelper.IncrementY(value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.Increase:
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Point?> changeRequest = request;
            value = request.Value;
            Point? newValue = new Point?(PointHelper.IncrementY(value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleDecrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Point?> changeRequest = request;
            value = request.Value;
            Point? newValue = new Point?(PointHelper.IncrementY(value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleIncrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Point?> changeRequest = request;
            value = request.Value;
            Point? newValue = new Point?(PointHelper.IncrementY(value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
      }
      value = pointValue;
      Point? currentValue = request.Value;
      // The snapshot taken before the switch is compared with the new point using Point equality
      // on both X and Y.
      if (value.HasValue != currentValue.HasValue)
        return true;
      if (value.HasValue)
        return value.GetValueOrDefault() != currentValue.GetValueOrDefault();
      return false;
    }

    /// <summary>
    /// Overrides DoublePart's flag to true. In Int64Part and SinglePart, a true IsComposited makes
    /// TryParseText stop at the part separator.
    /// </summary>
    protected override bool IsComposited => true;
  }
}
