using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
  public static partial class StyleHelper
  {
    /// <summary>
    /// Adds a style to the project: a style file by its path (the styles it holds), else a style the program
    /// knows by its name or key is referenced. Runs on the worker thread.
    /// </summary>
    public static void AddStyle(this Project project, string styleName)
    {
      var service = MappingModule.Current?.StyleService;
      if (project == null || service == null || string.IsNullOrEmpty(styleName))
        return;
      if (System.IO.File.Exists(styleName))
        service.AddStylesFromFile(project.GetID(), styleName);
      else
        service.SetStyleReferenced(project.GetID(), styleName, true);
    }
  }
}
