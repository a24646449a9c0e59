using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
  /// <summary>
  /// Replaces whole element definitions on a layout or other element container and can restore them
  /// on undo, together with any surrounds tied to a replaced map frame.
  /// </summary>
  internal class UpdateElementsOperation : LayoutOperationBase
  {
    protected int _projID;
    protected IElementContainer _container;
    protected CIMElement[] _cimElements;
    protected ICIMPayload[] _oldPayloads;
    protected string[] _oldNames;
    protected string[] _newNames;
    protected string _description;

    protected string[] _associatedNames;
    protected ICIMPayload[] _oldAssociatedPayloads;
    protected CIMElement[] _associatedCIMElements;

    private double _mapScale;
    private bool _needsRedraw;
    private bool _canUndo = true;
    private bool _canRedo = true;
    private bool _rebuildTOC;
    private bool _notifyElementEvent;

    #region Constructors

    /// <param name="addToHistory">False: the update is left out of the undo history (it can be neither undone nor redone).</param>
    /// <param name="allowUndo">False: the update cannot be undone.</param>
    /// <param name="allowRedo">False: the update cannot be redone.</param>
    /// <param name="dragging">True: a step of a drag in progress, kept out of the undo history like addToHistory false.</param>
    /// <param name="rebuildTOC">True: the contents of the panes that show the layout are made again after the update and its undo
    /// (the update reorders what the contents show, extent indicators or grids moved between map frames).</param>
    /// <param name="suppressLayersSync">True: the contents, with the map frames' layers, are not made again (a map frame's camera alone moves).</param>
    /// <param name="update">False: the elements are updated without drawing the layout again.</param>
    /// <param name="notifyElementEvent">True: the update and its undo publish the elements' PropertiesChanged element event.</param>
    public UpdateElementsOperation(IElementContainer container, string[] names, CIMElement[] cimElements, string description = null, bool showProgress = true, bool needsRedraw = true,
      bool addToHistory = true, bool allowUndo = true, bool allowRedo = true, bool dragging = false, bool rebuildTOC = false, bool suppressLayersSync = false,
      bool update = true, bool notifyElementEvent = false)
      : base(showProgress)
    {
      InternalConstruct(container, names, cimElements, description, showProgress, needsRedraw && update);
      _canUndo = addToHistory && allowUndo && !dragging;
      _canRedo = addToHistory && allowRedo && !dragging;
      _rebuildTOC = rebuildTOC && !suppressLayersSync;
      _notifyElementEvent = notifyElementEvent;
    }

    /// <summary>
    /// For an update whose elements are known only when it runs: the derived operation gives them to InternalConstruct then.
    /// </summary>
    protected UpdateElementsOperation(IElementContainer container)
      : base(true)
    {
      InternalConstruct(container, null, null);
    }

    #endregion Constructors

    internal void InternalConstruct(IElementContainer container, string[] names, CIMElement[] cimElements, string description = null, bool showProgress = true, bool needsRedraw = true)
    {
      ElementUtil.EnsureActiveMapScale(container);

      if (names == null)
        names = new string[0];
      if (cimElements == null)
        cimElements = new CIMElement[0];

      _projID = Project.Current != null ? Project.Current.GetID() : -1;
      _container = container;
      int count = names.Length;
      // A null container or names and elements of unequal length leave every array empty, so Do
      // and DoAsync run nothing and Do returns false.
      if (container == null || names.Length != cimElements.Length)
        count = 0;
      _cimElements = new CIMElement[count];
      _oldNames = new string[count];
      _oldPayloads = new ICIMPayload[count];
      _newNames = new string[count];
      for (int i = 0; i < count; i++)
      {
        _cimElements[i] = cimElements[i];
        _oldNames[i] = names[i];
        // Each entry pairs with the name at the same index, so _oldNames[i] is the element that
        // _cimElements[i] replaces.
        _newNames[i] = cimElements[i]?.Name;
      }

      _description = string.IsNullOrEmpty(description) ? Properties.Resources.OperationUpdateElements : description;

      // get the associated surround names
      List<string> associatedNames = null;
      foreach (var cimElem in _cimElements)
      {
        if (cimElem is CIMMapFrame)
        {
          //Find all map is associated surrounds
          if (associatedNames == null)
            associatedNames = new List<string>();
          // Surrounds are gathered at construction so undo can restore them, since changing a map
          // frame can also alter the surrounds tied to it.
          var associatedSurrounds = MapFrame.FindSurrounds(container as Layout, _oldNames[Array.IndexOf(_cimElements, cimElem)]);
          if (associatedSurrounds != null && associatedSurrounds.Any())
            associatedNames.AddRange(associatedSurrounds.Select(e => e.Name));
        }
      }
      _associatedNames = associatedNames?.ToArray();

      // The scale is taken once here so that do, redo and undo all apply the same map scale.
      _mapScale = LayoutsModule.GetActiveMapScale();
      _needsRedraw = needsRedraw;
    }

    #region Overrides

    /// <summary>
    /// Gets the undo/redo operation description.
    /// </summary>
    public override string Name
    {
      get
      {
        string names = "";
        // Joins the old names with the culture's list separator, for example "Map Frame" and
        // "Legend" become "Map Frame,Legend" where the separator is a comma, and puts them into
        // the description's {0}.
        for (int i = 0; i < _oldNames.Count(); i++)
        {
          names += _oldNames[i];
          if (i < _oldNames.Count() - 1)
            names += CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }
        return string.Format(_description, names);
      }
    }

    /// <summary>
    /// Gets the undo/redo operation category.
    /// </summary>
    public override string Category
    {
      get { return Properties.Resources.Operations_ElementCategory; }
    }

    public override bool CanUndo => _canUndo;

    public override bool CanRedo => _canRedo;

    #endregion Overrides

    #region Overrides

    /// <summary>
    /// Called when the operation executes.
    /// </summary>
    /// <returns>True to continue, or false to cancel the operation.</returns>
    protected override Task DoAsync()
    {
      // With nothing to update the task completes at once without queuing any work.
      if (!_oldNames.Any())
        return Task.FromResult(0);

      return QueuedTask.Run(() => DoInternal(), Progressor, TaskCreationOptions.None);
    }

    /// <summary>
    /// Called when the operation executes.
    /// </summary>
    /// <returns>True to continue, or false to cancel the operation.</returns>
    protected override bool Do()
    {
      // Do runs synchronously, so it must already be on the CIM thread that DoAsync reaches
      // through QueuedTask.
      LayoutUtil.EnsureCIMThread();
      if (!_oldNames.Any())
        return false;

      return DoInternal();
    }

    /// <summary>
    /// Returns false when there is nothing to update, the elements cannot be found, or an
    /// exception was thrown (it is logged).
    /// </summary>
    protected virtual bool DoInternal()
    {
      try
      {
        //Save a CIMPayload copy of the updated cim elements
        //Keep the old element payload for undo/redo
        if (_oldNames?.Any() != true || _cimElements?.Any() != true || _container == null)
          return false;

        // The new definitions are serialized before anything changes, so a failure here leaves the
        // layout as it was.
        var payloads = new ICIMPayload[_cimElements.Length];
        for (int i = 0; i < _cimElements.Length; i++)
        {
          payloads[i] = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_cimElements[i], CIMPayloadFormat.XML);
        }

        //Save current element copy as payloads
        _oldPayloads = LayoutsModule.ElementService.QueryElements(_projID, (_container as IElementContainerInternal).URI, _oldNames, SerializationFlags.complete);

        //Save current associated element copy as payloads
        if (_associatedNames?.Any() == true)
          _oldAssociatedPayloads = LayoutsModule.ElementService.QueryElements(_projID, (_container as IElementContainerInternal).URI, _associatedNames, SerializationFlags.complete);

        //verify if elements exist prior to update
        var oldElements = _oldNames.Select(elementName => _container?.FindElement(elementName, true)).Cast<Element>()?.ToList();
        // The current state is read again on every run, including redo, so undo always restores
        // what came just before the latest update.
        if (oldElements?.Any() != true || oldElements.Contains(null))
          return false;

        // Elements are looked up by their old names, and a new definition may rename them.
        LayoutsModule.ElementService.UpdateElements(_projID, (_container as IElementContainerInternal).URI, _oldNames, payloads, _mapScale, _needsRedraw);

        //Update new names for new CIM elements on Try
        _newNames = oldElements?.Select(e => e?.CIMElement?.Name)?.ToArray();
        AfterUpdate(oldElements);
      }
      catch (Exception exc)
      {
        string names = "";
        foreach (var cimElem in _cimElements)
          names += cimElem.Name + ",";
        EventLog.Write(EventLog.EventType.Error, $"The layout element {names} could be not updated because of an exception thrown in DoInternal.", false);
        EventLog.Write(EventLog.EventType.Error, exc.Message, false);
        return false;
      }

      return true;
    }

    protected override Task RedoAsync() => DoAsync();

    /// <summary>
    /// Undo needs one saved payload for each current name, and with any mismatch it does nothing.
    /// </summary>
    protected override Task UndoAsync()
    {
      if (_newNames?.Any() != true || _oldPayloads?.Any() != true || _newNames.Count() != _oldPayloads.Count())
        return Task.FromResult(0);

      return QueuedTask.Run(() => UndoInternal());
    }

    protected virtual void UndoInternal()
    {
      try
      {
        //Get all selected elements by container
        var selectedElements = (_container as IElementContainerInternal)?.SelectedElementNames?.Select(name => _container.FindElement(name, true) as Element).ToList();

        //restore old names of old selected elements 
        LayoutsModule.ElementService.UpdateElements(_projID, (_container as IElementContainerInternal).URI, _newNames, _oldPayloads, _mapScale, true);

        //undo associatedNames if exsists
        if (_associatedNames?.Any() == true)
          LayoutsModule.ElementService.UpdateElements(_projID, (_container as IElementContainerInternal).URI, _associatedNames, _oldAssociatedPayloads, _mapScale, true);

        AfterUpdate(_newNames.Select(name => _container.FindElement(name, true) as Element).ToList());

        //remove map grid/extent indicators selections from the container
        var selElmtParts = (_container as Layout)?.SelectedElementParts;

        // A selected grid or extent indicator whose map frame no longer holds a part of that name
        // would stay selected after undo, so the part selection is cleared.
        if (selElmtParts != null && selElmtParts.Count() > 0)
        {
          foreach (var part in selElmtParts)
          {
            if (part is CIMMapGrid || part is CIMExtentIndicator)
            {
              bool map_exists = false;
              foreach (var e in selectedElements)
              {
                if (e.CIMElement is CIMMapFrame && part is CIMMapGrid)
                {
                  CIMMapFrame mapFrameElement = e.CIMElement as CIMMapFrame;
                  if (mapFrameElement.Grids == null ? false : mapFrameElement.Grids.Count(mg => mg.Name == (part as CIMMapGrid).Name) > 0)
                    map_exists = true;
                }
                else if (e.CIMElement is CIMMapFrame && part is CIMExtentIndicator)
                {
                  CIMMapFrame mapFrameElement = e.CIMElement as CIMMapFrame;
                  if (mapFrameElement.ExtentIndicators == null ? false : mapFrameElement.ExtentIndicators.Count(ei => ei.Name == (part as CIMExtentIndicator).Name) > 0)
                    map_exists = true;
                }
              }
              if (!map_exists)
              {
                if (!((_container as Layout) is Layout layout))
                  break;
                layout.ClearElementPartSelection();
                // Clearing removes the whole part selection, so checking further parts would
                // achieve nothing.
                break;
              }
            }
          }
        }
      }
      catch (Exception exc)
      {
        EventLog.Write(EventLog.EventType.Error, $"UpdateElementsOperation.UndoInternal: {exc.Message}", false);
      }
    }
    #endregion Overrides

    /// <summary>
    /// What the update and its undo tell once the elements changed: the element event for them and the contents made again, as the
    /// operation was asked.
    /// </summary>
    private void AfterUpdate(IList<Element> elements)
    {
      if (_notifyElementEvent)
        ArcGIS.Desktop.Layouts.Events.ElementEvent.Publish(new ArcGIS.Desktop.Layouts.Events.ElementEventArgs(
          ArcGIS.Desktop.Layouts.Events.ElementEventHint.PropertiesChanged, _container, elements.Where(e => e != null).ToArray()));

      if (!_rebuildTOC || !(_container is Layout layout))
        return;
      ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
      {
        foreach (var pane in FrameworkApplication.Panes.FindLayoutPanes(layout)?.OfType<LayoutPaneViewModel>() ?? Enumerable.Empty<LayoutPaneViewModel>())
        {
          var contents = pane.LayoutViewInternal?.ContentsVM;
          if (contents == null)
            continue;
          contents.Create();
          contents.SyncSelection();
        }
      }, System.Windows.Threading.DispatcherPriority.Normal);
    }
  }
}
