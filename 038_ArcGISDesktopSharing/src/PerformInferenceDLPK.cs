/*
 * Button that hands the context item to SharingUtilities.PerfomInference; the core module is found
 * on the first click and cached, and a click with no context item ends quietly.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class PerformInferenceDLPK : Button
  {
    private IInternalCoreModule _coreModule = null;

    public PerformInferenceDLPK()
    {
    }

    protected override void OnClick()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

      Item item = _coreModule.GetContextItem();
      if (item == null)
        return;

      // Unlike the download button, this OnClick is not async and awaits nothing.
      SharingUtilities.PerfomInference(item);
    }
  }
}
