/*
 * Abstract base for a project location whose Path setter notifies bound listeners when it changes.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  internal abstract class ProjectLocation : PropertyChangedBase
  {
    private string _path;
    public string Path
    {
      get { return _path; }
      set { SetProperty(ref _path, value, nameof(Path)); }
    }
  }
}
