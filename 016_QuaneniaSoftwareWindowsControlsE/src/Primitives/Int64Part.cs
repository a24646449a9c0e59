/*
 * Steps a nullable 64-bit integer part of a formatted value up or down, and works out how much of
 * an input string that part covers. ApplyIncrementalChange reads the step sizes, bounds and
 * wrapping flag from the request, writes the stepped value back into request.Value and reports
 * whether the value changed. TryParseText claims everything from the start offset to the end of
 * the text. When a derived part overrides IsComposited to true, it claims only the text up to the
 * next part separator.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Collections.Generic;
  using System.Globalization;
  using System;

  internal class Int64Part : FormattedPartBase<long?>, ISpinnablePart<long?>, IPart
  {
    public bool ApplyIncrementalChange(IncrementalChangeRequest<long?> request)
    {
      if (request == null)
        throw new ArgumentNullException(nameof (request));
      long? value = request.Value;
      // A null value has nothing to step from, so the request is left untouched and false is
      // returned.
      if (!value.HasValue)
        return false;
      long? originalValue = request.Value;
      long? change = request.SmallChange;
      // Missing step sizes default to 1 for a small change and 5 for a large one. A zero step
      // makes the matching kinds do nothing.
      long smallChange = change.HasValue ? change.GetValueOrDefault() : 1L;
      change = request.LargeChange;
      long largeChange = change.HasValue ? change.GetValueOrDefault() : 5L;
      switch (request.Kind)
      {
        case IncrementalChangeRequestKind.Decrease:
          if (smallChange != 0L)
          {
            IncrementalChangeRequest<long?> changeRequest = request;
            value = request.Value;
            // Decrease kinds pass the negated step. With a value of 10 and SmallChange 2,
            // Int64Helper.Increment receives 10 and -2, together with the bounds and the wrapping
            // flag.
            long? newValue = new long?(Int64Helper.Increment(value.Value, -smallChange, request.Minimum, request.Maximum, request.SpinWrapping));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.Increase:
          if (smallChange != 0L)
          {
            IncrementalChangeRequest<long?> changeRequest = request;
            value = request.Value;
            long? newValue = new long?(Int64Helper.Increment(value.Value, smallChange, request.Minimum, request.Maximum, request.SpinWrapping));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleDecrease:
          if (largeChange != 0L)
          {
            IncrementalChangeRequest<long?> changeRequest = request;
            value = request.Value;
            long? newValue = new long?(Int64Helper.Increment(value.Value, -largeChange, request.Minimum, request.Maximum, request.SpinWrapping));
            changeRequest.Value = newValue;
            break;
          }
          break;
        case IncrementalChangeRequestKind.MultipleIncrease:
          if (largeChange != 0L)
          {
            IncrementalChangeRequest<long?> changeRequest = request;
            value = request.Value;
            long? newValue = new long?(Int64Helper.Increment(value.Value, largeChange, request.Minimum, request.Maximum, request.SpinWrapping));
            changeRequest.Value = newValue;
            break;
          }
          break;
      }
      // The result is compared with the snapshot taken before the switch. An unlisted kind, a zero
      // step or a result equal to the old value therefore all return false.
      value = originalValue;
      long? currentValue = request.Value;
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
        string numberSeparator = Int64Helper.PartSeparator;
        // The search for the trimmed separator starts at startOffset and ignores case. startOffset
        // must lie within the text, or IndexOf throws.
        int separatorIndex = text.IndexOf(numberSeparator.Trim(), startOffset, StringComparison.OrdinalIgnoreCase);
        if (separatorIndex != -1)
          offset = separatorIndex;
      }
      // The result is true only if at least one character was consumed. With startOffset 3 and a
      // separator found at 3, offset is 3 and the result is false.
      return offset > startOffset;
    }
  }
}
