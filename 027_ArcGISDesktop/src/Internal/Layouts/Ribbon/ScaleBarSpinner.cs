using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Base of the ribbon spinners over the selected scale bars: Query shows their value as the selection
  /// or the elements change; a value typed goes to ApplyAsync, which edits the bars' CIM definitions and
  /// then, through this base, commits them as one update.
  /// </summary>
  internal abstract class ScaleBarSpinner : Spinner, IDisposable
  {
    private bool _initialized;
    private bool _initializing;

    internal ScaleBarSpinner()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
      ElementEvent.Subscribe(OnElementEvent);
    }

    public void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args) => Initialize();

    private void OnElementEvent(ElementEventArgs args)
    {
      if (args?.Hint == ElementEventHint.PropertyChanged)
        Initialize();
    }

    private void Initialize()
    {
      if ((LayoutsModule.ActiveLayoutView?.ElementSelectionCount ?? 0) <= 0)
        return;
      _initialized = true;
      _initializing = true;
      try
      {
        Query();
      }
      finally
      {
        _initializing = false;
      }
    }

    protected abstract void Query();

    protected override void OnUpdate()
    {
      if (!_initialized)
        Initialize();
    }

    protected override async void OnValueChanged(double? value)
    {
      if (_initializing)
        return;
      await ApplyAsync(value);
    }

    /// <summary>Commits the CIM definitions of the selected scale bars, as the spinner has edited them.</summary>
    internal virtual async Task ApplyAsync(double? value)
    {
      var view = LayoutsModule.ActiveLayoutView;
      var scaleBars = ElementUtil.SelectedElements?.OfType<ScaleBar>().ToArray();
      if (view?.Layout == null || scaleBars == null || scaleBars.Length == 0)
        return;
      await view.Layout.OperationManager.DoAsync(new UpdateElementsOperation(view.Layout, scaleBars.Select(sb => sb.Name).ToArray(),
        scaleBars.Select(sb => sb.CIMElement).ToArray(), Resources.OperationUpdateScaleBars, false, true));
    }
  }
}
