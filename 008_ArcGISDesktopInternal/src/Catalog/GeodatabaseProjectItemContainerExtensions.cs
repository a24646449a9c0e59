/*
 * Extension methods that fetch a project's item containers by key. Each casts the project to
 * IInternalProject and asks for the container stored under a fixed type string. The `as` cast then
 * yields null when no container of the expected class is found. The cast to IInternalProject
 * throws InvalidCastException for a Project that does not implement that interface.
 */
using ArcGIS.Desktop.Core;

using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public static class GeodatabaseProjectItemContainerExtensions
  {
    public static FolderConnectionContainer GetFolders(this Project project)
    {
      // "FolderConnection" is the lookup key. A container registered under that key but of another
      // class comes back as null rather than throwing.
      return ((IInternalProject)project).GetProjectItemContainer("FolderConnection") as FolderConnectionContainer;
    }


    public static GDBContainer GetGeodatabases(this Project project)
    {
      return ((IInternalProject)project).GetProjectItemContainer("GDB") as GDBContainer;
    }


    public static LocatorsConnectionContainer GetLocators(this Project project)
    {
      return ((IInternalProject)project).GetProjectItemContainer("LocatorsConnection") as LocatorsConnectionContainer;
    }

    public static NotebookContainer GetNotebooks(this Project project)
    {
      // Unlike its siblings, this one takes its key from the container class's own constant, so
      // the key and the class cannot drift apart.
      return ((IInternalProject)project).GetProjectItemContainer(NotebookContainer.CONTAINER_TYPE) as NotebookContainer;
    }

    internal static APIConnections.BimCloudContainer GetBimCloudContainers(this Project project)
    {
      return ((IInternalProject)project).GetProjectItemContainer("BimCloudContainer") as APIConnections.BimCloudContainer;
    }

    internal static ArcGIS.Desktop.Catalog.FindProviderSettingsContainer GetFindProviderSettings(this Project project)
    {
      return ((IInternalProject)project).GetProjectItemContainer("FindProviderSettings") as ArcGIS.Desktop.Catalog.FindProviderSettingsContainer;
    }

    public static ServerConnectionContainer GetServers(this Project project)
    {
      return ((IInternalProject)project).GetProjectItemContainer("ServerConnection") as ServerConnectionContainer;
    }

  }
}
