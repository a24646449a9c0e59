using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Catalog.DatabaseConnections
{
  /// <summary>
  /// What the cloud data warehouse connection model asks of its warehouse client: sign in with a
  /// key file or refresh token, point the client at a project, and list projects and datasets.
  /// </summary>
  public interface ICDWInterface
  {
    void SetCredential(string value);

    void SetClient(string projectId = null);

    ObservableCollection<string> GetProjectList();

    ObservableCollection<string> GetDatasetsList();
  }
}
