/*
 * Declares a uint-backed enum nested in SAModelsUtil whose four values, 0 to 3, match the Win32
 * MapVirtualKey translation modes.
 */
using WF = System.Windows.Forms;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  partial class SAModelsUtil
  {
    #region Native Method
    internal enum MapType : uint
    {
      MAPVK_VK_TO_VSC = 0x0,
      MAPVK_VSC_TO_VK = 0x1,
      MAPVK_VK_TO_CHAR = 0x2,
      MAPVK_VSC_TO_VK_EX = 0x3,
    }
    #endregion
  }
}
