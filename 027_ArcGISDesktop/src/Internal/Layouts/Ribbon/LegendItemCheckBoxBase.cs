/*
 * Provides ribbon checkboxes that toggle one per-item legend setting (new column or keep together)
 * on the selected legend items. OnUpdate derives the enabled state from the current selection and
 * a three-state checked value from the selected legend items. OnClick maps each selected part to
 * its position in the selected legend's Items and flips the setting on a clone of the legend
 * definition. It then applies the clone through an UpdateElementsOperation run by the container's
 * operation manager inside QueuedTask.Run. The new-column subclass replaces the enablement rule
 * with a legend item panel's rule; the keep-together subclass keeps the base rule.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;


namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal abstract class LegendItemCheckBoxBase : CheckBox
  {
    internal enum LegendItemToggle
    {
      NewColumn,
      KeepTogether
    };

    internal LegendItemCheckBoxBase(LegendItemToggle toggle)
      : base()
    {
      _toggle = toggle;
    }

    /// <summary>
    /// Requires an active layout, a selected Legend backed by a CIMLegend, and a CIMLegendItem as
    /// the first selected part; later parts are not checked here.
    /// </summary>
    protected virtual bool GetIsEnabled()
    {
      Layout layout = LayoutsModule.ActiveLayoutView?.Layout;
      if (layout == null)
        return false;
      if (!(LayoutsModule.ActiveElementView.ElementContainerInternal.SelectedElement is Legend legend) ||
           !(legend.CIMElement is CIMLegend))
        return false;
      if (!(layout.SelectedElementParts?.FirstOrDefault() is CIMLegendItem))
        return false;

      return true;
    }

    /// <summary>
    /// Returns the shared value when every selected legend item agrees and null (indeterminate) on
    /// any disagreement; for example, NewColumn values true, true, false give null. An empty
    /// selection gives false, while parts containing no legend item leave the result null.
    /// </summary>
    protected bool? GetIsChecked()
    {
      object[] selParts = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElementParts;
      if (selParts == null || !selParts.Any())
        return false;

      bool? toggle = null;
      foreach (object part in selParts)
      {
        CIMLegendItem legendItem = part as CIMLegendItem;
        if (legendItem != null)
        {
          bool newToggle = false;
          switch (_toggle)
          {
            case LegendItemToggle.NewColumn: newToggle = legendItem.NewColumn; break;
            // Any keep-together option other than None counts as checked.
            case LegendItemToggle.KeepTogether: newToggle = legendItem.KeepTogetherOption != LegendKeepTogetherOption.None; break;
          }
          if (!toggle.HasValue)
            toggle = newToggle;
          else if (toggle != newToggle)
            return null;
        }
      }
      return toggle;
    }

    protected override void OnUpdate()
    {
      Enabled = GetIsEnabled();
      IsChecked = GetIsChecked();
    }

    protected LegendItemToggle _toggle;

    protected override async void OnClick()
    {
      if (!GetIsEnabled())
        return;

      IElementContainer container = LayoutsModule.ActiveElementView?.ElementContainer;
      if (container == null)
          return;

      object[] selParts = LayoutsModule.ActiveLayoutView.Layout.SelectedElementParts;
      if (selParts == null || !selParts.Any())
        return;

      CIMLegend cimLegend = (LayoutsModule.ActiveElementView.ElementContainerInternal.SelectedElement as Legend)?.CIMElement as CIMLegend;
      if (cimLegend?.Items == null)
        return;

      await QueuedTask.Run(() =>
      {
        var selIdxAry = new System.Collections.Generic.List<int>();
        // Parts not found in Items get -1 and are skipped below.
        foreach (object part in selParts)
          selIdxAry.Add(System.Array.IndexOf(cimLegend.Items, part));

        // Edits go to the clone, and only the operation applies them to the element.
        CIMLegend cloneCimLegend = Util.Clone(cimLegend);

        // Each item flips on its own, so in a mixed selection a true item becomes false and a
        // false item becomes true.
        foreach (int selIdx in selIdxAry)
        {
          if (selIdx >= 0 && cloneCimLegend.Items.Length > selIdx)
          {
            switch (_toggle)
            {
              case LegendItemToggle.NewColumn:
                cloneCimLegend.Items[selIdx].NewColumn = !cloneCimLegend.Items[selIdx].NewColumn;
                break;
              case LegendItemToggle.KeepTogether:
                // Turning keep-together on always sets Groups, whatever option the item had before it
                // was set to None.
                cloneCimLegend.Items[selIdx].KeepTogetherOption = (cloneCimLegend.Items[selIdx].KeepTogetherOption == LegendKeepTogetherOption.None) ? LegendKeepTogetherOption.Groups : LegendKeepTogetherOption.None;
                break;
            }
          }
        }
        // The operation targets the element by the clone's Name.
        UpdateElementsOperation updElemOp = new UpdateElementsOperation(container, new string[] { cloneCimLegend.Name },
          new CIMElement[] { cloneCimLegend }, Resources.OperationUpdateLegends, false, true);
        (container as Internal.Mapping.IElementContainerInternal).OperationManager.Do(updElemOp);
      });
    }
  }

  internal class LegendItemNewColumnCheckBox : LegendItemCheckBoxBase
  {
    internal LegendItemNewColumnCheckBox()
      : base(LegendItemToggle.NewColumn)
    { }

    /// <summary>
    /// Replaces every base check, so OnClick's enablement test also uses only this panel rule.
    /// </summary>
    protected override bool GetIsEnabled()
    {
      return DockPanes.Panels.LegendItemPanelVM.GetIsNewColumnEnabled(LayoutsModule.ActiveElementView?.ElementContainer);
    }
  }

  internal class LegendItemKeepTogetherCheckBox : LegendItemCheckBoxBase
  {
    internal LegendItemKeepTogetherCheckBox()
      : base(LegendItemToggle.KeepTogether)
    { }
  }
}
