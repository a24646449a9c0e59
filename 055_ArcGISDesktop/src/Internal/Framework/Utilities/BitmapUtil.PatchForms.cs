using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  public static partial class BitmapUtil
  {
    /// <summary>
    /// The image of a symbol patch in the form the surface symbolizers call (the patch at the size the engine drew
    /// it; the handle is freed). scalePatch, convertARGBtoPARGB and clampToMainDisplayDPI have no counterpart in
    /// the reading of a GDI handle here.
    /// </summary>
    public static BitmapSource CreateBitmapFromPatchHandle(int handle, bool scalePatch, bool convertARGBtoPARGB, bool clampToMainDisplayDPI)
    {
      return CreateBitmapFromPatchHandle(handle, allowDestroy: true);
    }
  }
}
