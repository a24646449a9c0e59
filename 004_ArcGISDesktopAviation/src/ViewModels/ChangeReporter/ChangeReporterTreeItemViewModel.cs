/*
 * Provides the shared machinery of a lazily loaded tree of change records. Each node's
 * HierarchyList names the remaining levels, and its first entry, ChildKey, is the field whose
 * distinct values become children. GetChildren builds a where clause from this node and its
 * ancestors with GetQuery and appends Filter. It then asks the aviation charting service on a
 * QueuedTask for the key values and creates each missing child through the factory, handing over
 * the rest of the hierarchy and the filter. A node whose last child is removed takes itself out of
 * its parent.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Aviation.Models;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter
{
  internal abstract class ChangeReporterTreeItemViewModel : ViewModelBase, IChangeReporterTreeItem
  {
    /// <summary>
    /// Lock handed to EnableCollectionSynchronization so WPF bindings can read Children while items
    /// are added from another thread.
    /// </summary>
    private readonly object _collectionLock = new object();
    /// <summary>
    /// Ordered names of the levels below this node; SetHierarchies replaces the reference rather
    /// than copying it.
    /// </summary>
    List<string> HierarchyList = new List<string>();
    /// <summary>
    /// Falls back to Source_OID when no levels remain, making record IDs the leaf level; the value
    /// must be a TreeItemType name because GetChildren parses it with Enum.Parse.
    /// </summary>
    public string ChildKey
    {
      get
      {
        if (HierarchyList.Count > 0)
        {
          return HierarchyList.First();
        }
        return TreeItemType.Source_OID.ToString();
      }
    }
    public TreeItemType Type { get; set; }

    /// <summary>
    /// Becomes true after the first load attempt, even when that attempt failed or returned no
    /// keys.
    /// </summary>
    public bool ChildrenRetrieved { get; private set; }

    private IChangeReporterTreeItem _parent;
    public IChangeReporterTreeItem Parent
    {
      get => _parent;
      set => SetProperty(ref _parent, value, "Parent");
    }
    private ObservableCollection<IChangeReporterTreeItem> _children;
    public ObservableCollection<IChangeReporterTreeItem> Children
    {
      get { return _children; }
      protected set { SetProperty(ref _children, value, "Children"); }
    }
    private ICollectionView _childrenview;
    public ICollectionView ChildrenView
    {
      get { return _childrenview; }
      protected set { SetProperty(ref _childrenview, value, "ChildrenView"); }
    }

    private long[] _oids;
    public long[] OIDs
    {
      get { return _oids; }
      set { SetProperty(ref _oids, value, "OIDs"); }
    }
    private bool _IsExpanded;
    public bool IsExpanded
    {
      get { return _IsExpanded; }
      set { SetProperty(ref _IsExpanded, value, "IsExpanded"); }
    }
    private bool _IsSelected;
    public bool IsSelected
    {
      get { return _IsSelected; }
      set { SetProperty(ref _IsSelected, value, "IsSelected"); }
    }
    private bool _IsVisited;
    public bool IsVisited
    {
      get { return _IsVisited; }
      set { SetProperty(ref _IsVisited, value, "IsVisited"); }
    }

    private bool _hasChildren = true;
    public bool HasChildren
    {
      get { return _hasChildren; }
      set { SetProperty(ref _hasChildren, value, "HasChildren"); }
    }

    private bool _IsExpandable;
    public bool IsExpandable
    {
      get { return _IsExpandable; }
      set { SetProperty(ref _IsExpandable, value, "IsExpandable"); }
    }

    private CIMWorkspaceConnection _workspaceConnection;
    public CIMWorkspaceConnection WorkspaceConnection
    {
      get { return _workspaceConnection; }
      set { SetProperty(ref _workspaceConnection, value, "WorkspaceConnection"); }
    }
    public string WorkspaceConnectionString
    {
      get
      {
        return CartoXSerializer.SerializeObject(WorkspaceConnection);
      }
    }
    /// <summary>
    /// Extra clause appended to each query; CreateAppropriateChild copies it into every new child,
    /// so a filter set on a node reaches the subtree created after it.
    /// </summary>
    string Filter = null;

    /// <summary>
    /// Leaves Children, ChildrenView and the collection handlers unset; only the parent overload
    /// creates them.
    /// </summary>
    public ChangeReporterTreeItemViewModel()
    {

    }

    public ChangeReporterTreeItemViewModel(IChangeReporterTreeItem parent)
    {
      _parent = parent;
      if (parent != null) WorkspaceConnection = parent.WorkspaceConnection;
      else WorkspaceConnection = null;
      _children = new ObservableCollection<IChangeReporterTreeItem>();
      _childrenview = CollectionViewSource.GetDefaultView(_children);

      this.PropertyChanged += OnPropertyChanged;
      Children.CollectionChanged += Children_CollectionChanged;

      BindingOperations.EnableCollectionSynchronization(Children, _collectionLock);
    }

    /// <summary>
    /// Only a Remove that leaves the collection empty detaches the node, and Clear raises Reset, so
    /// it never triggers this. Parent must be set; afterwards both handlers are unsubscribed.
    /// </summary>
    private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Remove && Children.Count() == 0)
      {
        Parent.Children.Remove(this);
        this.PropertyChanged -= OnPropertyChanged;
        Children.CollectionChanged -= Children_CollectionChanged;
      }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// For example SetFilter("MapID = 'A'") stores "MapID = 'A' Or Status = &lt;Null&gt;", which
    /// GetChildrenKeys appends after " And ".
    /// </summary>
    public void SetFilter(string filter)
    {
      Filter = filter + " Or Status = <Null>";
    }
    /// <summary>
    /// Starts at the parent, not this node, and returns the nearest ancestor of type T, or null
    /// once the root is passed.
    /// </summary>
    public T GetParent<T>() where T : class
    {
      var p = Parent;
      var r = p as T;
      if (r != null)
        return r;
      if (p == null)
        return null;
      return p.GetParent<T>();
    }
    public bool HasParent<T>() where T : class
    {
      var p = Parent;
      var r = p as T;
      if (r != null)
        return true;
      return p.HasParent<T>();
    }
    /// <summary>
    /// Re-reads the workspace connection from the new parent, so a null parent leaves the
    /// connection null.
    /// </summary>
    public void SetParent(IChangeReporterTreeItem newParent)
    {
      Parent = newParent;
      WorkspaceConnection = Parent?.WorkspaceConnection;
    }
    public bool HasChild(TreeItemType type)
    {
      return Children.Any(x => x.Type == type);
    }

    public ChangeReporterChangeStatusViewModel GetStatusChild(CR_ChangeStatus status)
    {
      foreach (IChangeReporterTreeItem child in Children.Where(x => x.Type == TreeItemType.Status))
      {
        ChangeReporterChangeStatusViewModel s = child as ChangeReporterChangeStatusViewModel;
        if (s.ChangeStatus == status)
        {
          return s;
        }
      }
      return null;
    }

    /// <summary>
    /// Matches on ToString, which each node type overrides to return its key text, such as the
    /// class name for a source node.
    /// </summary>
    public ChangeReporterTreeItemViewModel GetChild(TreeItemType type, string name)
    {
      foreach (IChangeReporterTreeItem child in Children.Where(x => x.Type == type))
      {
        if (child.ToString() == name)
        {
          return child as ChangeReporterTreeItemViewModel;
        }
      }
      return null;
    }

    public void AddChild(IChangeReporterTreeItem item)
    {
      Children.Add(item);
    }

    /// <summary>
    /// The child gets this node's levels minus ChildKey, so from ["Status", "Source"] a new Status
    /// child gets ["Source"] and will list sources. Any exception, including one from a null
    /// factory result, is swallowed and null returned.
    /// </summary>
    public ChangeReporterTreeItemViewModel CreateAppropriateChild(string childName, TreeItemType type)
    {
      try
      {
        ChangeReporterTreeItemViewModel child = ChangeReporterTreeItemCreator.FactoryMethod(this, type, childName);

        List<string> newHierarchies = new List<string>();
        foreach (string h in HierarchyList)
        {
          if (ChildKey != h)
          {
            newHierarchies.Add(h);
          }
        }
        child.SetHierarchies(newHierarchies);
        child.Filter = Filter;
        return child;
      }
      catch (Exception ex)
      {
      }
      return null;
    }

    public void SetHierarchies(List<string> hierarchies)
    {
      // Clears the previous list before swapping unless it is the same instance, so anyone still
      // holding the old list sees it emptied.
      if (HierarchyList != null && !ReferenceEquals(HierarchyList, hierarchies) && HierarchyList.Count() > 0)
      {
        HierarchyList.Clear();
      }
      HierarchyList = hierarchies;
    }

    public List<string> GetHierarchies()
    {
      // Returns the live list, not a copy.
      return HierarchyList;
    }

    /// <summary>
    /// Doubles single quotes so text fits inside a SQL literal, turning it's into it''s.
    /// </summary>
    private static string EscapeQuotes(string text)
    {
      return text.Replace("'", "''");
    }

    /// <summary>
    /// Builds an And-joined where clause with one term per level: the passed value when type is
    /// that level, else the nearest ancestor's value, else an Is Not Null term. For MapID "M1" with
    /// no session ancestor it starts "SessionID Is Not Null And MapID = 'M1' And".
    /// </summary>
    public string GetQuery(TreeItemType type, string value)
    {
      string query = "";

      string sVal = type == TreeItemType.Session ? value : null;
      string sessionID = string.IsNullOrWhiteSpace(sVal) ? this.GetParent<ChangeReporterSessionViewModel>()?.SessionIDString : sVal;
      string s = string.IsNullOrWhiteSpace(sessionID) ? "SessionID Is Not Null" : string.Format("SessionID = '{0}'", EscapeQuotes(sessionID));
      query += $"{s} And ";

      string mIDVal = type == TreeItemType.MapID ? value : null;
      string mapID = string.IsNullOrWhiteSpace(mIDVal) ? this.GetParent<ChangeReporterMapIDViewModel>()?.MapID : mIDVal;
      string m = string.IsNullOrWhiteSpace(mapID) ? "MapID Is Not Null" : string.Format("MapID = '{0}'", EscapeQuotes(mapID));
      query += $"{m} And ";

      string sourceVal = type == TreeItemType.Source ? value : null;
      string source = string.IsNullOrWhiteSpace(sourceVal) ? this.GetParent<ChangeReporterSourceViewModel>()?.ClassName : sourceVal;
      string p = string.IsNullOrWhiteSpace(source) ? "Source Is Not Null" : string.Format("Source = '{0}'", EscapeQuotes(source));
      query += $"{p} And ";

      string changeTypeVal = type == TreeItemType.ChangeType ? value : null;
      string changeTypeStr = string.IsNullOrWhiteSpace(changeTypeVal) ? this.GetParent<ChangeReporterChangeTypeViewModel>()?.ChangeTypeString : changeTypeVal;
      if (!string.IsNullOrWhiteSpace(changeTypeStr))
      {
        // Enum.Parse throws on text that is not a CR_ChangeType member; the equality term is
        // written only when value is non-empty, otherwise Is Not Null.
        CR_ChangeType ChangeType = (CR_ChangeType)Enum.Parse(typeof(CR_ChangeType), changeTypeStr);
        string c = string.IsNullOrWhiteSpace(value) ? "ChangeType Is Not Null" : string.Format("ChangeType = '{0}'", ChangeType.ToString());
        query += $"{c} And ";
      }
      else
      {
        query += "ChangeType Is Not Null And ";
      }

      string statusVal = type == TreeItemType.Status ? value : null;
      string statusStr = string.IsNullOrWhiteSpace(statusVal) ? this.GetParent<ChangeReporterChangeStatusViewModel>()?.ChangeStatusString : statusVal;
      if (!string.IsNullOrWhiteSpace(statusStr))
      {
        int status = (int)(CR_ChangeStatus)Enum.Parse(typeof(CR_ChangeStatus), statusStr);
        string b = "";
        // Status 0 also matches null rows: the interpolation yields "(Status is NULL or Status =
        // '0') And ". Other statuses add a term only when value is non-empty.
        if (status == 0)
        {
          b = $"(Status is NULL or Status = '{0}') And ";
        }
        else
        {
          b = string.IsNullOrWhiteSpace(value) ? "" : $"Status = '{status}' And ";
        }
        query += b;
      }

      string oIDVal = type == TreeItemType.Source_OID ? value : null;
      // Source_OID comes only from value, never from ancestors, and has no trailing And, so it
      // closes the clause.
      string sourceOID = string.IsNullOrWhiteSpace(oIDVal) ? "Source_OID Is Not Null" : string.Format("Source_OID = '{0}'", EscapeQuotes(oIDVal));
      query += sourceOID;

      return query;
    }
    /// <summary>
    /// Maps the caller's runtime type to the level GetQuery should apply value to, defaulting to
    /// Source for any other type.
    /// </summary>
    private async Task<object[]> GetChildrenKeys(ChangeReporterTreeItemViewModel caller, string value)
    {
      var dd = new HashSet<string>();
      var key1 = new string[] { ChildKey };
      object[] children = new object[] { };
      var fieldalias = new Dictionary<string, string>();
      TreeItemType itemType = TreeItemType.Source;
      if (caller is ChangeReporterSessionViewModel)
      {
        itemType = TreeItemType.Session;
      }
      else if (caller is ChangeReporterSourceViewModel)
      {
        itemType = TreeItemType.Source;
      }
      else if (caller is ChangeReporterChangeStatusViewModel)
      {
        itemType = TreeItemType.Status;
      }
      else if (caller is ChangeReporterChangeTypeViewModel)
      {
        itemType = TreeItemType.ChangeType;
      }
      else if (caller is ChangeReporterMapIDViewModel)
      {
        itemType = TreeItemType.MapID;
      }

      try
      {
        string query = GetQuery(itemType, value);

        if (!string.IsNullOrWhiteSpace(Filter))
        {
          query += " And " + Filter;
        }
        // The service call runs on QueuedTask and fills children through its ref parameter.
        await QueuedTask.Run(() =>
        {
          var avService = AviationModule.AviationChartingService;
          avService.GetChangeReporterTreeItemChildren(WorkspaceConnectionString, ChildKey, query, ref children);
        });
      }
      catch (Exception ex)
      {
        // Failures stop here, so the caller receives the empty array rather than an exception.
        string s = ex.Message;
      }

      return children;
    }

    /// <summary>
    /// callerName is the node's own key text, used as the value for this node's level. A failed
    /// fetch shows a message and continues with no keys.
    /// </summary>
    public virtual async Task GetChildren(string callerName)
    {
      object[] childrenKeys = new object[] { };
      try
      {
        var results = await GetChildrenKeys(this, callerName);
        childrenKeys = results == null ? new object[] { } : results;
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ChangeReporterResources.ErrorGettingChildren ?? "", ChangeReporterResources.Error ?? "", MessageBoxButton.OK);
      }

      ChildrenRetrieved = true;
      // Throws if ChildKey is not a TreeItemType name, after ChildrenRetrieved is already true.
      var childItemType = (TreeItemType)Enum.Parse(typeof(TreeItemType), ChildKey);
      if (childrenKeys.Count() > 0)
      {
        foreach (object o in childrenKeys)
        {
          var childFieldName = "";

          if (childItemType == TreeItemType.Source_OID)
          {
            var numstring = o.ToString();
            int childO = 0;
            // Keys that do not parse as int are skipped; valid ones are normalised, so "0042"
            // becomes "42".
            if (!int.TryParse(numstring, out childO))
              continue;
            childFieldName = childO.ToString();
          }
          else if (childItemType == TreeItemType.Status)
          {
            var numstring = o.ToString();
            short i = -1;
            // Numeric text stays numeric, and a status name such as "Reviewed" becomes its number.
            // An unknown name makes Enum.Parse throw out of GetChildren to the subclass wrapper's
            // catch.
            if (!short.TryParse(numstring, out i))
            {
              i = (short)(int)(CR_ChangeStatus)Enum.Parse(typeof(CR_ChangeStatus), numstring);
            }

            childFieldName = i.ToString();
          }
          else
          {
            childFieldName = o as string;
          }

          // Reusing an existing child with the same type and name keeps repeated loads from adding
          // duplicates; a null from CreateAppropriateChild is not added.
          var child = GetChild(childItemType, childFieldName);
          if (child == null)
          {
            child = CreateAppropriateChild(childFieldName, childItemType);
            if (child != null)
              AddChild(child);
          }
        }
      }
    }


    public T GetChild<T>() where T : class
    {
      return Children.Where(x => x is T).First() as T;
    }
  }
}
