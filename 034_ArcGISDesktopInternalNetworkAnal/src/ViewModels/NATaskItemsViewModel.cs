/*
 * Presents a set of network analysis task items as a bindable list of item view models, with a
 * name for the whole set and a combined result severity. The constructor wraps each item and works
 * out whether all items share one task type, which decides Name. GetResultSeverityType folds the
 * severities of the wrapped items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
  internal sealed class NATaskItemsViewModel : ViewModelBase
  {
    #region Private Constants, Variables and Types

    private NATaskType _taskType;
    private readonly object _locks = new object();
    private readonly ObservableCollection<NATaskItemViewModel> _itemVMs = new ObservableCollection<NATaskItemViewModel>();

    #endregion

    #region Public Constructors
    public NATaskItemsViewModel(IEnumerable<NATaskItem> naTaskItems)
    {
      _itemVMs = new ObservableCollection<NATaskItemViewModel>(_itemVMs);
      // Lets WPF bindings read the collection while other threads change it, as long as those
      // threads hold _locks.
      BindingOperations.EnableCollectionSynchronization(_itemVMs, _locks);

      _taskType = NATaskType.None;
      bool hasTaskType = true;

      if (naTaskItems == null)
        naTaskItems = new List<NATaskItem>();

      foreach (NATaskItem taskItem in naTaskItems)
      {
        _itemVMs.Add(new NATaskItemViewModel(taskItem));

        hasTaskType = hasTaskType && (taskItem.TaskGroupDescriptor != null && taskItem.TaskGroupDescriptor.TaskType != NATaskType.None);

        // A missing descriptor, a None task type, or a task type that differs from the earlier
        // ones clears hasTaskType for all later items.
        if (hasTaskType)
        {
          if (_taskType != NATaskType.None)
          {
            hasTaskType = _taskType == taskItem.TaskGroupDescriptor.TaskType;
            if (!hasTaskType)
              _taskType = NATaskType.None;
          }
          else
            _taskType = taskItem.TaskGroupDescriptor.TaskType;
        }

        // Name is recomputed for each item, so it ends as the shared task type string or the
        // undefined label. With no items it stays null.
        Name = (hasTaskType) ? NAEnumConverter.TaskTypeToString(_taskType) : NATaskItemsViewRes.AnalysisTaskType_Undefined;      
      }
    }
    #endregion

    #region Public Properties
    public string Name { get; private set; }

    public ObservableCollection<NATaskItemViewModel> Items
    {
      get
      {
        return this._itemVMs;
      }
    }
    #endregion

    #region Public Properties
    public string ID
    {
      get { return "NATaskItemsStatus"; }
    }
    #endregion

    #region Internal Functions
    internal NAResultSeverityType GetResultSeverityType()
    {
      // Starts from None and combines each item's severity in order, so an empty list yields None.
      return 
        this._itemVMs.Aggregate(NAResultSeverityType.None, (current, vm) => NAEnumConverter.CompositeResultSeverityType(current, vm.ResultSeverityType));
    }
    #endregion
  }
}
