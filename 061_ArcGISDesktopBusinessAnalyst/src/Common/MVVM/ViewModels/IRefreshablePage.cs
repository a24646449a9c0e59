/*
 * A page that can refresh itself and report the outcome as a bool.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels.Pages;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  internal interface IRefreshablePage
  {
    Task<bool> Refresh();
  }
}
