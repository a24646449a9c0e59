using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The base of the element pane's panels: while shown, the active layout view's selected elements and copies of their
  /// definitions; values read from and written to the definitions by property path (a value the elements do not share reads
  /// as the default); the changed definitions committed back as one operation. A panel flagged IsStyle edits a catalog style
  /// instead and holds no elements.
  /// </summary>
  internal abstract class ElementPanelVMBase : ViewModelBase
  {
    protected View _view;
    protected IElementContainer _container;
    protected Element[] _elements;
    protected CIMElement[] _cimElements;
    private bool _initialized;

    internal bool IsStyle { get; set; }

    protected Layout Layout => _container as Layout;

    internal abstract string Caption { get; }

    internal virtual void Create() { }

    internal virtual void Dispose() { }

    internal virtual string GetScrollBarVisibility() => "Auto";

    /// <summary>Takes the active element view's (a layout or map view) selected elements and copies of their definitions; in style mode, none.</summary>
    protected virtual void Init()
    {
      _initialized = true;
      if (IsStyle)
        return;
      _view = LayoutsModule.ActiveElementView;
      _container = _view?.ElementContainer;
      string[] names = (_container as ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal)?.SelectedElementNames ?? new string[0];
      _elements = names.Select(n => _container.FindElement(n) as Element).Where(e => e != null).ToArray();
      _cimElements = _elements.Select(e => e.GetDefinition()).ToArray();
    }

    /// <summary>The controls' parent: a panel is initialized while it holds elements or edits a style.</summary>
    public bool Initialized() => _initialized;

    public void NotifyChanged(string propName, bool setModified = false) => NotifyPropertyChanged(propName);

    protected virtual void UnInit()
    {
      _initialized = false;
      _view = null;
      _container = null;
      _elements = null;
      _cimElements = null;
    }

    /// <summary>Shown, the panel takes the selection (unless a panel already did) and reads it; hidden, it lets it go.</summary>
    internal virtual async Task OnShowAsync(bool show)
    {
      if (!show)
      {
        if (_initialized)
          UnInit();
        return;
      }
      if (!_initialized)
        Init();
      if (IsStyle)
        await QueryStyle();
      else
        await Query();
    }

    internal virtual Task Query() => Task.CompletedTask;

    public virtual Task QueryStyle() => Query();

    /// <summary>The value at the path that all the definitions share; the default where they differ or have none.</summary>
    internal virtual T InitialValue<T>(string propertyName, T defaultVal) => InitialValue(propertyName, defaultVal, (a, b) => a.Equals(b));

    internal T InitialValue<T>(string propertyName) => InitialValue(propertyName, default(T));

    internal virtual T InitialValue<T>(string propertyName, T defaultVal, Func<T, T, bool> compFunc)
    {
      if (_cimElements == null || _cimElements.Length < 1)
        return defaultVal;
      try
      {
        T value = LayoutUtil.GetValue<T>(_cimElements[0], propertyName);
        for (int i = 1; i < _cimElements.Length; i++)
        {
          T other = LayoutUtil.GetValue<T>(_cimElements[i], propertyName);
          if ((value != null || other != null) && (value == null || !compFunc(value, other)))
            return defaultVal;
        }
        return value;
      }
      catch (Exception)
      {
        return defaultVal;
      }
    }

    /// <summary>Sets the value at the path on every definition; the commit applies them.</summary>
    internal virtual void WriteValue<T>(string propertyName, T value)
    {
      if (_cimElements == null)
        return;
      foreach (CIMElement cimElement in _cimElements)
        LayoutUtil.SetValue(cimElement, propertyName, value);
    }

    /// <summary>Whether the commit under way goes into the undo history.</summary>
    private bool _addToHistory = true;

    /// <summary>Whether a commit of the panel is under way: the panels that write in several steps set it while they write, and edits that come meanwhile wait for it or give way.</summary>
    internal bool Committing { get; set; }

    /// <summary>Commits the changed definitions; where the commit may alter names the panel reads the elements again afterwards (a rename's new name).</summary>
    /// <remarks>With addToHistory false the update is left out of the undo history (the panel's own update operation reads it).</remarks>
    internal async Task CommitAsync(string description = null, bool alterNames = true, bool addToHistory = true)
    {
      _addToHistory = addToHistory;
      try
      {
        await DoUpdateOperation(_container, description);
      }
      finally
      {
        _addToHistory = true;
      }
      if (alterNames)
        await Query();
    }

    /// <summary>Sets the value at the path on the panel's definitions (or parts) and commits them.</summary>
    internal Task CommitAsync<T>(string propertyName, T value, string description)
    {
      WriteValue(propertyName, value);
      return CommitAsync(description);
    }

    /// <summary>CommitAsync of the value, started from a property setter that can't await it (a failure is raised again under this name).</summary>
    internal void Commit<T>(string propertyName, T value, string description) =>
      ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => CommitAsync(propertyName, value, description), nameof(Commit));

    /// <summary>Replaces the elements' definitions with the panel's as one operation of the container.</summary>
    protected virtual async Task DoUpdateOperation(IElementContainer container, string description = null)
    {
      if (container == null || _elements == null || _elements.Length < 1)
        return;
      string[] names = _elements.Select(e => e.Name).ToArray();
      var op = new UpdateElementsOperation(container, names, _cimElements, description, addToHistory: _addToHistory);
      await (container as ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal).OperationManager.DoAsync(op);
    }

    /// <summary>The attributes of a length edited in the page units of the panel's layout.</summary>
    public ArcGIS.Desktop.Internal.Core.CommonControls.DoubleEditAttributes PageUnitAttributes => GetPageUnitAttributes(_container);

    /// <summary>The attributes of a value edited in the page units of the container's layout (millimeters where it has none).</summary>
    internal static ArcGIS.Desktop.Internal.Core.CommonControls.DoubleEditAttributes GetPageUnitAttributes(IElementContainer container)
    {
      return new ArcGIS.Desktop.Internal.Core.CommonControls.DoubleEditAttributes
      {
        Type = ArcGIS.Desktop.Internal.Core.CommonControls.DoubleEditType.PageUnits,
        Units = (container as ArcGIS.Desktop.Internal.Layouts.ILayout)?.DisplayUnit
      };
    }

    public string this[string propertyName] => ValidateProperty(propertyName);

    public string Error => null;

    protected virtual string ValidateProperty(string propertyName) => null;
  }
}
