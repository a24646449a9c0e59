using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  /// <summary>
  /// A collection of utility methods and members used for <see cref="IPart"/> values.
  /// </summary>
  internal static class PartHelper
  {
    /// <summary>
    /// Finds the part that matches the specified offset.
    /// </summary>
    /// <param name="targetOffset">A character offset into the text that the mask is processing.</param>
    /// <returns>The part index that matches.</returns>
    public static int FindPartByOffset(IList<IPart> parts, int targetOffset) {
      // Returns -1 only when the list is null or empty; an offset past all parts maps to the last
      // part.
      if ((parts != null) && (parts.Count != 0)) {
        for (int index = 0; index < parts.Count; index++) {
          var part = parts[index];
          if (part != null) {
            if (targetOffset == part.StartOffset) {
              // A zero-length part at the caret is chosen only when it is required and a literal
              // follows it, so the caret lands in the empty field before the separator.
              if (part.Length > 0)
                return index;
              else if (!part.IsOptional) {
                var nextPart = GetPart(parts, index + 1);
                if ((nextPart != null) && nextPart.IsLiteral)
                  return index;
              }
            }
            else if (targetOffset == (part.StartOffset + part.Length)) {
              var nextPart = GetPart(parts, index + 1);
              if ((nextPart != null) && nextPart.IsLiteral)
                return index;
            }
            else if (targetOffset < (part.StartOffset + part.Length))
              return index;
          }
        }

        return (parts.Count - 1);
      }

      return -1;
    }

    /// <summary>
    /// Gets the part at the specified index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The part, if found; otherwise, <see langword="null"/>.</returns>
    public static IPart GetPart(IList<IPart> parts, int index) {
      if (parts != null && index >= 0 && index < parts.Count)
        return parts[index];
      else
        return null;
    }

    /// <summary>
    /// Updates an <see cref="IList{T}"/> collection of <see cref="IPart"/> objects based on the specified text.
    /// </summary>
    /// <param name="text">The text.</param>
    public static void UpdateParts(IList<IPart> parts, string text) {
      if (parts != null && text != null) {
        // Parts are laid out one after another: each one starts where the previous one ended, so
        // their order must match their order in the text.
        int totalOffset = 0;
        for (int i = 0; i < parts.Count; i++) {
          var part = parts[i];
          if (part != null) {
            part.StartOffset = totalOffset;
            // TryParseText returns the end offset through totalOffset; the clamp keeps it between
            // the part's start and the text length so that Substring cannot throw.
            if (part.TryParseText(parts, text, part.StartOffset, CultureInfo.CurrentCulture, out totalOffset)) {
              totalOffset = System.Math.Max(part.StartOffset, System.Math.Min(totalOffset, text.Length));
              part.Length = totalOffset - part.StartOffset;
              part.StringValue = text.Substring(part.StartOffset, part.Length);
            }
            else {
              // A part that fails to parse takes up no text, so the next part starts at the same
              // offset.
              totalOffset = part.StartOffset;
              part.Length = 0;
              part.StringValue = string.Empty;
            }
          }
        }
      }
    }
  }
}
