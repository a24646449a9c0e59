/*
 * Exposes a single services manager to the models that inherit it.
 */
using ArcGIS.Desktop.BusinessAnalyst.Services.Interfaces;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.Model
{
  internal interface IServicesManagerProvider
  {
    IServicesManager ServicesManager { get; }
  }
}
