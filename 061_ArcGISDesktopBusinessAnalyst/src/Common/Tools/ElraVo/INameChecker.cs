/*
 * Checks asynchronously whether a name exists; it is disposable, so holders should dispose it when
 * done.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo
{
  public interface INameChecker : IDisposable
  {
    Task<bool> NameExistsAsync(string name);
  }
}
