/*
 * Steps the Height of a nullable Rect through RectHelper.IncrementHeight. ApplyIncrementalChange
 * reads the Height components of the request's small and large changes as step sizes. It passes
 * the rectangle, the signed step, the bounds, the wrapping flag and the rounding place to the
 * helper, stores the result in request.Value, and reports whether the rectangle changed.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Windows;
  using System;

  internal class RectHeightPart : DoublePart, ISpinnablePart<Rect?>, IPart
  {
    public bool ApplyIncrementalChange(IncrementalChangeRequest<Rect?> request)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      Rect? value = request.Value;
      // A null rectangle cannot be stepped, so false is returned and the request is untouched.
      if (!value.HasValue)
        return false;
      Rect? rectValue = request.Value;
      value = request.SmallChange;
      // Only the Height of each change Rect is used, so a SmallChange of (0, 0, 4, 0.5) gives a
      // step of 0.5. A missing change defaults to 1.0 for both the small and the large step.
      double smallChange = value.HasValue ? value.GetValueOrDefault().Height : 1.0;
      value = request.LargeChange;
      double largeChange = value.HasValue ? value.GetValueOrDefault().Height : 1.0;
      switch (request.Kind)
      {
        case IncrementalChangeRequestKind.Decrease:
          // A zero step leaves the value untouched, so the method returns false.
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            // Decrease kinds pass the negated step, so Decrease with a step of 0.5 sends -0.5.
            Rect? newValue = new Rect?(RectHelper.IncrementHeight(value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.Increase:
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            Rect? newValue = new Rect?(RectHelper.IncrementHeight(value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleDecrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            Rect? newValue = new Rect?(RectHelper.IncrementHeight(value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleIncrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Rect?> changeRequest = request;
            value = request.Value;
            Rect? newValue = new Rect?(RectHelper.IncrementHeight(value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
      }
      value = rectValue;
      Rect? currentValue = request.Value;
      // The comparison uses Rect equality, which checks X, Y, Width and Height exactly against the
      // snapshot taken before the switch.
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
