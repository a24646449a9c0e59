/*
 * Steps the Height of a nullable Size through SizeHelper.IncrementHeight. ApplyIncrementalChange
 * takes the Height components of the request's small and large changes as step sizes. It passes
 * the size, the signed step, the bounds, the wrapping flag and the rounding place to the helper,
 * stores the result in request.Value, and reports whether the size differs from the one it started
 * with.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Windows;
  using System;

  internal class SizeHeightPart : DoublePart, ISpinnablePart<Size?>, IPart
  {
    public bool ApplyIncrementalChange(IncrementalChangeRequest<Size?> request)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      Size? value = request.Value;
      // A null size cannot be stepped, so the request is left untouched and false is returned.
      if (!value.HasValue)
        return false;
      Size? sizeValue = request.Value;
      value = request.SmallChange;
      // Only the Height of each change Size is used, so a SmallChange of (8, 0.5) gives a step of
      // 0.5. A missing change defaults to 1.0 for both the small and the large step.
      double smallChange = value.HasValue ? value.GetValueOrDefault().Height : 1.0;
      value = request.LargeChange;
      double largeChange = value.HasValue ? value.GetValueOrDefault().Height : 1.0;
      switch (request.Kind)
      {
        case IncrementalChangeRequestKind.Decrease:
          // A zero step skips the helper call and leaves the value alone, so the method returns
          // false.
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Size?> changeRequest = request;
            value = request.Value;
            // Decrease kinds pass the negated step, so Decrease with a step of 0.5 sends -0.5.
            Size? newValue = new Size?(SizeHelper.IncrementHeight(value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.Increase:
          if (smallChange != 0.0)
          {
            IncrementalChangeRequest<Size?> changeRequest = request;
            value = request.Value;
            Size? newValue = new Size?(SizeHelper.IncrementHeight(value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleDecrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Size?> changeRequest = request;
            value = request.Value;
            Size? newValue = new Size?(SizeHelper.IncrementHeight(value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleIncrease:
          if (largeChange != 0.0)
          {
            IncrementalChangeRequest<Size?> changeRequest = request;
            value = request.Value;
            Size? newValue = new Size?(SizeHelper.IncrementHeight(value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
      }
      value = sizeValue;
      Size? currentValue = request.Value;
      // The snapshot is compared with the new value using Size equality, which checks Width and
      // Height exactly.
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
