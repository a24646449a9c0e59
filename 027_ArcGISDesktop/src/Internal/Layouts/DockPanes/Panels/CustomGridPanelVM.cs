/*
 * Builds and drives the property panel for a custom grid. Create puts an options sub-panel and a
 * components sub-panel of label, tick and tab sections into one grid panel, and only the options
 * sub-panel starts visible. Query loads style values when a style is being edited, then reads
 * element values only if elements are present. UpdateFieldNameAsync writes a field name into the
 * label expressions of the selected custom grid's tick lines and commits the whole GridLines
 * array. It changes only the lines picked in the component manager, or every line when none are
 * picked.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class CustomGridPanelVM : GridPanelVMBase, IDataErrorInfo
	{
		/// <summary>
		/// Create
		/// </summary>
		internal override void Create()
		{
			// Grid Options
			var gop = new CustomGridOptionsPanelVM(this);

			// Components panel
			// components sections
			var sectionsList = new List<PanelSection>
			{
				new LabelSourcePanelSection(this),
				new TickAppearancePanelSection(this),
				new LabelAppearancePanelSection(this),
				new TabAppearancePanelSection(this)
			};

			// Tick visibility
			{
				var tvs = new TickVisibilityPanelSection(this);
				tvs.EdgeVM.SyncAllVisibilities = true;
				sectionsList.Add(tvs);
			}

			// label visibility
			{
				var lvs = new CustomLabelVisibilityPanelSection(this);
				lvs.EdgeVM.SyncAllVisibilities = true;
				lvs.EdgeVM.ShowEdgeVertical = true;
				sectionsList.Add(lvs);
			}

			sectionsList.Add(new CustomTabVisibilityPanelSection(this));

			var cp = new GridComponentsPanel(this, sectionsList.ToArray());

			var subPanels = new List<GridSubPanelVMBase> { gop, cp };
			_gridPanelModel = new GridPanel(this, subPanels.ToArray());

			// The components sub-panel starts hidden, so the options sub-panel is what the user
			// sees first.
			cp.Visible = false;
			gop.Visible = true;
		}

		internal override async Task Query()
		{
			// Style values are read first, and the element query below can still run after them.
			if (this.IsStyle)
				await base.QueryStyle();

			// With no elements there is nothing to read, so the base element query is skipped.
			if ((_elements == null) || (_elements.Length < 1))
				return;

			await base.Query();
		}

		/// <summary>
		/// Update FieldName
		/// </summary>
		/// <param name="fieldName"></param>
		/// <returns></returns>
		internal async Task UpdateFieldNameAsync(string fieldName)
		{
			// Only the first selected part is used, and only when it is a custom grid that has
			// grid lines.
			if (Layout?.SelectedElementParts?.Any() ?? false)
			{
				var selectedParts = Layout.SelectedElementParts.FirstOrDefault();
				if (selectedParts is CIMCustomGrid customGrid && customGrid.GridLines != null)
				{
					var gridLine = ComponentsPanelModel.ComponentManager.SelectedGridLines();
					// Picked indices that are negative or out of range are skipped. For example,
					// index 5 on a grid with 3 lines changes nothing.
					if ((gridLine != null) && (gridLine.Count() > 0))
					{
						foreach (var index in ComponentsPanelModel.ComponentManager.SelectedGridLines())
						{
							if ((index >= 0) && (customGrid.GridLines.Count() > index))
							{
								CIMGridLine gridLines = customGrid.GridLines[index];
								// Tab lines and non-tick lines carry no tick label template here,
								// so only tick lines get both end labels set; an end without a
								// custom label template or expression info is left as it is.
								if (gridLines is not CIMTabGridLine &&
									gridLines.ElementType == GridElementType.Tick)
								{
									(((gridLines.FromTick as CIMTick)?.GridEndpoint?.GridLabelTemplate) as CIMCustomGridLabelTemplate)?.LabelExpressionInfo?.Expression = fieldName;
									(((gridLines.ToTick as CIMTick)?.GridEndpoint?.GridLabelTemplate) as CIMCustomGridLabelTemplate)?.LabelExpressionInfo?.Expression = fieldName;
								}
							}
						}
					}
					else
					{
						// No lines are picked, so every tick line of the grid gets the field name.
						foreach (var gridLines in customGrid.GridLines)
						{
							if (gridLines is not CIMTabGridLine &&
								gridLines.ElementType == GridElementType.Tick)
							{
								(((gridLines.FromTick as CIMTick)?.GridEndpoint?.GridLabelTemplate) as CIMCustomGridLabelTemplate)?.LabelExpressionInfo?.Expression = fieldName;
								(((gridLines.ToTick as CIMTick)?.GridEndpoint?.GridLabelTemplate) as CIMCustomGridLabelTemplate)?.LabelExpressionInfo?.Expression = fieldName;
							}
						}
					}

					// The whole array is committed in a single call, even when no line was
					// changed.
					await CommitAsync(propName: "GridLines", customGrid.GridLines.ToArray());
				}
			}
		}
	}
}
