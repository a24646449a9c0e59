using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Utilities.PerfMeter;
using ArcGIS.Desktop.Internal.Framework.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Properties = ArcGIS.Desktop.Framework.Properties;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// View model of the HTTP pane: the HTTP requests that the application sends while the pane is open,
  /// as the runtime's HTTP handler reports them (its diagnostic events of each outgoing request), kept
  /// sorted by the chosen column; the selected request's parameters or response headers; and the jump
  /// to the requests of a task that another pane asks for.
  /// </summary>
  internal class ArcMonHTTPVM : PropertyChangedBase, IArcMonPane, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
  {
    internal const string ListenerName = "HttpHandlerDiagnosticListener";
    internal const string RequestStart = "System.Net.Http.HttpRequestOut.Start";
    internal const string RequestStop = "System.Net.Http.HttpRequestOut.Stop";

    private readonly object _lock = new object();
    private readonly SortableObservableCollection<HTTPLogItem> _items = new SortableObservableCollection<HTTPLogItem>();
    private readonly Dictionary<HttpRequestMessage, HTTPLogItem> _running = new Dictionary<HttpRequestMessage, HTTPLogItem>();
    private readonly List<IDisposable> _subscriptions = new List<IDisposable>();
    private HTTPLogItem _selectedItem;
    private bool _showResponse;

    public ArcMonHTTPVM()
    {
      PerfMeterVM.Current.HttpActivated += SelectTaskID;
      _subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(this));
    }

    /// <summary>The requests, in the chosen order.</summary>
    public SortableObservableCollection<HTTPLogItem> Items => _items;

    public HTTPLogItem SelectedItem
    {
      get => _selectedItem;
      set
      {
        if (_selectedItem == value)
          return;
        _selectedItem = value;
        NotifyPropertyChanged(nameof(SelectedItem));
        NotifyPropertyChanged(nameof(SelectedItemDetails));
      }
    }

    /// <summary>True to show the selected request's response headers, false for its parameters.</summary>
    public bool ShowResponse
    {
      get => _showResponse;
      set
      {
        if (_showResponse == value)
          return;
        _showResponse = value;
        NotifyPropertyChanged(nameof(ShowResponse));
        NotifyPropertyChanged(nameof(SelectedItemDetails));
      }
    }

    public IReadOnlyList<KeyValuePair<string, string>> SelectedItemDetails =>
      _selectedItem == null ? Array.Empty<KeyValuePair<string, string>>() : _showResponse ? _selectedItem.Response : _selectedItem.Parameters;

    public void OnSelectionChanged(IList selectedItems) =>
      SelectedItem = selectedItems != null && selectedItems.Count > 0 ? selectedItems[0] as HTTPLogItem : null;

    public void ConfigureSort(HTTPLogItem.SortColumn sortCol, SortOrder order)
    {
      lock (_lock)
      {
        HTTPLogItem.ConfigureSort(sortCol, order);
        _items.Sort();
      }
    }

    /// <summary>Selects the first request sent from the task.</summary>
    internal void SelectTaskID(long taskID)
    {
      lock (_lock)
        SelectedItem = _items.FirstOrDefault(item => item.TaskID == taskID);
      if (SelectedItem == null)
        ShowNoItemFound();
    }

    private static void ShowNoItemFound() =>
      MessageBox.Show(PerfMeterWindow.PerfWindow, Properties.Resources.NoItemFound, Properties.Resources.WarningCaption, MessageBoxButton.OK);

    #region The runtime's HTTP events

    void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
    {
      if (listener.Name == ListenerName)
        lock (_lock)
          _subscriptions.Add(listener.Subscribe(this));
    }

    void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> evt)
    {
      if (!(Payload(evt.Value, "Request") is HttpRequestMessage request))
        return;
      lock (_lock)
      {
        if (evt.Key == RequestStart)
        {
          var item = new HTTPLogItem(request, Task.CurrentId ?? 0, DateTime.Now);
          _running[request] = item;
          Insert(item);
        }
        else if (evt.Key == RequestStop && _running.Remove(request, out HTTPLogItem item))
        {
          // Taken out and put back, as its status and duration may move it.
          _items.Remove(item);
          item.Complete(Payload(evt.Value, "Response") as HttpResponseMessage, DateTime.Now);
          Insert(item);
        }
      }
    }

    public void OnCompleted() { }

    public void OnError(Exception error) { }

    private static object Payload(object payload, string name) => payload?.GetType().GetProperty(name)?.GetValue(payload);

    private void Insert(HTTPLogItem item)
    {
      int index = _items.BinarySearch(item);
      _items.Insert(index < 0 ? ~index : index, item);
    }

    #endregion

    #region IArcMonPane

    public FrameworkElement OnCreate()
    {
      var page = new ArcMonHTTP() { DataContext = this };
      // The requests arrive on the threads that send them.
      BindingOperations.EnableCollectionSynchronization(_items, _lock);
      return page;
    }

    /// <summary>The list follows the requests as they are sent; there is nothing to load on activation.</summary>
    public void OnActivateTab(bool isActive) { }

    public void OnDestroy()
    {
      PerfMeterVM.Current.HttpActivated -= SelectTaskID;
      lock (_lock)
      {
        foreach (IDisposable subscription in _subscriptions)
          subscription.Dispose();
        _subscriptions.Clear();
      }
    }

    public void OnRefresh()
    {
      lock (_lock)
        _items.Sort();
    }

    #endregion
  }
}
