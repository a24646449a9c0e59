/*
 * Builds and refreshes the property panel for a measured grid. Create puts an options sub-panel
 * and a components sub-panel into a GridPanel and stores it in _gridPanelModel. The components
 * sub-panel holds thirteen interval, appearance and visibility sections. At first only the options
 * sub-panel is shown. Query runs the style query when a style is being edited, then calls the base
 * query only if there are elements.
 */
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class MeasuredGridPanelVM : GridPanelVMBase, System.ComponentModel.IDataErrorInfo
  {
    internal override void Create()
    {
      // The options sub-panel gets this view model as its owner, like every section below.
      GridOptionsPanelVMBase options_section = new MeasuredGridOptionsPanelVM(this);

      // The sections go to the components panel as an array in this listed order.
      System.Collections.Generic.List<ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels.PanelSection> panels = new System.Collections.Generic.List<ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels.PanelSection>()
      {
        new IntervalPanelSection(this),
        new InteriorTickIntervalPanelSection(this),
        new LineAppearancePanelSection(this),
        new PointAppearancePanelSection(this),
        new TickAppearancePanelSection(this),
        new LabelAppearancePanelSection(this),
        new MGRSLabelAppearancePanelSection(this),
        new LadderLabelAppearancePanelSection(this),
        new GZDLabelAppearancePanelSection(this),
        new TickVisibilityPanelSection(this),
        new LabelVisibilityPanelSection(this),
        new CornerVisibilityPanelSection(this),
        new MixedVisibilityPanelSection(this)
      };

      GridComponentsPanel components_section = new GridComponentsPanel(this, panels.ToArray());

      System.Collections.Generic.List<ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels.GridSubPanelVMBase> panel_vms = new System.Collections.Generic.List<ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels.GridSubPanelVMBase>()
      {
        options_section,
        components_section
      };

      // The options sub-panel comes first and the components sub-panel second in the array given
      // to GridPanel.
      _gridPanelModel = new GridPanel(this, panel_vms.ToArray());

      // Components stay hidden until something else shows them, so the panel opens on the options.
      components_section.Visible = false;
      options_section.Visible = true;
    }

    internal override async System.Threading.Tasks.Task Query()
    {
      // The style query comes before the element check, so it still runs when no elements are
      // selected.
      if (this.IsStyle)
      {
        await base.QueryStyle();
      }

      if (_elements == null || _elements.Length < 1)
        return;

      await base.Query();
    }
  }
}
