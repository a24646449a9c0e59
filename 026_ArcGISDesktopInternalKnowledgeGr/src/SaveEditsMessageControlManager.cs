/*
 * Tracks whether the current project has unsaved edits and exposes a Visible flag that is true
 * only when VisibleIfNecessary allows it and edits exist. It also offers commands to save or
 * discard those edits. Construction reads the current edit state and subscribes to the project's
 * PropertyChanged and to the project open, closing and close-canceled events, and Dispose removes
 * these subscriptions. Every change to either input raises a change notification for Visible, so
 * bound UI follows.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class SaveEditsMessageControlManager : PropertyChangedBase, IDisposable
  {
    private bool _disposed;
    private string _explanatoryMessage;
    public ICommand _saveEditsCmd;
    public ICommand _discardEditsCmd;
    /// <summary>
    /// Guards ConnectEvents so that repeated connect or disconnect calls never add or remove the
    /// handlers twice.
    /// </summary>
    private bool _hookedEvents;

    public SaveEditsMessageControlManager()
    {
      // With no open project this counts as no edits, so Visible starts false.
      HasProjectEdits = Project.Current?.HasEdits ?? false;
      ConnectEvents(true);
      NotifyPropertyChanged(nameof(Visible));
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Does its unsubscribe work once; any later call returns at the _disposed check.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      if (disposing)
        ConnectEvents(false);
      _disposed = true;
    }

    public bool VisibleIfNecessary
    {
      get { return _visibleIfNecessary; }
      set
      {
        if (SetProperty(ref _visibleIfNecessary, value, () => VisibleIfNecessary))
          NotifyPropertyChanged(nameof(Visible));
      }
    }

    public string ExplanatoryMessage
    {
      get => _explanatoryMessage;
      set => SetProperty(ref _explanatoryMessage, value, () => ExplanatoryMessage);
    }

    /// <summary>
    /// The command is created on first read and reused after that; with no open project it awaits a
    /// completed task and only refreshes Visible.
    /// </summary>
    public ICommand SaveEditsCmd => _saveEditsCmd ??= new RelayCommand(async () =>
    {
      await (Project.Current?.SaveEditsAsync() ?? Task.CompletedTask);
      NotifyPropertyChanged(nameof(Visible));
    }, true);

    public ICommand DiscardEditsCmd => _discardEditsCmd ??= new RelayCommand(async () =>
    {
      await (Project.Current?.DiscardEditsAsync() ?? Task.CompletedTask);
      NotifyPropertyChanged(nameof(Visible));
    }, true);


    /// <summary>
    /// For example, VisibleIfNecessary true with no edits gives false, and both true gives true.
    /// </summary>
    public bool Visible => VisibleIfNecessary && HasProjectEdits;

    private void ConnectEvents(bool connect)
    {
      var p = Project.Current;
      if (connect)
      {
        if (_hookedEvents) return;
        if (p != null)
        {
          p.PropertyChanged += Project_PropertyChanged;
        }
        ProjectOpenedEvent.Subscribe(OnProjectOpened);
        ProjectClosingEvent.Subscribe(OnProjectClosing);
        // A canceled close reuses the open handler to re-attach the PropertyChanged handler that
        // OnProjectClosing removed and to reload HasEdits.
        ProjectCloseCanceledEvent.Subscribe(OnProjectOpened);
        _hookedEvents = true;
      }
      else
      {
        if (!_hookedEvents) return;
        if (p != null)
        {
          p.PropertyChanged -= Project_PropertyChanged;
        }
        ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
        ProjectClosingEvent.Unsubscribe(OnProjectClosing);
        ProjectCloseCanceledEvent.Unsubscribe(OnProjectOpened);
        _hookedEvents = false;
      }
    }

    private Task OnProjectClosing(ProjectClosingEventArgs arg)
    {
      var p = Project.Current;
      if (p != null)
      {
        // Detaches from the closing project so its later property changes no longer update this
        // state.
        p.PropertyChanged -= Project_PropertyChanged;
      }
      HasProjectEdits = false;
      return Task.CompletedTask;
    }

    private void OnProjectOpened(ProjectEventArgs obj)
    {
      var p = Project.Current;
      if (p != null)
      {
        p.PropertyChanged += Project_PropertyChanged;
      }
      HasProjectEdits = p?.HasEdits ?? false;
    }

    private bool HasProjectEdits
    {
      get
      { return _hasProjectEdits; }
      set
      {
        // Raises Visible only when the value actually changes, since Visible is derived from it.
        if (SetProperty(ref _hasProjectEdits, value, () => HasProjectEdits))
          NotifyPropertyChanged(nameof(Visible));
      }
    }

    public DetailsViewPageBase DetailsViewPageBase { get; }
    private bool _hasProjectEdits;
    private bool _visibleIfNecessary = true;

    private void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Changes to any other project property are ignored.
      if (e.PropertyName == nameof(Project.HasEdits))
        HasProjectEdits = Project.Current?.HasEdits ?? false;
    }
  }
}
