
/*
 * Ribbon checkbox that copies its checked value into the esri_workflow_mapPaneMergeState framework
 * state, activating the state when checked and deactivating it otherwise.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Workflow.MapPane;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Workflow.MapPane.Ribbon
{
	internal class MergeCheckbox : CheckBox
	{
		protected override void OnClick()
		{
			// A null IsChecked counts as unchecked, so the state is deactivated.
			if (IsChecked ?? false)
			{
				FrameworkApplication.State.Activate("esri_workflow_mapPaneMergeState");
			}
			else
			{
				FrameworkApplication.State.Deactivate("esri_workflow_mapPaneMergeState");
			}
		}
	}
}
