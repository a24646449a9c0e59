using System.Linq;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>Whether two lists hold equal items in the same order; two nulls are equal, a null and a list are not.</summary>
    public static bool IsEqual(object[] first, object[] second)
    {
      if (first == null || second == null)
        return first == second;
      return first.SequenceEqual(second);
    }
  }
}
