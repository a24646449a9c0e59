/*
 * Extension methods on Project: GetID returns -1 for null and otherwise casts to IInternalProject,
 * which throws if unsupported; GetInternal uses as, yielding null.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  public static class InternalProjectExtensions
  {
    public static int GetID(this ArcGIS.Desktop.Core.Project project)
    {
      if (project == null)
        return -1;

      return ((IInternalProject)project).ID;
    }

    public static IInternalProject GetInternal(this ArcGIS.Desktop.Core.Project project)
    {
      return project as IInternalProject;
    }
  }
}
