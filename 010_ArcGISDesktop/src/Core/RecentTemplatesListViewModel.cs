/*
 * Backs a list of pinned and recent project templates. The constructor merges both collections
 * from CoreModule.Current into one CompositeCollection, so a view binds to a single list with
 * pinned entries first. The visibility and auto-open flags raise change notifications through
 * SetProperty. Each command is built on first access and cached. Choosing a template either opens
 * it at once or, when IsAutoOpen is false, publishes its path through SelectedTemplate.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Data;

namespace ArcGIS.Desktop.Core
{
  internal class RecentTemplatesListViewModel : PropertyChangedBase
  {
    internal RecentTemplatesListViewModel()
    {
      _pinnedAndRecentTemplates = new CompositeCollection();
      // Add order sets display order: pinned templates come before recent ones.
      _pinnedAndRecentTemplates.Add(new CollectionContainer { Collection = PinnedTemplates });
      _pinnedAndRecentTemplates.Add(new CollectionContainer { Collection = RecentTemplates });

      // Defaults: all three flags start true, so a chosen template opens immediately unless a
      // caller turns IsAutoOpen off.
      LearnMoreHelpContextID = "181ccd0abf";
      IsTemplateTitleVisible = true;
      IsBrowseTemplatesVisible = true;
      IsAutoOpen = true;
    }

    public string LearnMoreHelpContextID { get; set; }

    public ICollection<BackstageProject> PinnedTemplates
    {
      get { return CoreModule.Current.PinnedProjectTemplates; }
    }

    public ICollection<BackstageProject> RecentTemplates
    {
      get { return CoreModule.Current.RecentProjectTemplates; }
    }

    public CompositeCollection PinnedAndRecentTemplates
    {
      get
      {
        return _pinnedAndRecentTemplates;
      }
    }

    private CompositeCollection _pinnedAndRecentTemplates;

    public bool IsTemplateTitleVisible
    {
      get { return _isTitleVisible; }
      set { SetProperty(ref _isTitleVisible, value, () => IsTemplateTitleVisible); }
    }

    public bool IsBrowseTemplatesVisible
    {
      get { return _isBrowseTemplatesVisible; }
      set { SetProperty(ref _isBrowseTemplatesVisible, value, () => IsBrowseTemplatesVisible); }
    }

    public bool IsAutoOpen
    {
      get { return _isAutoOpen; }
      set { SetProperty(ref _isAutoOpen, value, () => IsAutoOpen); }
    }

    private bool _isTitleVisible;
    private bool _isBrowseTemplatesVisible;
    private bool _isAutoOpen;

    internal string SelectedTemplate { get; set; }

    private RelayCommand _createNewProjectBackStageCmd;

    public ICommand CreateNewProjectBackstage
    {
      get
      {
        // The ?? assignment creates the command once, and every later get returns that same
        // instance.
        return _createNewProjectBackStageCmd ?? (_createNewProjectBackStageCmd = new RelayCommand(
          () =>
          {
            InvokeCreateNewProjectBackstage();
          }, true));
      }
    }

    public ICommand HelpCommand
    {
      get
      {
        return _helpCmd ??
               (_helpCmd = new RelayCommand(
                 (p) =>
                 {
                   OnHelp(p);
                 },
                 () => true,
                 false, false, false));
      }
    }

    private RelayCommand _helpCmd;

    private void InvokeCreateNewProjectBackstage()
    {
      // Started without awaiting, so the command returns before the template browser finishes
      // opening.
      Util.NonAwaitCall(() => CoreModule.Current.OpenProjectTemplateAsyncVM(BrowseTarget.All, true));
    }

    internal void OnHelp(object param)
    {
      // A parameter that is not a string becomes null here and is ignored, as is an empty string.
      string url = param as string;
      if (string.IsNullOrEmpty(url))
        return;
      // Any value starting with "http", including https, goes to the shell's default handler;
      // every other value is treated as a help topic identifier.
      if (url.StartsWith("http"))
      {
        try
        {
          System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch
        {
          // A launch failure is logged and swallowed, so the command never throws to the view.
          string msg = string.Format("Error launching web browser for url: {0}.", url);
          EventLog.Write(EventLog.EventType.Information, msg, false);
        }
      }
      else
      {
        FrameworkApplication.ShowHelpTopic(url);
      }
    }

    private RelayCommand _templateChosenCmd;

    public ICommand TemplateChosenCmd
    {
      get
      {
        return _templateChosenCmd ??
               (_templateChosenCmd = new RelayCommand(
                 (param) =>
                 {
                   OnTemplateChosenCmd(param);
                 },
                 (param) => true,
                 true, true));
      }
    }
    private void OnTemplateChosenCmd(object param)
    {
      // Parameters that are not a ProjectTemplate are ignored.
      ProjectTemplate pt = param as ProjectTemplate;
      if (pt == null)
        return;
      // template always specifies a folder - do not reuse the last accessed folder
      pt.ForceOpenInNewFolder = true;

      // so the projecttemplatecontent starts loading
      this.SelectedTemplate = pt.Path;
      // SelectedTemplate is an auto-property that raises nothing itself, so the view is notified
      // explicitly only when the template is not opened here.
      if (IsAutoOpen)
      {
        pt.Open();
      }
      else
        this.NotifyPropertyChanged(() => SelectedTemplate);
    }
  }
}
