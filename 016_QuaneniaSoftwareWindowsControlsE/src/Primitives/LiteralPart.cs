/*
 * Matches a fixed, non-editable piece of text inside a formatted value. TryParseText checks,
 * ignoring case, whether Text appears at the start offset, and on success moves the offset past
 * it.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using QuaneniaSoftware.Windows.Extensions;
  using System.Collections.Generic;
  using System.Globalization;
  using System;

  internal class LiteralPart : PartBase<string>
  {
    public virtual bool IsDelimiter => false;

    public override bool IsEditable => false;

    public override bool IsLiteral => true;

    public string Text { get; set; }

    public override bool TryParseText(
      IList<IPart> parts,
      string text,
      int startOffset,
      CultureInfo culture,
      out int offset)
    {
      offset = startOffset;
      string literalText = this.Text;
      if (QuaneniaSoftware.Windows.Extensions.StringExtensions.IsSubstringAt(text, literalText, startOffset, StringComparison.OrdinalIgnoreCase))
      {
        offset = startOffset + literalText.Length;
        return true;
      }
      // This is a fallback for literals padded with white space. With Text " - " and input "-5" at
      // offset 0, the full text fails to match, "-" matches, and offset becomes 1.
      string trimmedText = literalText.Trim();
      if (!string.IsNullOrEmpty(trimmedText) && trimmedText != literalText && QuaneniaSoftware.Windows.Extensions.StringExtensions.IsSubstringAt(text, trimmedText, startOffset, StringComparison.OrdinalIgnoreCase))
      {
        offset = startOffset + trimmedText.Length;
        return true;
      }
      // On failure, offset stays at startOffset.
      return false;
    }
  }
}
