/*
 * Base view model for dock-pane panels that edit parts of layout elements rather than whole
 * elements. Init captures the parts to edit, either the subclass's SelectedParts or, in style
 * mode, the active style plug-in's style, and then shows a context menu on the element dock pane.
 * UnInit clears those parts and hides the menu. InitialValue reads a named property across all
 * captured parts and returns it only when the parts agree, while WriteValue sets it on each part.
 * Outside style mode Init must run before reads, or they return the default.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal abstract class ElementPartPanelVMBase : ElementPanelVMBase, IControlParent
  {
    /// <summary>
    /// Parts read and written by the value methods; null after UnInit.
    /// </summary>
    protected object[] _parts;
    /// <summary>
    /// Built on first use and then reused for every later selection.
    /// </summary>
    private ContextMenu _contextMenu;

    protected abstract object[] SelectedParts { get; }

    /// <summary>
    /// Returns null when there is no selection or when even one selected part cannot be saved as a
    /// style.
    /// </summary>
    internal virtual async Task<ContextMenu> CreateContextMenu()
    {
      if (this.SelectedParts == null)
        return (ContextMenu) null;
      bool canSaveAsStyle = true;
      foreach (object selectedPart in this.SelectedParts)
      {
        if (!ElementPart.CanSaveAsStyle(selectedPart))
          canSaveAsStyle = false;
      }
      if (!canSaveAsStyle)
        return (ContextMenu) null;
      if (this._contextMenu == null)
      {
        this._contextMenu = await ElementUtil.CreateStandardContextMenu(true, false);
      }
      return this._contextMenu;
    }

    protected override async void Init()
    {
      base.Init();
      // In style mode the single edited part is the active style, which is null when no style
      // plug-in is active.
      if (this.IsStyle)
        this._parts = new object[1]
        {
          (object) CatalogStyleManager.ActiveStylePlugIn?.Style
        };
      else if (this._container != null)
        this._parts = this.SelectedParts;
      // In test mode the parts are still captured, but no menu is created or shown.
      if (FrameworkApplication.TestMode)
        return;
      ContextMenu menu = await this.CreateContextMenu();
      ElementDockPaneVM elementDockPane = ElementDockPaneVM.GetElementDockPane();
      if (elementDockPane == null || menu == null)
        return;
      elementDockPane.ShowElementContextMenu(menu);
    }

    protected override void UnInit()
    {
      base.UnInit();
      // Until Init runs again, InitialValue outside style mode returns the default.
      this._parts = (object[]) null;
      ElementDockPaneVM elementDockPane = ElementDockPaneVM.GetElementDockPane();
      if (elementDockPane == null)
        return;
      elementDockPane.HideElementContextMenu();
    }

    internal override T InitialValue<T>(string propertyName, T defaultVal)
    {
      // Outside style mode both the elements and the parts must be non-empty, or the caller's
      // default is returned.
      if (!this.IsStyle && (this._elements == null || ((IEnumerable<Element>) (object) this._elements).Count<Element>() < 1))
        return defaultVal;
      if (!this.IsStyle && (this._parts == null || ((IEnumerable<object>) this._parts).Count<object>() < 1))
        return defaultVal;
      // Style mode rebuilds _parts on every call, so the value follows the currently active style.
      if (this.IsStyle)
        this._parts = new object[1]
        {
          (object) CatalogStyleManager.ActiveStylePlugIn?.Style
        };
      T sharedValue = defaultVal;
      try
      {
        // Parts holding 2, 2 and 3 start the shared value at 2; the second matches, and the third
        // differs, so the default is returned. Pairs where both values are null are skipped, so
        // all-null parts return null. Any exception while reading also yields the default.
        sharedValue = LayoutUtil.GetValue<T>(((IEnumerable<object>) this._parts).FirstOrDefault<object>(), propertyName);
        for (int index = 1; index < ((IEnumerable<object>) this._parts).Count<object>(); ++index)
        {
          T other = LayoutUtil.GetValue<T>(((IEnumerable<object>) this._parts).ElementAt<object>(index), propertyName);
          if ((object) sharedValue != null || (object) other != null)
          {
            if ((object) sharedValue == null || !sharedValue.Equals((object) other))
              return defaultVal;
          }
        }
      }
      catch (Exception ex)
      {
        return defaultVal;
      }
      return sharedValue;
    }

    internal override T InitialValue<T>(string propertyName, T defaultVal, Func<T, T, bool> compFunc)
    {
      if (!this.IsStyle && (this._elements == null || ((IEnumerable<Element>) (object) this._elements).Count<Element>() < 1))
        return defaultVal;
      if (!this.IsStyle && (this._parts == null || ((IEnumerable<object>) this._parts).Count<object>() < 1))
        return defaultVal;
      if (this.IsStyle)
        this._parts = new object[1]
        {
          (object) CatalogStyleManager.ActiveStylePlugIn?.Style
        };
      T sharedValue = defaultVal;
      try
      {
        sharedValue = LayoutUtil.GetValue<T>(((IEnumerable<object>) this._parts).FirstOrDefault<object>(), propertyName);
        for (int index = 1; index < ((IEnumerable<object>) this._parts).Count<object>(); ++index)
        {
          T other = LayoutUtil.GetValue<T>(((IEnumerable<object>) this._parts).ElementAt<object>(index), propertyName);
          if ((object) sharedValue != null || (object) other != null)
          {
            // Works like the other overload, except that the caller's compFunc decides whether two
            // non-null values match.
            if ((object) sharedValue == null || !compFunc(sharedValue, other))
              return defaultVal;
          }
        }
      }
      catch (Exception ex)
      {
        return defaultVal;
      }
      return sharedValue;
    }

    internal override void WriteValue<T>(string propertyName, T value)
    {
      if (!this.IsStyle && (this._elements == null || ((IEnumerable<Element>) (object) this._elements).Count<Element>() < 1))
        return;
      // In style mode writes go to a fresh one-element array, and _parts is left untouched.
      object[] parts = this._parts;
      if (this.IsStyle)
        parts = new object[1]
        {
          (object) CatalogStyleManager.ActiveStylePlugIn?.Style
        };
      try
      {
        // A null or empty parts array makes the write a no-op.
        if (parts == null || ((IEnumerable<object>) parts).Count<object>() < 1)
          return;
        foreach (object part in parts)
          LayoutUtil.SetValue<T>(part, propertyName, value);
      }
      catch (Exception ex)
      {
        // An exception from SetValue propagates unchanged, and parts already written keep their
        // new value.
        throw;
      }
    }
  }
}
