/*
 * Imports project items described by ImportParameters and returns them as an enumerable of
 * IProjectItem, so one call may yield none or many.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IProjectMultiItemEx
  {
    IEnumerable<IProjectItem> Import(ImportParameters parameters);
  }
}
