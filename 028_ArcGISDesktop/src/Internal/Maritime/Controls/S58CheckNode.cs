/*
 * Represents one check in a validation results tree and holds the error nodes reported for it.
 * Errors are added under a private lock and exposed to binding through a read-only wrapper tied to
 * that lock, plus a lazily created default collection view that carries the search filter. Setting
 * a geometry toggle pushes the value to every child, then recomputes the node's own toggle from
 * its children and asks the owning validation view model to re-evaluate overlays. The Evaluate
 * methods can also be called on their own to refresh that derived state.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
  internal class S58CheckNode : PropertyChangedBase
  {
    private S58ValidationResultsVM _validationVM;
    /// <summary>
    /// Guards _errors for adding, filtering and the aggregate queries; it is also handed to the
    /// binding helper so WPF reads the collection under the same lock.
    /// </summary>
    object _collectionLock = new object();
    CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
    private bool _isVisible = true;
    /// <summary>
    /// Nullable, so a third indeterminate state can be bound; it starts as false.
    /// </summary>
    private bool? _isMarkedAsCompleted = false;

    public S58CheckNode(S58ValidationResultsVM validationVM)
    {
      _errors = new ObservableCollection<ErrorNode>();
      // The wrapper views the same collection, so errors added later show through ErrorNodes
      // without copying.
      _errorsRO = new ErrorNodeRO(_errors);
      _validationVM = validationVM;
    }

    public S58Check S58Check { get; set; }

    public int CountErrors
    {
      get
      {
        return (_errors.Count);
      }
    }

    ObservableCollection<ErrorNode> _errors
    {
      get; set;
    }

    ErrorNodeRO _errorsRO
    {
      get; set;
    }

    public void AddError(ErrorNode err)
    {
      lock (_collectionLock)
      {
        _errors.Add(err);
      }
      // Raised after the lock is released, so listeners do not run while the lock is held.
      this.NotifyPropertyChanged("CountErrors");
    }

    public ErrorNodeRO ErrorNodes
    {
      get
      {
        // Registration is repeated on each read, before the wrapper is returned, so any binding
        // that reaches the wrapper finds it tied to _collectionLock.
        _collectionBindingHelper.EnableCollectionSynchronization(_errorsRO, _collectionLock);
        return (_errorsRO);
      }
    }
    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }
      set
      {
        SetProperty(ref _isVisible, value);
      }
    }
    public bool? IsMarkedAsCompleted
    {
      get
      {
        return _isMarkedAsCompleted;
      }
      set 
      { 
        SetProperty(ref _isMarkedAsCompleted, value); 
      }
    }

    private System.ComponentModel.ICollectionView _errorNodesView;
    public System.ComponentModel.ICollectionView ErrorNodesView
    {
      get
      {
        // Created once and reused, so Filter and Refresh in the search methods always act on the
        // view that bindings display.
        if (_errorNodesView == null)
        {
          _errorNodesView = System.Windows.Data.CollectionViewSource.GetDefaultView(ErrorNodes);                   
        }
        return _errorNodesView;
      }
    }
    public void SetSearchFilter(string searchText)
    {
      // An FENode matches on any of four fields, other errors on NAME only. A matching child
      // clears its own filter so its whole subtree shows. A non-matching child with children
      // filters them and stays visible only if some remain; for example, if a child's name lacks
      // the text but one grandchild's LNAM contains it, the child stays with just that grandchild.
      Predicate<object> compareTo = obj =>
      {
        var error = (ErrorNode)obj;
        var contains = false;
        var feError = error as FENode;
        if (feError != null)
        {
          contains = S58ErrMgrUtil.ContainsIgnoreCase(feError.LNAM, searchText) || S58ErrMgrUtil.ContainsIgnoreCase(feError.NAME, searchText)
                  || S58ErrMgrUtil.ContainsIgnoreCase(feError.S57Object, searchText) || S58ErrMgrUtil.ContainsIgnoreCase(feError.GdbFeatureClass, searchText);
        }
        else
        {
          contains = S58ErrMgrUtil.ContainsIgnoreCase(error.NAME, searchText);
        }
       
        if (contains)
        {
          error.ResetSearchFilter();
          return contains;
        }
        else
        {
          if (error.ChildrenNodes.Count > 0 && error.ChildrenNodesView != null)
          {
            error.SetSearchFilter(searchText);
            return !error.ChildrenNodesView.IsEmpty;
          }
          else { return false; }
        }
      };
      lock (_collectionLock)
      {
        ErrorNodesView.Filter = compareTo;
        ErrorNodesView.Refresh();
      }
    }

    public void ResetSearchFilter()
    {
      lock (_collectionLock)
      {
        // Children are cleared before this node's filter, so restoring the view shows complete
        // subtrees.
        foreach (var child in ErrorNodes)
        {
          child.ResetSearchFilter();
        }
        ErrorNodesView.Filter = null;
        ErrorNodesView.Refresh();
      }
    }
    public bool ChildrenHavePrimitiveGeometry
    {
      get
      {
        lock (_collectionLock)
        {
          return ErrorNodes.Any(x => x.HasPrimitiveGeometry || x.ChildrenHavePrimitiveGeometry);
        }
      }
    }

    public bool ChildrenHaveErrorGeometry
    {
      get
      {
        lock (_collectionLock)
        {
          return ErrorNodes.Any(x => x.HasErrorGeometry || x.ChildrenHaveErrorGeometry);
        }
      }
    }

    bool _childrenPrimitiveGeometryToggledOn = false;
    public bool ChildrenPrimitiveGeometryToggledOn
    {
      get
      {
        return _childrenPrimitiveGeometryToggledOn;
      }
      set
      {
        ErrorNode[] errors;
        lock (_collectionLock)
        {
          // Copied under the lock and walked outside it, so the lock is not held while children
          // toggle geometry.
          errors = ErrorNodes.ToArray();
        }
        foreach (var error in errors)
        {
          if (error.HasPrimitiveGeometry)
          {
            error.TogglePrimitiveGeometry(value);
          }

          // The backing field is not written here; the next call derives it from the children, so
          // setting true reads back false when no child turns anything on.
          error.ChildrenPrimitiveGeometryToggledOn = value;
        }

        EvaluateChildrenPrimitiveGeometryToggleState();

        _validationVM.EvaluateHasOverlays();
      }
    }
    bool _childrenErrorGeometryToggledOn = false;
    public bool ChildrenErrorGeometryToggledOn
    {
      get
      {
        return _childrenErrorGeometryToggledOn;
      }
      set
      {
        ErrorNode[] errors;
        lock (_collectionLock)
        {
          errors = ErrorNodes.ToArray();
        }
        foreach (var error in errors)
        {
          if (error.HasErrorGeometry)
          {
            error.ToggleErrorGeometry(value);
          }

          error.ChildrenErrorGeometryToggledOn = value;
        }

        EvaluateChildrenErrorGeometryToggleState();

        _validationVM.EvaluateHasOverlays();
      }
    }


    public void EvaluateChildrenPrimitiveGeometryToggleState()
    {
      bool anyPrimitiveOn;
      lock (_collectionLock)
      {
        anyPrimitiveOn = ErrorNodes.Any(x => x.PrimitiveGeometryToggledOn || x.ChildrenPrimitiveGeometryToggledOn);
      }
      // True when any child is on itself or has an on descendant branch; SetProperty notifies only
      // when the value changes.
      if (anyPrimitiveOn)
        SetProperty(ref _childrenPrimitiveGeometryToggledOn, true, "ChildrenPrimitiveGeometryToggledOn");
      else
        SetProperty(ref _childrenPrimitiveGeometryToggledOn, false, "ChildrenPrimitiveGeometryToggledOn");

      _validationVM.EvaluateHasOverlays();
    }

    public void EvaluateChildrenErrorGeometryToggleState()
    {
      bool anyErrorOn;
      lock (_collectionLock)
      {
        // Same derivation as the primitive case, applied to error geometry.
        anyErrorOn = ErrorNodes.Any(x => x.ErrorGeometryToggledOn || x.ChildrenErrorGeometryToggledOn);
      }
      if (anyErrorOn)
        SetProperty(ref _childrenErrorGeometryToggledOn, true, "ChildrenErrorGeometryToggledOn");
      else
        SetProperty(ref _childrenErrorGeometryToggledOn, false, "ChildrenErrorGeometryToggledOn");

      _validationVM.EvaluateHasOverlays();
    }
  }

  /// <summary>
  /// Read-only view over a list of check nodes, so consumers can observe changes but cannot add or
  /// remove nodes.
  /// </summary>
  internal class S58CheckNodeCollectionRO : ReadOnlyObservableCollection<S58CheckNode>
  {
    public S58CheckNodeCollectionRO(ObservableCollection<S58CheckNode> list) : base(list)
    {
    }
  }
}
