/*
 * Steps the Y of a nullable Rect through RectHelper.IncrementY. ApplyIncrementalChange reads the Y
 * components of the request's small and large changes as step sizes. It hands the rectangle, the
 * signed step, the bounds, the wrapping flag and the rounding place to the helper, writes the
 * result into request.Value, and reports whether the rectangle changed.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Windows;
  using System;

  internal class RectYPart : DoublePart, ISpinnablePart<Rect?>, IPart
  {
    public bool ApplyIncrementalChange(IncrementalChangeRequest<Rect?> request)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      Rect? value = request.Value;
      // With a null rectangle there is nothing to step, so the request stays as it is and false is
      // returned.
      if (!value.HasValue)
        return false;
      Rect? rectValue = request.Value;
      value = request.SmallChange;
      // Only the Y of each change Rect counts, so a SmallChange of (9, 3, 0, 0) gives a step of 3.
      // A missing change defaults to 1.0 for both the small and the large step.
      double smallChange = value.HasValue ? value.GetValueOrDefault().Y : 1.0;
      value = request.LargeChange;
      double largeChange = value.HasValue ? value.GetValueOrDefault().Y : 1.0;
      switch (request.Kind)
      {
        case IncrementalChangeRequestKind.Decrease:
          // A zero step skips the helper, so the method returns false.
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            // Decrease kinds negate the step, so a step of 3 becomes -3.
            Rect? newValue = new Rect?(RectHelper.IncrementY(value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.Increase:
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            Rect? newValue = new Rect?(RectHelper.IncrementY(value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleDecrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            Rect? newValue = new Rect?(RectHelper.IncrementY(value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleIncrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            Rect? newValue = new Rect?(RectHelper.IncrementY(value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
      }
      value = rectValue;
      Rect? currentValue = request.Value;
      // The snapshot taken before the switch is compared with the new rectangle using Rect
      // equality over all four components.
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
