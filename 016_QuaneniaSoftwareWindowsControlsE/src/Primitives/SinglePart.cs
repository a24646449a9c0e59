/*
 * Steps a nullable single-precision part of a formatted value, and works out how much of an input
 * string that part covers. ApplyIncrementalChange reads the step sizes, bounds, wrapping flag and
 * rounding place from the request, has SingleHelper.Increment compute the new value, writes it
 * into request.Value and reports whether it changed. TryParseText claims everything from the start
 * offset to the end of the text. When a derived part overrides IsComposited to true, it claims
 * only the text up to the next part separator.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Collections.Generic;
  using System.Globalization;
  using System;

  internal class SinglePart : FormattedPartBase<float?>, ISpinnablePart<float?>, IPart
  {
    public bool ApplyIncrementalChange(IncrementalChangeRequest<float?> request)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      float? value = request.Value;
      // A null value has nothing to step from, so the request is left untouched and false is
      // returned.
      if (!value.HasValue)
        return false;
      float? originalValue = request.Value;
      float? change = request.SmallChange;
      // Missing step sizes default to 1 for a small change and 5 for a large one.
      float smallChange = change.HasValue ? change.GetValueOrDefault() : 1f;
      change = request.LargeChange;
      float largeChange = change.HasValue ? change.GetValueOrDefault() : 5f;
      switch (request.Kind)
      {
        case IncrementalChangeRequestKind.Decrease:
          // The step is widened to double for the zero test. A zero step skips the helper, so the
          // method returns false.
          if ((double) smallChange != 0.0)
          {
            IncrementalChangeRequest<float?> changeRequest = request;
            value = request.Value;
            // Decrease kinds pass the negated step. A value of 1.5 with SmallChange 0.5 sends 1.5
            // and -0.5 to the helper.
            float? newValue = new float?(SingleHelper.Increment(value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.Increase:
          if ((double) smallChange != 0.0)
          {
            IncrementalChangeRequest<float?> changeRequest = request;
            value = request.Value;
            float? newValue = new float?(SingleHelper.Increment(value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleDecrease:
          if ((double) largeChange != 0.0)
          {
            IncrementalChangeRequest<float?> changeRequest = request;
            value = request.Value;
            float? newValue = new float?(SingleHelper.Increment(value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleIncrease:
          if ((double) largeChange != 0.0)
          {
            IncrementalChangeRequest<float?> changeRequest = request;
            value = request.Value;
            float? newValue = new float?(SingleHelper.Increment(value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping, request.RoundingDecimalPlace));
            changeRequest.Value = newValue;
            break;
          }
          break;
      }
      // Float equality is exact. A new value that differs only in the last bit counts as a change,
      // and a NaN result always counts as one, because NaN never equals itself.
      value = originalValue;
      float? currentValue = request.Value;
      return !(value.GetValueOrDefault() == currentValue.GetValueOrDefault() & value.HasValue == currentValue.HasValue);
    }

    /// <summary>
    /// This is virtual so that derived parts can return true and make TryParseText stop at the
    /// separator.
    /// </summary>
    protected virtual bool IsComposited => false;

    public override bool TryParseText(
      IList<IPart> parts,
      string text,
      int startOffset,
      CultureInfo culture,
      out int offset)
    {
      // By default the part consumes the rest of the text. Null text gives offset 0, so the result
      // is false for any non-negative startOffset.
      offset = text != null ? text.Length : 0;
      if (this.IsComposited && text != null)
      {
        string numberSeparator = SingleHelper.PartSeparator;
        // The search for the trimmed separator starts at startOffset and ignores case. startOffset
        // must lie within the text, or IndexOf throws.
        int separatorIndex = text.IndexOf(numberSeparator.Trim(), startOffset, StringComparison.OrdinalIgnoreCase);
        if (separatorIndex != -1)
          offset = separatorIndex;
      }
      // The result is true only if at least one character was consumed. Text "2.5" from offset 0
      // gives offset 3 and true, while offset 3 gives false.
      return offset > startOffset;
    }
  }
}
