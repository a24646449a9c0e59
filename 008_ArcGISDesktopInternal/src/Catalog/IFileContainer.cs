/*
 * Puts file dialog display, existence checks and line reading behind one replaceable interface.
 */
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public interface IFileContainer
  {
    bool? ShowFileDialog(FileDialog dialog);
    bool Exists(string fileName);
    string[] ReadAllLines(string fileName);
  }
}
