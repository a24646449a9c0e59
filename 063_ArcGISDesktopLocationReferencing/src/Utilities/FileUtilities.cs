using System.IO;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static class FileUtilities
  {
    /// <summary>True when the name holds none of the characters a file name may not hold.</summary>
    internal static bool IsValidFileName(string name) => name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
  }
}
