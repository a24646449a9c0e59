/*
 * Returns a new builder holding sb's text minus its first length characters.
 */
using System.Text;

internal static class TextExtensions
{
  internal static StringBuilder Substring(this StringBuilder sb, int length)
  {
    var tmp = sb.ToString();
    var skip = length;
    return new StringBuilder(tmp.Substring(skip, tmp.Length - skip));
  }
}
