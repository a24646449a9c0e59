/*
 * Keeps the backstage list of recently used projects, holding at most 15 entries in a
 * recent-document manager. The constructor restores the list from a user setting, drops entries
 * whose file no longer exists, and mirrors the surviving local paths in _projects to block
 * duplicates. Opening or saving a project adds it when new and then marks it opened; when the
 * application closes, the list is serialized back into the setting and saved.
 */
using QuaneniaSoftware.Windows.DocumentManagement;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
  internal class RecentProjectsViewModel : Desktop.Framework.Contracts.BackstageTab
  {
    private RecentDocumentManager _manager = new RecentDocumentManager();
    /// <summary>
    /// Local paths already held by the manager, checked before adding so one project appears once.
    /// </summary>
    private HashSet<string> _projects = new HashSet<string>();

    public RecentProjectsViewModel()
    {
      ProjectOpenedEvent.Subscribe(OnProjectOpened, false);
      // Saving goes to the same handler, so a saved project is added or marked opened just like an
      // opened one.
      ProjectSavedEvent.Subscribe(OnProjectOpened, false);
      ApplicationClosingEvent.Subscribe(OnApplicationClosing, false);

      _manager.MaxDocumentCount = 15;

      var content = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.NewRecentProjects;
      if (!String.IsNullOrEmpty(content))
        _manager.Deserialize(content);

      //confirm that the projects actually exist
      for (int i = _manager.Documents.Count - 1; i >= 0; i--)
      {
        var pr = _manager.Documents[i];
        if (File.Exists(pr.Location.LocalPath))
          _projects.Add(pr.Location.LocalPath);
        else
          _manager.Documents.Remove(pr);
      }
    }

    protected internal override Task UninitializeAsync()
    {
      ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
      ProjectSavedEvent.Unsubscribe(OnProjectOpened);
      ApplicationClosingEvent.Unsubscribe(OnApplicationClosing);
      return base.UninitializeAsync();
    }

    private void AddDocumentReference(Uri uri)
    {
      if (String.IsNullOrEmpty(uri.LocalPath) || _projects.Contains(uri.LocalPath))
        return;

      _projects.Add(uri.LocalPath);

      DocumentReference dr = new DocumentReference(uri);

      dr.Name = Path.GetFileNameWithoutExtension(uri.LocalPath);
      // Each new entry is dated one day earlier per entry already present; with 3 entries the new
      // one gets now minus 3 days.
      dr.LastOpenedDateTime = DateTime.Now.AddDays(-1 * _manager.Documents.Count);
      dr.Description = uri.LocalPath;
      dr.ImageSourceSmall = Application.Current.Resources["FolderBlueOpenState16"] as ImageSource;
      dr.ImageSourceLarge = Application.Current.Resources["FolderBlueOpenState32"] as ImageSource;
      _manager.Documents.Add(dr);
    }

    public RecentDocumentManager GetManager => _manager;

    private void OnProjectOpened(ProjectEventArgs eventArgs)
    {
      if (String.IsNullOrEmpty(eventArgs.Project.URI))
        return;

      if (!_projects.Contains(eventArgs.Project.URI))
      {
        AddDocumentReference(new Uri(eventArgs.Project.URI));
      }

      _manager.NotifyDocumentOpened(new Uri(eventArgs.Project.URI));
    }

    private Task OnApplicationClosing(CancelEventArgs eventArgs)
    {
      // Written only here, so the list persists only when the application-closing event is raised.
      ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.NewRecentProjects = _manager.Serialize();
      ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.Save();

      return Task.FromResult(0);
    }
  }
}
