/*
 * Builds and drives the options panel for reference grids. Create puts an options sub-panel and a
 * components sub-panel of ten sections into one GridPanel, and shows the options sub-panel first.
 * Query loads style values first when IsStyle is set, then reads element values only if at least
 * one element is held. Label schemes are written to grid lines whose orientation matches. Row and
 * column counts are committed only when a CIMMapGrid is among SelectedParts or a style is being
 * edited.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	class ReferenceGridPanelVM : GridPanelVMBase, IDataErrorInfo
	{
		internal override void Create()
		{
			GridOptionsPanelVMBase graticule = new ReferenceGridOptionsPanelVM(this);
			List<PanelSection> componentSections = new List<PanelSection> {
				new LineAppearancePanelSection(this),
				new PointAppearancePanelSection(this),
				new TickAppearancePanelSection(this),
				new TabAppearancePanelSection(this),
				new ReferenceGridLabelSchemesPanelSection(this),
				new ReferenceGridLabelAppearancePanelSection(this),
				new TickVisibilityPanelSection(this),
				new LabelVisibilityPanelSection(this),
				new TabVisibilityPanelSection(this),
				new MixedVisibilityPanelSection(this)};
			GridComponentsPanel components = new GridComponentsPanel(this, componentSections.ToArray());
			List<GridSubPanelVMBase> panels = new List<GridSubPanelVMBase> {
				graticule,
				components};

			_gridPanelModel = new GridPanel(this, panels.ToArray());

			// The components sub-panel starts hidden and the options sub-panel starts shown.
			components.Visible = false;
			graticule.Visible = true;
		}

		protected override void SetupEvents()
		{

		}

		internal override void Dispose()
		{
			base.Dispose();
		}

		internal override string Caption
		{
			get { return Properties.Resources.GraticuleOptions; }
		}

		internal override async Task Query()
		{
			// The style query runs even when no elements are held, while the element query below
			// needs at least one.
			if (IsStyle)
				await base.QueryStyle();
			if (_elements == null ||
				(_elements.Length < 1))
			{
				return;
			}

			await base.Query();
		}

		internal override string GetScrollBarVisibility()
		{
			return "Disabled";
		}

		public bool? AutoScale
		{
			get
			{
				return this.OptionsPanelModel?.AutoScale;
			}
		}

		internal async Task SetLabelSchemeAsync(string name, string[] values, GridLineOrientation orientation)
		{
			await SetGridLineProperty((gridLine) =>
				{
					// A FromTick that is not a CIMTick makes this cast throw. A label template of
					// another type becomes null, and that grid line is left as it is.
					var template = ((CIMTick)(gridLine.FromTick)).GridEndpoint.GridLabelTemplate as CIMReferenceGridLabelTemplate;
					if (template != null &&
						gridLine.GridLineOrientation == orientation)
					{
						template.Values = values;
						template.Name = name;
					}
				});
		}
		internal async Task SetRowCountAsync(int count)
		{
			var parts = this.SelectedParts;
			var selectedGrids = parts?.OfType<CIMMapGrid>();
			// A null or empty grid selection ends the call here, unless IsStyle is true.
			if (selectedGrids == null ||
				(selectedGrids.Count() < 1))
			{
				if (this.IsStyle == false)
				{
					return;
				}
			}
			await this.CommitAsync<int>("RowCount", count);
		}
		internal async Task SetColumnCountAsync(int count)
		{
			var parts = this.SelectedParts;
			var selectedGrids = parts?.OfType<CIMMapGrid>();
			if (selectedGrids == null ||
				(selectedGrids.Count() < 1))
			{
				if (this.IsStyle == false)
				{
					return;
				}
			}
			await this.CommitAsync<int>("ColumnCount", count);
		}
	}
}
