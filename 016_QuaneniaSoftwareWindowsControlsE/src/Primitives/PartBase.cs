/*
 * Base for the parts of a formatted value. By default a part is editable, not literal and not
 * optional, and it keeps its start offset, length and text. Each subclass supplies its own
 * parsing.
 */
namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives
{
  using System.Collections.Generic;
  using System.Globalization;

  internal abstract class PartBase<T> : IPart
  {
    public virtual bool IsEditable => true;

    public virtual bool IsLiteral => false;

    public virtual bool IsOptional => false;

    public int Length { get; set; }

    public int StartOffset { get; set; }

    public string StringValue { get; set; }

    public abstract bool TryParseText(
      IList<IPart> parts,
      string text,
      int startOffset,
      CultureInfo culture,
      out int offset);
  }
}
