using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using CoreSettings = ArcGIS.Desktop.Internal.Core.Properties.Settings;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The recent and pinned projects and project templates of the start page and the backstage.
  /// They are kept in the user's settings, one entry a project ("PATH" or "PATH|DISPLAY_NAME", a
  /// portal project by its item URL), newest first; a project is either pinned or recent. Each
  /// change is saved and the lists shown are read again from the settings.
  /// </summary>
  public sealed partial class CoreModule
  {
    /// <summary>The messages the core module sends on its broadcast channel (to its other instances).</summary>
    internal enum BroadcastMessage
    {
      /// <summary>The recent projects were cleared; the backstage's lists are read again.</summary>
      ClearRecentProjectsNotifyBackstage = 1
    }

    internal enum PinLocation
    {
      Top,
      Bottom
    }

    /// <summary>Reads the four lists from the settings.</summary>
    internal void RefreshRecentProjects()
    {
      var settings = CoreSettings.Default;
      lock (_lockRecentProjects)
      {
        Fill(_pinnedBackstageProjects, settings.PinnedProjects, false, true);
        Fill(_recentBackstageProjects, settings.RecentProjects, false, false);
        Fill(_pinnedProjectTemplates, settings.PinnedProjectTemplates, true, true);
        Fill(_recentProjectTemplates, settings.RecentProjectTemplates, true, false);
      }
    }

    /// <summary>Puts the project at the top of the recent projects (a pinned project stays pinned).</summary>
    internal Task AddRecentProject(Project project, int projectType)
    {
      if (project != null && !string.IsNullOrEmpty(project.URI))
        AddRecent(project.URI, ((IInternalProject)project).Name, false);
      return Task.CompletedTask;
    }

    /// <summary>Puts the template at the top of the recent project templates.</summary>
    internal void AddRecentProjectTemplate(string path, int templateType)
    {
      if (!string.IsNullOrEmpty(path))
        AddRecent(path, System.IO.Path.GetFileNameWithoutExtension(path), true);
    }

    internal void RemoveProjectFromList(BackstageProject project, bool isTemplate = false, bool isPinned = false)
    {
      string path = EntryPath(project);
      if (string.IsNullOrEmpty(path))
        return;
      var list = Entries(isTemplate, isPinned);
      if (Remove(list, path))
        Save();
    }

    /// <summary>Moves the project from the recent list to the pinned list.</summary>
    internal void PinProject(BackstageProject project, bool isTemplate = false, PinLocation location = PinLocation.Top)
    {
      string path = EntryPath(project);
      if (string.IsNullOrEmpty(path))
        return;
      var recent = Entries(isTemplate, false);
      var pinned = Entries(isTemplate, true);
      string entry = recent.Cast<string>().FirstOrDefault(e => SamePath(e, path)) ?? Entry(path, project.Name);
      Remove(recent, path);
      Remove(pinned, path);
      if (location == PinLocation.Top)
        pinned.Insert(0, entry);
      else
        pinned.Add(entry);
      Save();
    }

    /// <summary>Moves the project from the pinned list to the top of the recent list.</summary>
    internal void UnPinProject(BackstageProject project, bool isTemplate = false)
    {
      string path = EntryPath(project);
      if (string.IsNullOrEmpty(path))
        return;
      var recent = Entries(isTemplate, false);
      var pinned = Entries(isTemplate, true);
      string entry = pinned.Cast<string>().FirstOrDefault(e => SamePath(e, path)) ?? Entry(path, project.Name);
      Remove(pinned, path);
      Remove(recent, path);
      recent.Insert(0, entry);
      Save();
    }

    internal void ClearRecentProjects(bool clearRecent = true, bool clearPinned = false)
    {
      if (clearRecent)
        Entries(false, false).Clear();
      if (clearPinned)
        Entries(false, true).Clear();
      Save();
      ArcGIS.Desktop.Framework.Utilities.Broadcast.Publish(typeof(CoreModule).GUID, (int)BroadcastMessage.ClearRecentProjectsNotifyBackstage, string.Empty);
    }

    internal void ClearRecentProjectTemplates()
    {
      Entries(true, false).Clear();
      Save();
    }

    private void AddRecent(string path, string name, bool isTemplate)
    {
      if (Entries(isTemplate, true).Cast<string>().Any(e => SamePath(e, path)))
        return;
      var recent = Entries(isTemplate, false);
      Remove(recent, path);
      recent.Insert(0, Entry(path, name));
      Save();
    }

    /// <summary>The settings' list, made when the settings have none yet.</summary>
    private static StringCollection Entries(bool isTemplate, bool isPinned)
    {
      var settings = CoreSettings.Default;
      if (isTemplate)
        return isPinned ? settings.PinnedProjectTemplates ?? (settings.PinnedProjectTemplates = new StringCollection())
                        : settings.RecentProjectTemplates ?? (settings.RecentProjectTemplates = new StringCollection());
      return isPinned ? settings.PinnedProjects ?? (settings.PinnedProjects = new StringCollection())
                      : settings.RecentProjects ?? (settings.RecentProjects = new StringCollection());
    }

    private void Save()
    {
      try
      {
        CoreSettings.Default.Save();
      }
      catch
      {
      }
      RefreshRecentProjects();
    }

    private void Fill(ObservableCollection<BackstageProject> target, StringCollection entries, bool isTemplate, bool isPinned)
    {
      target.Clear();
      if (entries == null)
        return;
      foreach (string entry in entries)
      {
        string path = PathOf(entry);
        if (string.IsNullOrEmpty(path) || target.Any(p => string.Equals(EntryPath(p), path, StringComparison.InvariantCultureIgnoreCase)))
          continue;
        string name = NameOf(entry);
        BackstageProject item;
        if (isTemplate)
          item = new ProjectTemplate(name, string.Empty, path, string.Empty, ProjectTemplate.TemplateType.File);
        else if (IsPortalUrl(path))
          item = new RecentProject(name, string.Empty) { PortalProjectItemUrl = path };
        else
          item = new RecentProject(name, path);
        item.IsPinned = isPinned;
        target.Add(item);
      }
    }

    private static string EntryPath(BackstageProject project)
    {
      if (project is RecentProject recent && !string.IsNullOrEmpty(recent.PortalProjectItemUrl))
        return recent.PortalProjectItemUrl;
      return project?.Path;
    }

    private static bool IsPortalUrl(string path) =>
      path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

    private static string Entry(string path, string name) => string.IsNullOrEmpty(name) ? path : path + "|" + name;

    private static string PathOf(string entry) => entry?.Split('|')[0];

    private static string NameOf(string entry)
    {
      var split = entry.Split('|');
      if (split.Length == 2 && !string.IsNullOrEmpty(split[1]))
        return split[1];
      return IsPortalUrl(split[0]) ? split[0] : System.IO.Path.GetFileNameWithoutExtension(split[0]);
    }

    private static bool SamePath(string entry, string path) => string.Equals(PathOf(entry), path, StringComparison.InvariantCultureIgnoreCase);

    private static bool Remove(StringCollection entries, string path)
    {
      var matches = entries.Cast<string>().Where(e => SamePath(e, path)).ToList();
      foreach (string entry in matches)
        entries.Remove(entry);
      return matches.Count > 0;
    }
  }
}
