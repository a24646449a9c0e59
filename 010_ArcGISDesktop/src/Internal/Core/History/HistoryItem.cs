using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.History
{
  /// <summary>
  /// An item of a project history (a tool run, a processing job, ...) as the history pane shows it:
  /// its name, status, times, description and context menu. Each history derives from it and makes
  /// the item's detailed content.
  /// </summary>
  public abstract class HistoryItem : PropertyChangedBase, IHistoryItem
  {
    private readonly string _id;
    private string _name;
    private string _subName;
    private string _description;
    private esriHistoryItemStatus _status;
    private bool _isFavorite;

    protected esriHistoryItemType _type;
    protected DateTime _startTime;
    protected ContextMenu _contextMenu;

    protected HistoryItem(IProjectHistoryControl parent, string id, string name)
    {
      Parent = parent;
      _id = id;
      _name = name;
    }

    /// <summary>The history control that holds the item.</summary>
    public IProjectHistoryControl Parent { get; }

    public string ID => _id;

    /// <summary>The ID of the history control that holds the item.</summary>
    public string ParentID => Parent?.ID;

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    /// <summary>The second line of the item (for a tool, its toolbox).</summary>
    public string SubName
    {
      get => _subName;
      set => SetProperty(ref _subName, value);
    }

    /// <summary>The note the user wrote on the item.</summary>
    public string Description
    {
      get => _description;
      set => SetProperty(ref _description, value);
    }

    public esriHistoryItemStatus Status
    {
      get => _status;
      set
      {
        if (SetProperty(ref _status, value))
          NotifyPropertyChanged(nameof(ShowProgress));
      }
    }

    public esriHistoryItemType Type => _type;

    public DateTime StartTime => _startTime;

    /// <summary>When the item ended; an item that tells no end ends when it started.</summary>
    public virtual DateTime EndTime => _startTime;

    public bool IsFavorite
    {
      get => _isFavorite;
      set => SetProperty(ref _isFavorite, value);
    }

    public ContextMenu ContextMenu => _contextMenu;

    public virtual object Data => null;

    public virtual bool ShowProgress => false;

    public virtual int ProgressVal => 0;

    public virtual string ProgressMessage => string.Empty;

    /// <summary>The content shown from the item's data is made again.</summary>
    public void RefreshContent() => NotifyPropertyChanged(nameof(Data));

    /// <summary>The user cancelled the item's run; a history whose items run stops it.</summary>
    protected virtual void OnCancel()
    {
    }

    /// <summary>Shows the details of the item it is given in a window of their own.</summary>
    public static ICommand PopOutCmd { get; } = new RelayCommand(item =>
    {
      if (item is not HistoryItem historyItem)
        return;
      var document = new FlowDocument();
      historyItem.OnMakeContent(document);
      new Window { Title = historyItem.Name, Content = new FlowDocumentScrollViewer { Document = document } }.Show();
    }, item => item is HistoryItem);

    /// <summary>Writes the item's detailed content into the flow document.</summary>
    protected internal abstract void OnMakeContent(object flowdoc);
  }
}
